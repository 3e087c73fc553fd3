using Dapper;
using MySql.Data.MySqlClient;
using OMSDataSync.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace OMSDataSync
{
    public class DbScriptRepository
    {
        /// <summary>
        /// Skips any script whose lowercased text contains "delete from", "drop table" or
        /// "truncate" anywhere, yet still returns "OK" for it. Other scripts are run as given.
        /// Failures come back as the exception message instead of being thrown.
        /// </summary>
        public async Task<string> ExecuteScript(DbScriptModel model)
        {
            string query = string.Empty;
            using MySqlConnection conn = new MySqlConnection(globalVariables.connString);
            try
            {
                string script = model.Script_Text;
                int result = 0;
                if (script.ToLower().Contains("delete from") || script.ToLower().Contains("drop table") || script.ToLower().Contains("truncate"))
                {

                }
                else
                {
                    await conn.OpenAsync();
                    query = script;
                    result = await conn.ExecuteAsync(query, new { });
                }
                await conn.CloseAsync();
                return "OK";
            }
            catch(Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
