using MySql.Data.MySqlClient;
using OMSDataSync.Models;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace OMSDataSync
{
    public class FileRepository
    {
        /// <summary>
        /// One command is reused for every file, so its parameters are cleared after each run to
        /// keep the next iteration from adding the same names twice. REPLACE deletes any row with a
        /// clashing key and inserts the new one, so every column takes the incoming values. A
        /// timeout of 0 lets each statement run without limit.
        /// </summary>
        public async Task<bool> Save(List<FileDetailsModel> files)
        {
            using MySqlConnection conn = new MySqlConnection(globalVariables.connString);
            MySqlCommand command = conn.CreateCommand();
            conn.Open();
            try
            {
                command.CommandTimeout = 0;
                foreach (var file in files)
                {
                    command.CommandText = @"replace into oms_leopards.fileinfo(filename, parentfolder, filesize, createdate,lut,version)
                   values(@filename, @parentfolder, @filesize, @createdate,@Lut,@version)";
                    command.Parameters.AddWithValue("@filename", file.FileName);
                    command.Parameters.AddWithValue("@parentfolder", file.ParentFolder);
                    command.Parameters.AddWithValue("@filesize",file.FileSize);
                    command.Parameters.AddWithValue("@createdate", file.CreateDate);
                    command.Parameters.AddWithValue("@lut", file.lut);
                    command.Parameters.AddWithValue("@version", file.Version);
                    await command.ExecuteNonQueryAsync();
                    command.Parameters.Clear();
                }
                conn.Close();
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public async Task<List<FileDetailsModel>> GetLocalFile()
        {
            using MySqlConnection conn = new MySqlConnection(globalVariables.connString);
            MySqlCommand command = conn.CreateCommand();
            try
            {
                conn.Open();
                command.CommandTimeout = 0;
                // Orders by the table's second column by position, so reordering the table's
                // columns changes the result order.
                command.CommandText = @"select * from  oms_leopards.fileinfo order by 2";
                DbDataReader dr = await command.ExecuteReaderAsync();
                List<FileDetailsModel> local = new List<FileDetailsModel>();
                // Version is not read back. A null createdate, filesize or lut makes its Convert
                // call throw, while a null filename or folder becomes an empty string.
                while (dr.Read())
                {
                    FileDetailsModel file = new FileDetailsModel();
                    file.CreateDate = Convert.ToDateTime(dr["createdate"]);
                    file.FileName = dr["filename"].ToString();
                    file.ParentFolder = dr["parentfolder"].ToString();
                    file.FileSize =Convert.ToDouble(dr["filesize"]);
                    file.lut = Convert.ToDouble(dr["lut"]);
                    local.Add(file);
                }
                conn.Close();
                return local;
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Writes a single file row with the same REPLACE behaviour as Save.
        /// </summary>
        public async Task<bool> UpdateFile(FileDetailsModel model)
        {
            using MySqlConnection conn = new MySqlConnection(globalVariables.connString);
            MySqlCommand command = conn.CreateCommand();
            try
            {
                conn.Open();
                command.CommandTimeout = 0;
                command.CommandText = @"replace into oms_leopards.fileinfo(filename, parentfolder, filesize, createdate,lut,version)
                   values(@filename, @parentfolder, @filesize, @createdate,@Lut,@version)";
                command.Parameters.AddWithValue("@filename", model.FileName);
                command.Parameters.AddWithValue("@parentfolder", model.ParentFolder);
                command.Parameters.AddWithValue("@filesize", model.FileSize);
                command.Parameters.AddWithValue("@createdate", model.CreateDate);
                command.Parameters.AddWithValue("@lut", model.lut);
                command.Parameters.AddWithValue("@version", model.Version);
                await command.ExecuteNonQueryAsync();
                conn.Close();
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
