/*
 * Copies gate pass records from the local oms_leopards.dispatch_gatepass table into
 * oms_leopards_online. GetGatepass reads every unsynced row, Save writes them online with REPLACE,
 * and update sets sync=1 on the local rows named by GatepassResult keys. getBranches and getMaxLut
 * mirror the dispatch repository, and getBranchesOnline looks up a branch's local_ip on a separate
 * server. Each method opens its own connection and holds no state between calls.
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
    public class GatepassRepository
    {
        /// <summary>
        /// Unlike the dispatch query, this one has neither a date window nor a row limit, so it
        /// returns all rows with sync=0.
        /// </summary>
        public async Task<List<GatepassModel>> GetGatepass()
        {
            var query = string.Empty;
            using (var conn = new MySqlConnection(globalVariables.connString))
            {
                try
                {

                    query = "select * from oms_leopards.dispatch_gatepass where sync=0";
                    await conn.OpenAsync();
                    var list = await conn.QueryAsync<GatepassModel>(sql: query);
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
        /// Marks each gate pass as synced with one UPDATE per item, matched on van, transaction and
        /// branch. Errors are swallowed and reported as false, and rows updated before the failure
        /// stay updated.
        /// </summary>
        public async Task<bool> update(List<GatepassResult> gatepasses)
        {
            var query = string.Empty;
            using (var conn = new MySqlConnection(globalVariables.connString))
            {
                try
                {
                    await conn.OpenAsync();
                    foreach (var model in gatepasses)
                    {

                        query = "update oms_leopards.dispatch_gatepass set sync=1 where van_no=@van_no and trans_id=@trans_id and branch_id=@branch_id";
                        var result = await conn.ExecuteAsync(sql: query, param: new { van_no = model.Van_No, trans_id = model.Trans_Id, branch_id = model.Branch_Id });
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
        /// Writes each gate pass with its own statement on a single connection and rethrows any
        /// failure, so rows written before the failure stay written.
        /// </summary>
        public async Task<bool> Save(List<GatepassModel> gatepasses, int BranchId)
        {
            var query = string.Empty;
            using (var conn = new MySqlConnection(globalVariables.connString))
            {
                try
                {
                    await conn.OpenAsync();



                    foreach (var model in gatepasses)
                    {

                        // REPLACE deletes any existing row with the same primary or unique key and
                        // inserts the new one, so every column is overwritten, unlike the
                        // column-by-column upsert used for dispatches.
                        query = @"replace INTO oms_leopards_online.dispatch_gatepass
                        (van_no,trans_id,route_id, division, driver_id, driver_name, gc_id, gc_name, branch_id, dest_city_id, seal_no, open_date, close_date, is_open, transport_mode, sync, is_deleted, created_by, created_date,lut,Is_Combined)
                        VALUES
                        (@van_no,@trans_id,@route_id, @division, @driver_id, @driver_name, @gc_id, @gc_name, @branch_id, @dest_city_id, @seal_no, @open_date, @close_date, @is_open, @transport_mode, @sync, @is_deleted, @created_by, @created_date,@lut,@Is_Combined);
                         ";
                        // is_open is always sent as true, whatever the model holds, while sync and
                        // the other fields come straight from the model.
                        var result = await conn.ExecuteAsync(sql: query, param: new
                        {
                            van_no = model.Van_No,
                            route_id = model.Route_Id,
                            trans_id = model.Trans_Id,
                            division = model.Division,
                            driver_id = model.Driver_Id,
                            branch_id = model.Branch_Id,
                            driver_name = model.Driver_Name,
                            gc_id = model.Gc_Id,
                            gc_name = model.Gc_Name,
                            dest_city_id = model.Dest_City_Id,
                            seal_no = model.Seal_No,
                            open_date = model.Open_Date,
                            close_date = model.Close_Date,
                            is_open = true,
                            transport_mode = model.Transport_Mode,
                            sync = model.Sync,
                            is_deleted = model.Is_Deleted,
                            created_by = model.Created_By,
                            created_date = model.Created_Date,
                            lut = model.Lut,
                            Is_Combined =model.Is_Combined
                        });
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
        /// Reads the branch's local_ip from the branch table through its own connection string
        /// instead of globalVariables.connString, so it queries a different server from the other
        /// methods.
        /// </summary>
        public async Task<string> getBranchesOnline(int BranchId)
        {
            var query = string.Empty;
            using (var conn = new MySqlConnection("server =central-db.example; userid = YOUR_USER; password = YOUR_PASSWORD; database = oms_leopards; Allow Zero Datetime = true; Max Pool Size = 20000;"))
            {
                try
                {
                    await conn.OpenAsync();
                    query = "SELECT local_ip FROM oms_leopards.branch where branch_id=@branchid";
                    var result = await conn.QueryAsync<string>(sql: query, param: new { branchid = BranchId });
                    await conn.CloseAsync();
                    var rtn = result.ToList();
                    // Only the first row is returned; if the branch has no row, indexing the empty
                    // list throws and the catch rethrows it.
                    return rtn[0].ToString();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Runs the same query as the dispatch repository: every station_id in the local control
        /// table.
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
        /// A branch with no online gate pass gives 1 here, where the dispatch version gives 0.
        /// </summary>
        public async Task<double> getMaxLut(int BranchId)
        {
            var query = string.Empty;
            using (var conn = new MySqlConnection(globalVariables.connString))
            {
                try
                {
                    await conn.OpenAsync();
                    // As with dispatches, the fallback keeps the scalar non-NULL, so the double
                    // cast always receives a value.
                    query = "SELECT if(max(lut) is null,1,max(lut))as lut FROM oms_leopards_online.dispatch_gatepass where branch_id=@BranchId";
                    var result = await conn.ExecuteScalarAsync(sql: query, param: new { BranchId = BranchId });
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
    /// <summary>
    /// Carries the key fields that update matches on to flag a local gate pass row as synced;
    /// Trans_Id is a double while the other two are ints.
    /// </summary>
    public class GatepassResult
    {
        public int Van_No { get; set; }
        public double Trans_Id { get; set; }
        public int Branch_Id { get; set; }
    }
}
