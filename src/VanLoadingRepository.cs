/*
 * Moves van loading rows between databases. GetVanLoading reads unsynced rows from the local
 * dispatch_Van_loading table, or rows flagged sync=1 from its log table. Save writes each row into
 * oms_leopards_online.dispatch_van_loading with REPLACE, and update then flips the sync flag on
 * the source rows so they are not read again. getBranches lists the station ids in the control
 * table, and getMaxLut gives a branch's highest lut online. Each method opens its own connection
 * from globalVariables.connString and disposes it through a using declaration.
 */
using Dapper;
using MySql.Data.MySqlClient;
using OMSDataSync.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace OMSDataSync
{
    public class VanLoadingRepository
    {
        public async Task<List<VanLoadingModel>> GetVanLoading(bool Islog)
        {
            string query = string.Empty;
            using MySqlConnection conn = new MySqlConnection(globalVariables.connString);
            try
            {
                // Islog chooses the source table, and the two branches differ in both filter and
                // row limit.
                if(Islog)
                {
                    // Log rows are read where sync=1, at most 1000 per call. The constant column 1
                    // as Is_Log marks every returned row so later steps can tell it came from the
                    // log table.
                    query = "select *,1 as Is_Log from oms_leopards.dispatch_Van_loading_log where sync=1 limit 1000";
                }
                else
                {
                    // Only main-table rows with sync=0 are read, and only when dispatch_date lies
                    // from seven days before today up to today. BETWEEN includes both ends, and at
                    // most 3000 rows are read per call.
                    query = "select * from oms_leopards.dispatch_Van_loading where dispatch_date between adddate(curdate(),interval -7 day) and curdate() and sync=0 limit 3000";
                }

                await conn.OpenAsync();
                var list = await conn.QueryAsync<VanLoadingModel>(query, null); 
                await conn.CloseAsync();
                // The cast works because Dapper's default buffered query returns a List<T>; an
                // empty result gives an empty list.
                return (List<VanLoadingModel>)list;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Marks source rows as handled after they were saved, running one UPDATE per entry on a
        /// single connection. Rows are matched on van_no, trans_id, branch_id, item and
        /// Created_Date together.
        /// </summary>
        public async Task<bool> update(List<VanLoadingResult> loadings)
        {

            string query = string.Empty;
            using MySqlConnection conn = new MySqlConnection(globalVariables.connString);
            try
            {

                await conn.OpenAsync();
                foreach (var model in loadings)
                {
                    // The two tables use opposite flags: log rows are read at sync=1 and reset to
                    // 0, main rows are read at sync=0 and set to 1. Either way the row drops out
                    // of the next GetVanLoading call.
                    if (model.Is_Log)
                    {
                        query = "update oms_leopards.dispatch_Van_loading_log set sync=0 where van_no=@van_no and trans_id=@trans_id " +
                            "and branch_id=@branch_id and item=@item and Created_Date=@Created_Date";
                    }
                    else
                    {
                        query = "update oms_leopards.dispatch_Van_loading set sync=1 where van_no=@van_no and trans_id=@trans_id " +
                            "and branch_id=@branch_id and item=@item and Created_Date=@Created_Date";
                    }

                    // The number of affected rows is not checked, so an entry that matches no row
                    // still counts as done.
                    var result = await conn.ExecuteAsync(query, new
                    {
                        van_no = model.Van_No,
                        trans_id = model.Trans_Id,
                        branch_id = model.Branch_Id,
                        item = model.Item,
                        Created_Date = model.Created_Date
                    });
                }
                await conn.CloseAsync();
                return true;
            }
            catch (Exception)
            {
                // Any failure returns false instead of throwing, but no transaction wraps the
                // loop, so updates that already ran stay applied.
                return false;
            }
        }

        public async Task<bool> Save(List<VanLoadingModel> loadings, int BranchId)
        {
            string query = string.Empty;
            using MySqlConnection conn = new MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                foreach (var model in loadings)
                {
                    // REPLACE INTO deletes any existing row with the same primary or unique key
                    // and then inserts, so saving the same row twice leaves one row. modified_date
                    // is set by the server with now().
                    query = @"replace INTO oms_leopards_online.dispatch_van_loading
                        (van_no, Item, short_no, pcs, weight, dispatch_date, dispatch_time, trans_id, branch_id, Route_Dest_Id,item_origin_id, item_destination_id, remarks, bag_serial, created_by, created_date,is_deleted,lut,trans_id_from,Is_Extra,status,modified_date)
                        VALUES
                        (@van_no, @Item, @short_no, @pcs, @weight, @dispatch_date, @dispatch_time, @trans_id, @branch_id, @Route_Dest_Id,@item_origin_id, @item_destination_id, @remarks, @bag_serial, @created_by, @created_date,@is_deleted,@lut,@trans_id_from,@Is_Extra,@status,now());";
                    // Each row is sent as its own statement on the open connection, in list order.
                    var result = await conn.ExecuteAsync(query, new
                    {
                        Bag_Serial = model.Bag_Serial,
                        Branch_Id = model.Branch_Id,
                        Courier_Id = model.Courier_Id,
                        Dispatch_Date = model.Dispatch_Date,
                        Dispatch_Time = model.Dispatch_Time,
                        Item = model.Item,
                        Item_Destination_Id = model.Item_Destination_Id,
                        Item_Origin_Id = model.Item_Origin_Id,
                        Pcs = model.Pcs,
                        Remarks = model.Remarks,
                        Short_No = model.Short_No,
                        Trans_Id = model.Trans_Id,
                        Route_Dest_Id = model.Route_Dest_Id,
                        Van_No = model.Van_No,
                        Weight = model.Weight,
                        Is_Deleted = model.Is_Deleted,
                        Created_By = model.Created_By,
                        Created_Date = model.Created_Date,
                        Lut=model.Lut,
                        Trans_Id_From=model.Trans_Id_From,
                        Is_Extra=model.Is_Extra,
                        Status=model.Status
                    });
                }
                await conn.CloseAsync();
                return true;
            }
            catch (Exception ex)
            {
                // Unlike update, Save lets errors escape to the caller; rows written before the
                // failure remain in the online table.
                throw ex;
            }
        }

        public async Task<List<int>> getBranches()
        {            
            string query = string.Empty;
            using MySqlConnection conn = new MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                // Every row of the control table is returned, with no filter.
                query = "SELECT station_id FROM oms_leopards.control";
                var result = await conn.QueryAsync<int>(query, new { });
                await conn.CloseAsync();
                // The cast to List<int> relies on Dapper's default buffered result being a List.
                return (List<int>)result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the highest lut of the branch's rows in the online dispatch_van_loading table.
        /// </summary>
        public async Task<double> getMaxLut(int BranchId)
        {
            string query = string.Empty;
            using MySqlConnection conn = new MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                // The if() turns the NULL that max() returns for a branch with no rows into 0, so
                // a branch with nothing online yields 0.
                query = "SELECT if(max(lut) is null,0,max(lut))as lut FROM oms_leopards_online.dispatch_van_loading where branch_id=@BranchId";
                var result = await conn.ExecuteScalarAsync(query, new {BranchId });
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
