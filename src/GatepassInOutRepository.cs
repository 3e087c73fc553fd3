using Dapper;
using MySql.Data.MySqlClient;
using OMSDataSync.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace OMSDataSync
{
    public class GatepassInOutRepository
    {
        /// <summary>
        /// Returns every row at sync=0, with no date window or row cap. Non-null time_in and
        /// time_out come back as 'YYYY-MM-DD HH:MM:SS' text, and null times stay null.
        /// </summary>
        public async Task<List<GatepassInOutModel>> GetGatepassInOut()
        {
            string query = string.Empty;
            using MySqlConnection conn = new MySqlConnection(globalVariables.connString);
            try
            {
                query = @"select trans_id, van_no, route_id, if(time_in is null,time_in,DATE_FORMAT(time_in,'%Y-%m-%d %H:%i:%s'))time_in, if(time_OUT is null,time_OUT,DATE_FORMAT(TIME_OUT,'%Y-%m-%d %H:%i:%s'))time_out, branch_id, seal_no, status, checkin_remarks, checkout_remarks, user_id, create_date, activity, sync, lut from oms_leopards.gatepass_in_out where sync=0";
                await conn.OpenAsync();
                var list = await conn.QueryAsync<GatepassInOutModel>(query);
                await conn.CloseAsync();
                return list.ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Rows are matched by van, trans and branch only, so every row sharing those three values
        /// is marked sync=1 together. An empty list returns true.
        /// </summary>
        public async Task<bool> update(List<GatepassInOutResult> gatepasses)
        {
            string query = string.Empty;
            using MySqlConnection conn = new MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                foreach (var model in gatepasses)
                {
                    query = @"update oms_leopards.gatepass_in_out set sync=1 where van_no=@van_no and trans_id=@trans_id and branch_id=@branch_id";
                    var result = await conn.ExecuteAsync(query, new { model.Van_No, model.Trans_Id, model.Branch_Id });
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
    /// <summary>
    /// Carries the three key values that update matches on.
    /// </summary>
    public class GatepassInOutResult
    {
        public int Van_No { get; set; }
        public double Trans_Id { get; set; }
        public uint Branch_Id { get; set; }
    }
}
