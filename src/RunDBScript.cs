/*
 * Reads which stations have pending database script rows and returns them as a single
 * comma-separated string. The connection string is read from globalVariables.connString, and the
 * using declaration disposes the connection when the method ends, including when the query throws.
 */
using Dapper;
using MySql.Data.MySqlClient;
using OMSDataSync.Models;
using System;
using System.Threading.Tasks;

namespace OMSDataSync
{
    public class RunDBScript
    {
        public async Task<string> getScript()
        {
            string query = string.Empty;
            using MySqlConnection conn = new MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                // Only rows whose status is 0 are selected; every other status value is left out.
                query = "SELECT station_id FROM oms_leopards.db_script where status=0";
                var result = await conn.QueryAsync<string>(query, new { });
                await conn.CloseAsync();
                // string.Join turns the rows into one string, for example stations 5 and 12 give
                // "5,12"; no matching rows give an empty string.
                return string.Join(",", result);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
