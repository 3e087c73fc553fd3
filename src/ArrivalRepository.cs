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
    /// Reads unsynced arrival rows from oms_leopards and flips their sync flags once the caller
    /// reports them done. Each call opens its own connection.
    /// </summary>
    public class ArrivalRepository
    {
        /// <summary>
        /// IsLog true reads the log table, where sync=1 marks pending rows, capped at 1000 rows. It
        /// adds a constant Is_Log=1 column so each row carries its origin into the results sent
        /// back to updateVanArrival. IsLog false reads the main table, where sync=0 marks pending,
        /// capped at 3000 rows.
        /// </summary>
        public async Task<List<VanArrivalModel>> GetVanArrival(bool IsLog)
        {
            string query = string.Empty;
            using MySqlConnection conn = new MySqlConnection(globalVariables.connString);
            try
            {
                if(IsLog)
                {
                    query = "select *,1 as Is_Log from oms_leopards.van_arrival_log where sync=1 limit 1000";
                }
                else
                {
                    // The window runs from midnight seven days back up to the current moment.
                    // Older rows stay at sync=0 and are never picked up here.
                    query = "select * from oms_leopards.van_arrival where activity between adddate( curdate(),interval -7 day) and now() and  sync=0 limit 3000";
                }
               
                await conn.OpenAsync();
                var list = await conn.QueryAsync<VanArrivalModel>(query);
                await conn.CloseAsync();
                return list.ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Routes each result by its Is_Log flag: log rows go back to sync=0 and main rows go to
        /// sync=1, the opposite of the values the reads select on. No transaction wraps the loop,
        /// so rows updated before a failure keep their new flag while the method returns false. An
        /// empty list only opens and closes the connection and returns true.
        /// </summary>
        public async Task<bool> updateVanArrival(List<ArrivalResult> arrivals)
        {
            string query = string.Empty;
            using MySqlConnection conn = new MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                foreach (var model in arrivals)
                {
                    if (model.Is_Log)
                    {
                        query = @"update oms_leopards.van_arrival_log set sync=0 where van_no=@van_no and trans_id=@trans_id and branch_id=@branch_id and item_no=@item and activity=@activity";
                    }
                    else
                    {
                        query = @"update oms_leopards.van_arrival set sync=1 where van_no=@van_no and trans_id=@trans_id and branch_id=@branch_id and item_no=@item and activity=@activity";
                    }

                    // A row must match van, trans, branch, item and activity together. If none
                    // match, zero rows change and nothing reports it.
                    var result = await conn.ExecuteAsync(query, new { model.Van_No, model.Trans_Id, model.Branch_Id,model.Item,model.Activity });
                }
                await conn.CloseAsync();
                return true;
            }
            catch(Exception ex)
            {
                return false;
            }
        }

        public async Task<List<ArrivalModel>> GetBagArrival(bool IsLog)
        {
            string query = string.Empty;
            using MySqlConnection conn = new MySqlConnection(globalVariables.connString);
            try
            {
                if(IsLog)
                {
                    query = "select *,1 as Is_Log from oms_leopards.arrival_bag_log where sync=1 limit 1000";
                }
                else
                {
                    // Unlike the van query, this compares against curdate() rather than now(). If
                    // arrival_date is a plain date, the window spans eight calendar days, today
                    // included.
                    query = "select * from oms_leopards.arrival_bag where arrival_date between adddate(curdate(),interval -7 day) and curdate() and  sync=0 limit 3000";
                }
               
                await conn.OpenAsync();
                var list = await conn.QueryAsync<ArrivalModel>(query);
                await conn.CloseAsync();
                return list.ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Same routing as updateVanArrival, with the bag number added to the match.
        /// </summary>
        public async Task<bool> updateBagArrival(List<ArrivalResult> arrivals)
        {
            string query = string.Empty;
            using MySqlConnection conn = new MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                foreach (var model in arrivals)
                {
                    if (model.Is_Log)
                    {
                        query = @"update oms_leopards.arrival_bag_log set sync=0 where van_no=@van_no and trans_id=@trans_id and branch_id=@branch_id and item_no=@item and activity=@activity and mbag=@bag_no";
                    }
                    else
                    {
                        query = @"update oms_leopards.arrival_bag set sync=1 where van_no=@van_no and trans_id=@trans_id and branch_id=@branch_id and item_no=@item and activity=@activity and mbag=@bag_no";
                    }
                    var result = await conn.ExecuteAsync(query, new { model.Van_No, model.Trans_Id, model.Branch_Id, model.Item, model.Activity,model.Bag_No });
                }
                await conn.CloseAsync();
                return true;
            }
            catch(Exception ex)
            {
                return false;
            }
        }
        public async Task<List<ArrivalModel>> GetArrivalDetail(bool IsLog)
        {
            string query = string.Empty;
            using MySqlConnection conn = new MySqlConnection(globalVariables.connString);
            try
            {
                if(IsLog)
                {
                    query = "select *,1 as Is_Log from oms_leopards.arrival_details_log where sync=1 limit 1000";
                }
                else
                {
                    query = "select * from oms_leopards.arrival_details where arrival_date between adddate(curdate(),interval -7 day) and curdate() and  sync=0 limit 3000";
                }
               
                await conn.OpenAsync();
                var list = await conn.QueryAsync<ArrivalModel>(query);
                await conn.CloseAsync();
                return list.ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Same routing as updateVanArrival, over the arrival detail tables.
        /// </summary>
        public async Task<bool> updateArrivalDetail(List<ArrivalResult> arrivals)
        {
            string query = string.Empty;
            using MySqlConnection conn = new MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                foreach (var model in arrivals)
                {
                    if (model.Is_Log)
                    {
                        query = @"update oms_leopards.arrival_Details_log set sync=0 where van_no=@van_no and trans_id=@trans_id and branch_id=@branch_id and item_no=@item and activity=@activity";
                    }
                    else
                    {
                        query = @"update oms_leopards.arrival_Details set sync=1 where van_no=@van_no and trans_id=@trans_id and branch_id=@branch_id and item_no=@item and activity=@activity";
                    }
                    var result = await conn.ExecuteAsync(query, new { model.Van_No, model.Trans_Id, model.Branch_Id,model.Item,model.Activity });
                }
                await conn.CloseAsync();
                return true;
            }
            catch(Exception ex)
            {
                return false;
            }
        }

    }
    public class ArrivalResult
    {
        public int Van_No { get; set; }
        public double Trans_Id { get; set; }
        public uint Branch_Id { get; set; }
        public string Bag_No { get; set; }
        public string Item { get; set; }
        public DateTime Arrival_Date { get; set; }
        public DateTime Activity { get; set; }
        public bool Is_Log { get; set; }
    }
}
