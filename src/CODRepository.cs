/*
 * Finds consignment numbers that arrived yesterday or today, fall inside a COD range, are not in
 * status 'DV' and have no row yet in lcs.cod_download, and returns them as one comma-separated
 * string of quoted values. SaveLocal writes COD records into that same lcs.cod_download table.
 * Because GetArrivalData keeps only numbers with no cod_download match, a number stored by
 * SaveLocal no longer comes back from later GetArrivalData calls. Each method opens its own
 * connection, closes it, and then clears the connection pool.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OMSDataSync.Models;

namespace OMSDataSync
{
    public class CODRepository
    {
        /// <summary>
        /// Loads every matching row into a DataTable first, then builds the result. Rows "A" and
        /// "B" give "A","B" with each value in double quotes, a single row gives just "A", and no
        /// rows give an empty string.
        /// </summary>
        public async Task<string> GetArrivalData()
        {
            using var conn = new MySqlConnection(globalVariables.connString);
            var dbCmd = new MySqlCommand("", conn);

            dbCmd.CommandType = System.Data.CommandType.Text;
            // A timeout of 0 lets the query run with no time limit.
            dbCmd.CommandTimeout = 0;
            // The comma join with cod_ranges is filtered only by the WHERE clause: shart_cn must
            // lie between the nine characters starting at position 3 of start_cn and of end_cn.
            // The date window runs from yesterday's date to today's date. DISTINCT removes repeats
            // when one number matches several arrival rows or ranges, and LIMIT caps the result at
            // 5000 numbers.
            dbCmd.CommandText = @"SELECT  distinct cn_number FROM  lcs.arival left join lcs.cod_download using (cn_number),lcs.cod_ranges
                where activity_date  between adddate(curdate(),interval -1 day) and  curdate() and status!='DV' and shart_cn between substr(start_cn,3,9) and substr(end_cn,3,9) and cod_download.cn_number is null    limit 5000";
            await dbCmd.Connection.OpenAsync();
            DataTable dt = new DataTable();
            // The reader is drained by dt.Load before the connection is closed on the next lines.
            MySqlDataReader reader = dbCmd.ExecuteReader();
            dt.Load(reader);
            await dbCmd.Connection.CloseAsync();
            // Clearing the pool means the next call opens a fresh physical connection instead of
            // reusing this one.
            MySqlConnection.ClearPool(dbCmd.Connection);

            string str = "";
            int rows = dt.Rows.Count;
            for (int i = 0; i <= rows - 1; i++)
            {
                // Every value except the last gets a trailing comma, so the list has no comma at
                // its end.
                if (i < rows - 1)
                    str = str + "\"" + dt.Rows[i]["cn_number"]?.ToString() + "\",";
                else
                    str = str + "\"" + dt.Rows[i]["cn_number"]?.ToString() + "\"";
            }
            return str;

        }

        /// <summary>
        /// Returns true once every record has been handled; a database error is thrown to the
        /// caller instead of producing false.
        /// </summary>
        public async Task<bool> SaveLocal(List<CODModel> lst)
        {
            using var conn = new MySqlConnection(globalVariables.connString);
            var dbCmd = new MySqlCommand("", conn);

            dbCmd.CommandType = System.Data.CommandType.Text;

            // One open connection and one command are reused for the whole list, which is why the
            // parameters are cleared before each record.
            await dbCmd.Connection.OpenAsync();
            foreach (var consignment in lst)
            {
                if (!string.IsNullOrEmpty(consignment.Consignment_Address))
                {
                    // Straight double quotes, backslashes, left curly double quotes, apostrophes
                    // and slashes are removed. Consignment fields that are null stay null, while
                    // the shipment and return fields below become "" when empty.
                    consignment.Consignment_Address = consignment.Consignment_Address.Replace("\"", string.Empty).Replace("\\", string.Empty).Replace("“", string.Empty).Replace("'", string.Empty).Replace("/", string.Empty);
                }
                if (!string.IsNullOrEmpty(consignment.Consignment_Name_Eng))
                {
                    consignment.Consignment_Name_Eng = consignment.Consignment_Name_Eng.Replace("\"", string.Empty).Replace("\\", string.Empty).Replace("“", string.Empty).Replace("'", string.Empty).Replace("/", string.Empty);
                }
                if (!string.IsNullOrEmpty(consignment.Consignment_Phone))
                {
                    consignment.Consignment_Phone = consignment.Consignment_Phone.Replace("\"", string.Empty).Replace("\\", string.Empty).Replace("“", string.Empty).Replace("'", string.Empty).Replace("/", string.Empty);
                }
                if (!string.IsNullOrEmpty(consignment.Shipment_Address))
                {
                    consignment.Shipment_Address = consignment.Shipment_Address.Replace("\"", string.Empty).Replace("\\", string.Empty).Replace("“", string.Empty).Replace("'", string.Empty).Replace("/", string.Empty);                    
                }
                else
                {
                    // Shipment_Address has to be non-null because its Replace call further down
                    // has no null check.
                    consignment.Shipment_Address = "";
                }
                if (!string.IsNullOrEmpty(consignment.Shipment_Name_Eng))
                {
                    consignment.Shipment_Name_Eng = consignment.Shipment_Name_Eng.Replace("\"", string.Empty).Replace("\\", string.Empty).Replace("“", string.Empty).Replace("'", string.Empty).Replace("/", string.Empty);
                }
                else
                {
                    consignment.Shipment_Name_Eng = "";
                }
                if (!string.IsNullOrEmpty(consignment.Shipment_Phone))
                {
                    consignment.Shipment_Phone = consignment.Shipment_Phone.Replace("\"", string.Empty).Replace("\\", string.Empty).Replace("“", string.Empty).Replace("'", string.Empty).Replace("/", string.Empty);
                }
                else
                {
                    consignment.Shipment_Phone = "" ;
                }
                if (!string.IsNullOrEmpty(consignment.Return_Address))
                {
                    consignment.Return_Address = consignment.Return_Address.Replace("\"", string.Empty).Replace("\\", string.Empty).Replace("“", string.Empty).Replace("'", string.Empty).Replace("/", string.Empty);                    
                }
                else
                {
                    consignment.Return_Address = "";
                }
                // Records with a null Cn_Number are skipped silently and are not written.
                if (consignment.Cn_Number != null)
                {
                    try
                    {
                        // An order id longer than 20 characters is cut to its first 20; a
                        // 25-character id keeps characters 1 to 20.
                        if (!string.IsNullOrEmpty(consignment.Booked_Packet_Order_Id) && consignment.Booked_Packet_Order_Id.Length > 20)
                            consignment.Booked_Packet_Order_Id = consignment.Booked_Packet_Order_Id.Substring(0, 20);

                    }
                    catch(Exception ex)
                    {

                    }
                    // REPLACE INTO deletes any existing row with the same primary or unique key
                    // before inserting, so saving a record again overwrites the earlier values.
                    dbCmd.CommandText = "replace into lcs.cod_download (cn_number, consignment_name, consignment_phone, consignment_address, shipment_name, shipment_phone, shipment_address, collect_amount, book_date,dest_city_id,return_location,return_address,client_id,booked_packet_id,company_id,vender_flg,Order_id,origin_city_id) values (@cn_number, @consignment_name, @consignment_phone, @consignment_address, @shipment_name, @shipment_phone, @shipment_address, @collect_amount, @book_date, @dest_city_id, @return_location, @return_address, @client_id, @booked_packet_id, @company_id, @vender_flg, @order_id, @origin_city_id)";
                    dbCmd.Parameters.Clear();
                    dbCmd.Parameters.AddWithValue("@cn_number", consignment.Cn_Number);
                    dbCmd.Parameters.AddWithValue("@consignment_name", consignment.Consignment_Name_Eng);
                    dbCmd.Parameters.AddWithValue("@consignment_phone", consignment.Consignment_Phone);
                    dbCmd.Parameters.AddWithValue("@consignment_address", consignment.Consignment_Address?.Replace("\"", ""));
                    dbCmd.Parameters.AddWithValue("@shipment_name", consignment.Shipment_Name_Eng);
                    dbCmd.Parameters.AddWithValue("@shipment_phone", consignment.Shipment_Phone);
                    dbCmd.Parameters.AddWithValue("@shipment_address", consignment.Shipment_Address.Replace("\"", ""));
                    dbCmd.Parameters.AddWithValue("@collect_amount", consignment.Collect_amount);
                    // When Book_date is a date, only its year-month-day part is sent, with no
                    // time.
                    dbCmd.Parameters.AddWithValue("@book_date", string.Format("{0:yyyy-MM-dd}", consignment.Book_date));
                    dbCmd.Parameters.AddWithValue("@dest_city_id", consignment.Dest_City_Id);
                    dbCmd.Parameters.AddWithValue("@return_location", consignment.Return_Location);
                    dbCmd.Parameters.AddWithValue("@return_address", consignment.Return_Address);
                    dbCmd.Parameters.AddWithValue("@client_id", consignment.Client_Id);
                    dbCmd.Parameters.AddWithValue("@booked_packet_id", consignment.Booked_Packet_Id);
                    // Company_Id is sent as its string form rather than as a number.
                    dbCmd.Parameters.AddWithValue("@company_id", consignment.Company_Id.ToString());
                    dbCmd.Parameters.AddWithValue("@vender_flg", consignment.Vendor_Flg);
                    dbCmd.Parameters.AddWithValue("@order_id", consignment.Booked_Packet_Order_Id);
                    dbCmd.Parameters.AddWithValue("@origin_city_id", consignment.Origin_City_Id);
                    await dbCmd.ExecuteNonQueryAsync();
                }
            }

            await dbCmd.Connection.CloseAsync();
            // The pool is cleared here too, matching GetArrivalData.
            MySqlConnection.ClearPool(dbCmd.Connection);
            return true;
        }
    }
}
