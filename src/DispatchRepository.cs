/*
 * Copies dispatch records from the local oms_leopards schema into oms_leopards_online using Dapper
 * queries over MySQL. GetDispatch reads rows still waiting to be synced, either from
 * dispatch_details or from its log table. Save upserts those rows into the online
 * dispatch_details, and update then flips the sync flag on the source rows, picking the table by
 * each row's Is_Log flag. getBranches and getMaxLut supply station ids and the newest online lut
 * for a branch. Each method opens and closes its own connection from globalVariables.connString
 * and keeps no state between calls.
 */
using Dapper;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using OMSDataSync.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace OMSDataSync
{
    public class DispatchRepository
    {
        /// <summary>
        /// Islog picks the source: true reads up to 1000 pending rows from dispatch_details_log,
        /// and false reads up to 3000 recent unsynced rows from dispatch_details. Any exception is
        /// rethrown, and the using block disposes the connection either way.
        /// </summary>
        public async Task<List<DispatchModel>> GetDispatch(bool Islog)
        {
            var query = string.Empty;
            using (var conn = new MySqlConnection(globalVariables.connString))
            {
                try
                {
                    if (Islog)
                    {
                        // In the log table a pending row has sync=1, the reverse of the main
                        // table, and the constant Is_Log column of 1 tags every returned row as a
                        // log row.
                        query = "select *,1 as Is_Log from oms_leopards.dispatch_details_log where sync=1 limit 1000";
                    }
                    else
                    {
                        // The window starts at midnight seven days before today, not seven days
                        // before now: a run at 15:00 covers seven days and fifteen hours of
                        // activity.
                        query = "select * from oms_leopards.dispatch_details where activity between adddate( curdate(),interval -7 day) and now() and sync=0 limit 3000";
                    }
                    await conn.OpenAsync();
                    var list = await conn.QueryAsync<DispatchModel>(sql: query
                        );
                    await conn.CloseAsync();
                    return list.ToList();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Marks each result as synced with one UPDATE per row on a single open connection, and
        /// reports the outcome as a bool instead of throwing. No transaction wraps the loop, so if
        /// a later row fails, rows already updated keep their new sync value and the method still
        /// returns false.
        /// </summary>
        public async Task<bool> update(List<DispatchResult> dispatches)
        {
            var query = string.Empty;
            using (var conn = new MySqlConnection(globalVariables.connString))
            {
                try
                {
                    await conn.OpenAsync();
                    foreach (var model in dispatches)
                    {
                        if (model.Is_Log)
                        {
                            // Log rows are cleared by setting sync back to 0, matching the sync=1
                            // filter GetDispatch uses for the log table, while main-table rows are
                            // set to 1. Rows are matched on branch, item number, dispatch date and
                            // dispatch time.
                            query = "update oms_leopards.dispatch_details_log set sync=0 where  branch_id=@branch_id and item_no=@item and dispatch_date=@dispatch_date and dispatch_time=@dispatch_time";
                        }
                        else
                        {
                            query = "update oms_leopards.dispatch_details set sync=1 where  branch_id=@branch_id and item_no=@item and dispatch_date=@dispatch_date and dispatch_time=@dispatch_time";
                        }
                        var result = await conn.ExecuteAsync(sql: query, param: new { van_no = model.Van_No, trans_id = model.Trans_Id, branch_id = model.Branch_Id, item = model.Item, dispatch_date = model.Dispatch_Date, dispatch_time = model.Dispatch_Time });
                    }
                    await conn.CloseAsync();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Writes each model with its own statement on one connection. An empty list just opens and
        /// closes the connection and returns true. Any failure is rethrown, and rows written before
        /// it stay written.
        /// </summary>
        public async Task<bool> Save(List<DispatchModel> dispatches, int BranchId)
        {

            var query = string.Empty;
            using (var conn = new MySqlConnection(globalVariables.connString))
            {
                try
                {
                    await conn.OpenAsync();
                    foreach (var model in dispatches)
                    {
                        // When the key already exists, only the columns named after ON DUPLICATE
                        // KEY UPDATE change, so fields such as Item_Type, Short_CN, Origin_Id and
                        // Status keep their stored values. van_no appears only in the update list,
                        // so it is written only for rows that already exist.
                        query = @"INSERT INTO oms_leopards_online.dispatch_details
                      (Item_No,Item_Type, Short_CN, Book_Type_Id, Origin_Id, Dest_Id, Status, Dispatch_Date, Dispatch_Time, Weight,Vol_Weight, Pcs, Amount, Courier_Id,  Client_Id, Remarks, Handling_Instruction, Heavy, Special_Instruction, Trans_Id, Bag_Origin_Id, Transit_Type,bag_no,bag_seal,bag_dest_id,Branch_Id, User_Id,bag_division,activity,lut,Route_Dest_Id)
                        VALUES
                        (@Item_No,@Item_Type, @Short_CN, @Book_Type_Id, @Origin_Id, @Dest_Id, @Status, @Dispatch_Date, @Dispatch_Time, @Weight,@Vol_Weight, @Pcs, @Amount, @Courier_Id, @Client_Id, @Remarks, @Handling_Instruction, @Heavy, @Special_Instruction, @Trans_Id, @Bag_Origin_Id, @Transit_Type,@bag_no,@bag_seal,@bag_dest_id,@Branch_Id, @User_Id,@bag_division,@activity,@lut,@Route_Dest_Id)
                        on duplicate key update Dest_Id=@dest_id, Dispatch_Date=@dispatch_date, Dispatch_Time=@Dispatch_Time, Weight=@weight, Pcs=@pcs, Amount=@amount, Courier_Id=@Courier_Id,  Client_Id=@Client_Id,
                        Remarks=@Remarks, Heavy=@Heavy,van_no=@van_no, Trans_Id=@Trans_Id,Bag_Origin_Id=@Bag_Origin_Id,Transit_Type=@Transit_Type,bag_no=@bag_no,bag_seal=@bag_seal,bag_dest_id=@bag_dest_id,User_Id=@User_Id,bag_division=@bag_division,lut=@lut,activity=@activity,Route_Dest_Id=@Route_Dest_Id";

                        var result = await conn.ExecuteAsync(sql: query, param: new { amount=model.Amount, bag_dest_id=model.Bag_Dest_Id, bag_division=model.Bag_Division, bag_no = model.Bag_No, Bag_Origin_Id = model.Bag_Origin_Id, bag_seal = model.Bag_Seal, Bag_Type = model.Bag_Type, Book_Type_Id = model.Book_Type_Id, Branch_Id = model.Branch_Id, category = model.Category, Client_Id = model.Client_Id, Courier_Id = model.Courier_Id, dest_id = model.Dest_Id, dispatch_date = model.Dispatch_Date, Dispatch_Time = model.Dispatch_Time, is_deleted = model.Is_Deleted, is_print = model.Is_Print, Item_No = model.Item_No, Item_Type = model.Item_Type, mbag = model.Mbag, Origin_Id = model.Origin_Id, Pbag = model.Pbag, pcs = model.Pcs, remarks = model.Remarks, Route_Dest_Id = model.Route_Dest_Id, Short_CN = model.Short_CN, station_id = model.Station_Id, Status = model.Status, Trans_Id = model.Trans_Id, Transit_Type = model.Transit_Type, User_Id = model.User_Id, Van_No = model.Van_No, weight = model.Weight, Handling_Instruction = model.Handling_Instruction, heavy = model.Heavy, Special_Instruction = model.Special_Instruction, Vol_Weight = model.Vol_Weight, Activity = model.Activity, Lut = model.Lut });
                    }
                    await conn.CloseAsync();
                    return true;

                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Returns every station_id in the local control table, one int per row.
        /// </summary>
        public async Task<List<int>> getBranches()
        {
            var query = string.Empty;
            using (var conn = new MySqlConnection(globalVariables.connString))
            {
                try
                {
                    await conn.OpenAsync();
                    query = "SELECT station_id FROM oms_leopards.control";
                    var result = await conn.QueryAsync<int>(sql: query, param: new { });
                    await conn.CloseAsync();
                    return result.ToList();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }
        /// <summary>
        /// The highest lut of the branch's rows in the online table.
        /// </summary>
        public async Task<double> getMaxLut(int BranchId)
        {
            var query = string.Empty;
            using (var conn = new MySqlConnection(globalVariables.connString))
            {
                try
                {
                    await conn.OpenAsync();
                    // The if() turns an empty match into 0 instead of NULL, so the scalar always
                    // holds a value before the cast to double.
                    query = "SELECT if(max(lut) is null,0,max(lut))as lut FROM oms_leopards_online.dispatch_details where branch_id=@BranchId";
                    var result = await conn.ExecuteScalarAsync(sql: query, param: new { BranchId =BranchId });
                    await conn.CloseAsync();
                    return (double)result;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }
    }
}
