using Dapper;
using MySql.Data.MySqlClient;
using OMSDataSync.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace OMSDataSync
{
    /// <summary>
    /// Reads pending dispatch bag rows from oms_leopards, flips their sync flags, and writes bags
    /// into oms_leopards_online.
    /// </summary>
    public class BagDispatchRepository
    {
        /// <summary>
        /// Log rows are pending at sync=1, come back with Is_Log=1 and are capped at 1000. Main
        /// rows are pending at sync=0 with activity from seven days back up to now, capped at 3000.
        /// </summary>
        public async Task<List<BagDispatchModel>> GetDispatchBag(bool IsLog)
        {
            string query = string.Empty;
            using MySqlConnection conn = new MySqlConnection(globalVariables.connString);
            try
            {
                if(IsLog)
                {
                    query = "select *,1 as Is_Log from oms_leopards.dispatch_bag_log where sync=1 limit 1000";
                }
                else
                {
                    query = "select * from oms_leopards.dispatch_bag where activity between adddate( curdate(),interval -7 day) and now() and sync=0 limit 3000";
                }
              
                await conn.OpenAsync();
                var list = await conn.QueryAsync<BagDispatchModel>(query);
                await conn.CloseAsync();
                return list.ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Log rows are matched without screen_id and main rows with it, so a result for the main
        /// table must carry the screen id that was read. Log rows return to sync=0 and main rows go
        /// to sync=1. Updates made before a later one throws stay in place.
        /// </summary>
        public async Task<bool> update(List<BagDispatchResult> bags)
        {
            string query = string.Empty;
            using MySqlConnection conn = new MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                foreach (var model in bags)
                {
                    if(model.Is_Log)
                    {
                        query = @"update oms_leopards.dispatch_bag_log set sync=0 where  mbag=@mbag and branch_id=@branch_id and item_no=@item and activity=@activity";
                    }
                    else
                    {
                         query = @"update oms_leopards.dispatch_bag set sync=1 where  mbag=@mbag and branch_id=@branch_id and item_no=@item and activity=@activity and screen_id=@screen_id";
                    }
                    
                    var result = await conn.ExecuteAsync(query, new { model.Branch_Id,model.Item,model.Activity,model.Mbag,model.Screen_Id});
                }
                await conn.CloseAsync();
                return true;
            }
            catch(Exception ex)
            {
                return false;
            }
        }

        public async Task< bool> Save(List<BagDispatchModel> bags,int BranchId)
        {
            string query = string.Empty;
            using MySqlConnection conn = new MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                
                foreach (var model in bags)
                {
                    // An item number of "0" marks a bag-level record. It only updates existing
                    // rows by mbag, so it touches every item row of that bag and inserts nothing
                    // when none exist yet.
                    if(model.Item_No == "0")
                    {
                        query = @"update oms_leopards_online.dispatch_bag
                            set Dispatch_Date=@dispatch_date, Dispatch_Time=@Dispatch_Time,van_no=@van_no,
                            Trans_Id=@Trans_Id,Transit_Type=@Transit_Type,bag_seal=@bag_seal,User_Id=@User_Id,bag_division=@bag_division,lut=@lut,Route_Dest_Id=@Route_Dest_Id
                            where mbag=@mbag";
                    }
                    else
                    {
                        // Other items are upserted, and new rows always start with sync=0 and
                        // is_deleted=0. On a key clash only the fields listed after "on duplicate
                        // key update" are overwritten. Columns such as item_no, short_no,
                        // origin_id, dest_id, vol_weight and the instructions keep their first
                        // values.
                        query = @"INSERT INTO oms_leopards_online.dispatch_bag
                         (mbag, item_no,short_no,item_type, dispatch_date, dispatch_time, branch_id, Status, Pcs, Weight,Vol_Weight, bag_dest_id, bag_origin_id,origin_id,dest_id, bag_seal, transit_type, bag_division, van_no, trans_id, is_print, user_id, sync, is_deleted,Handling_Instruction,Special_Instruction,lut,Route_Dest_Id)
                            VALUES
                            (@Mbag,@Item_No,@short_no,@item_type, @Dispatch_Date, @Dispatch_Time, @Branch_Id,@status,@Pcs, @Weight,@Vol_Weight, @Bag_Dest_Id, @Bag_Origin_Id,@origin_id,@dest_id, @Bag_Seal, @Transit_Type, @Bag_Division,@van_no, @trans_id, @is_print, @User_Id, 0, 0,@Handling_Instruction,@Special_Instruction,@lut,@Route_Dest_Id)
                            on duplicate key update Bag_Dest_Id=@Bag_Dest_Id, Dispatch_Date=@dispatch_date, Dispatch_Time=@Dispatch_Time, Weight=@weight, Pcs=@pcs,van_no=@van_no,
                            Trans_Id=@Trans_Id,Bag_Origin_Id=@Bag_Origin_Id,Transit_Type=@Transit_Type,bag_seal=@bag_seal,User_Id=@User_Id,bag_division=@bag_division,lut=@lut,Route_Dest_Id=@Route_Dest_Id,status=@status";

                    }
                   var result = await conn.ExecuteAsync(query, new {model.Short_No, model.Bag_Dest_Id,model.Bag_Division,model.Mbag,model.Bag_Origin_Id,model.Bag_Seal,
                    model.Branch_Id,model.Dest_Id,model.Dispatch_Date,model.Dispatch_Time,model.Is_Deleted,model.Is_Print,model.Item_No,model.Item_Type,
                    model.Origin_Id,model.Pcs,model.Status,model.Trans_Id,model.Transit_Type,model.User_Id,model.Van_No,model.Weight,
                    model.Vol_Weight,model.Lut,model.Route_Dest_Id,model.Handling_Instruction,model.Special_Instruction,model.Activity});
                   

                }
                // Any failure propagates, and rows written before it stay written.
                await conn.CloseAsync();
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Returns 1 when the branch has no rows yet, because the query substitutes 1 for a null
        /// max. The (double) cast unboxes, so the scalar must come back as a double.
        /// </summary>
        public async Task<double> getMaxLut(int BranchId)
        {
            string query = string.Empty;
            using MySqlConnection conn = new MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                query = "SELECT if(max(lut) is null,1,max(lut))as lut FROM oms_leopards_online.dispatch_bag where branch_id=@BranchId";
                var result = await conn.ExecuteScalarAsync(query, new { BranchId = BranchId });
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
