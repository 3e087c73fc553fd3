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
    /// Reads pending courier receipts and dimension weights from oms_leopards and marks them
    /// synced.
    /// </summary>
    public class CourierReceiveRepository
    {
        /// <summary>
        /// Log rows are pending at sync=1, carry Is_Log=1 and are capped at 1000. Main rows are
        /// pending at sync=0 with receive_date from seven days back through today, capped at 3000.
        /// </summary>
        public async Task <List<CourierReceiveModel>> GetCourierReceive(bool IsLog)
        {
            string query = string.Empty;
            using MySqlConnection conn = new MySqlConnection(globalVariables.connString);
            try
            {
                if(IsLog)
                {
                    query = "select *,1 as Is_Log from oms_leopards.Courier_Receive_log where sync=1 limit 1000";
                }
                else
                {
                    query = "select * from oms_leopards.Courier_Receive where receive_date between adddate(curdate(),interval -7 day) and curdate() and  sync=0 limit 3000";
                }

                await conn.OpenAsync();
                var list = await conn.QueryAsync<CourierReceiveModel>(query);
                await conn.CloseAsync();
                return list.ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Matches on consignment number, origin and activity. Log rows go back to sync=0 and main
        /// rows to sync=1. Rows updated before a failure keep the new flag while false is returned.
        /// </summary>
        public async Task<bool> updateCourierReceive(List<CourierResult> receivelist)
        {
            string query = string.Empty;
            using MySqlConnection conn = new MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                foreach (var model in receivelist)
                {
                    if (model.Is_Log)
                    {
                        query = @"update oms_leopards.Courier_Receive_log set sync=0 
                        where cn_number=@Cn_Number and Origin_Id=@Origin_Id and activity=@activity";
                    }
                    else
                    {
                        query = @"update oms_leopards.Courier_Receive set sync=1 
                    where cn_number=@Cn_Number and Origin_Id=@Origin_Id and activity=@activity";
                    }
                   
                    var result = await conn.ExecuteAsync(query, new {model.Cn_Number,model.Origin_Id,model.Activity});
                }
                await conn.CloseAsync();
                return true;
            }
            catch(Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// There is no log table and no date window here. Any row at sync=0 qualifies, up to 3000
        /// per call.
        /// </summary>
        public async Task<List<WeightDimentionModel>> GetDMWeight()
        {
            string query = string.Empty;
            using MySqlConnection conn = new MySqlConnection(globalVariables.connString);
            try
            {
                query = "select * from oms_leopards.weight_dimension where sync=0 limit 3000";
                await conn.OpenAsync();
                var list = await conn.QueryAsync<WeightDimentionModel>(query);
                await conn.CloseAsync();
                return list.ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// The match includes the activity time, compared as the string held in DimWeightResult,
        /// and the deleted flag. A result must echo both exactly as read for its row to be marked.
        /// </summary>
        public async Task<bool> updateDMWeight(List<DimWeightResult> weights)
        {
            string query = string.Empty;
            using MySqlConnection conn = new MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                foreach (var model in weights)
                {
                    query = @"update oms_leopards.weight_dimension set sync=1
                    where cn_number=@Cn_Number and branch_id=@branch_id and activity_date=@Activity_Date and activity_time=@Activity_time and Is_Deleted=@Is_Deleted";
                    var result = await conn.ExecuteAsync(query, new { model.Cn_Number, model.Branch_Id,model.Activity_Date,model.Activity_Time,
                    model.Is_Deleted});
                }
                await conn.CloseAsync();
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

    }

    public class CourierResult
    {
        public string Cn_Number { get; set; }
        public int Book_Type_Id { get; set; }
        public DateTime Date { get; set; }
        public int Origin_Id { get; set; }
        public DateTime Activity { get; set; }
        public bool Is_Log { get; set; }
    }
    /// <summary>
    /// Pcs plays no part in the match updateDMWeight makes.
    /// </summary>
    public class DimWeightResult
    {
        public string Cn_Number { get; set; }
        public int Branch_Id { get; set; }
        public int Pcs { get; set; }
        public DateTime Activity_Date { get; set; }
        public string Activity_Time { get; set; }
        public bool Is_Deleted { get; set; }
    }
}
