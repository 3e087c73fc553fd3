/*
 * Copies lists of synced records into MySQL tables and reports the current high-water value
 * (largest lut, id or timestamp) of those tables. Every public method opens its own
 * MySqlConnection from globalVariables.connString, runs Dapper commands on it and disposes it when
 * the method ends, so no connection or other state is shared between calls and they can run in any
 * order. The get methods each return one scalar, with a fixed default when no row matches. The
 * Save methods mostly write one statement per model through REPLACE or INSERT ... ON DUPLICATE KEY
 * UPDATE, so sending a record again overwrites it by key. SaveBooksCourier and SaveShipperAdvice
 * instead build multi-row statements with the private AddRow helper and flush them in fixed-size
 * batches, and SaveRanges calls getCheckRangeExits once per range before writing.
 */
using Dapper;
using OMSDataSync.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace OMSDataSync
{
    /// <summary>
    /// Holds no fields, so an instance carries nothing between calls and each method depends only
    /// on its arguments and the database.
    /// </summary>
    public class CommonRepository
    {
        /// <summary>
        /// Returns the largest lut in Route_Head, or 0 when the table has no rows. The if(max(lut)
        /// is null, ...) form is needed because MAX over zero rows yields NULL rather than an
        /// error.
        /// </summary>
        public async Task<double> getRouteMaxLut()
        {
            string query = string.Empty;
            // The using declaration disposes the connection when the method exits, including when
            // an exception leaves before CloseAsync is reached.
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                query = @"SELECT if(max(lut) is null,0,max(lut))as lut FROM oms_leopards.Route_Head;";
                var result = await conn.ExecuteScalarAsync(query);
                await conn.CloseAsync();
                // An unboxing cast succeeds only when the driver hands back a boxed double. A
                // scalar of any other runtime type, such as decimal or long, throws
                // InvalidCastException instead of being converted, and the same rule applies to
                // every (double) and (long) cast in this class.
                return (double)result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Upserts each route head and then each of its stop rows, one statement per row on one
        /// connection with no transaction. A failure partway through keeps the routes already
        /// written. It returns true whenever no exception occurs, including for an empty list.
        /// </summary>
        public async Task<bool> SaveRoute(List<Models.RouteModel> routes)
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                foreach (var model in routes)
                {
                    // On a duplicate key the update list leaves route_order, route_state and
                    // route_type at their stored values. route_order and route_state get 0 only
                    // when the row is first inserted.
                    query = @"insert INTO oms_leopards.route_head
                        (route_id, route_code, route_desc, route_mode, route_origin_id, route_dest_id, route_order, route_state, route_type, lut,is_deleted)
                        VALUES
                        (@route_id, @route_code, @route_desc, @route_mode, @route_origin_id, @route_dest_id, @route_order, @route_state, @route_type, @lut,@is_deleted)
                        on duplicate key update route_code=@route_code,route_desc=@route_desc,route_mode=@route_mode,route_origin_id=@route_origin_id,
                        route_dest_id=@route_dest_id,lut=@lut,is_deleted=@is_deleted";
                    // The anonymous object's property names match the @ placeholders, which is how
                    // Dapper binds each value. Renaming one side without the other leaves that
                    // placeholder unbound.
                    var result = await conn.ExecuteAsync(query, new
                    {
                        route_id = model.Route_Id,
                        route_code = model.Route_Code,
                        route_desc = model.Route_Desc,
                        route_mode = model.Route_Mode,
                        route_origin_id = model.Route_Origin_Id,
                        route_dest_id = model.Route_Dest_Id,
                        route_order = 0,
                        route_state = 0,
                        route_type = model.Route_Type,
                        lut= model.Lut,
                        is_deleted= model.Is_Deleted
                    });
                    // The stops are written after their head. A null Route_Detail throws
                    // NullReferenceException here, after the head has already been saved. Stored
                    // stops that are missing from the list stay in place, because nothing here
                    // deletes them.
                    foreach (var route in model.Route_Detail)
                    {
                        // The update list changes only route_ord and stop_over_type. route_id and
                        // stop_over_loc_id keep the values that matched the existing row.
                        query = @"insert INTO oms_leopards.route_details
                        (route_id, route_ord, stop_over_loc_id, stop_over_type)
                        VALUES
                        (@route_id, @route_ord, @stop_over_loc_id, @stop_over_type)
                        on duplicate key update route_ord=@route_ord,stop_over_type=@stop_over_type";
                        // Each stop row takes route_id from its parent model, so all stops of a
                        // route are written under that head's id.
                        var rs = await conn.ExecuteAsync(query, new
                        {
                            route_id = model.Route_Id,
                            route_ord = route.Route_Ord,
                            stop_over_loc_id = route.Stop_Over_Loc_Id,
                            stop_over_type = route.Stop_Over_Type
                        });
                    }
                }
                await conn.CloseAsync();
                // true only means every statement ran without throwing. The affected-row counts in
                // result and rs are not checked.
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Returns the largest lut among users whose default_city_id equals BranchId, or 1 when
        /// that branch has no users.
        /// </summary>
        public async Task<double> getMaxUserLut(int BranchId)
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                query = @"SELECT if(max(lut) is null,1,max(lut))as lut FROM oms_leopards.oms_users where default_city_id=@branch_id";
                // BranchId is bound as the @branch_id parameter, so the value never becomes part
                // of the SQL text.
                var result = await conn.ExecuteScalarAsync(query, new
                {
                    branch_id = BranchId,
                });
                await conn.CloseAsync();
                return (double)result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Returns the highest lut of the branch's book_courier rows, or 9999999 when it has none.
        /// </summary>
        public async Task<double> getMaxBooksLut(int BranchId)
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                query = @"SELECT if(max(lut) is null,9999999,max(lut))as lut FROM oms_leopards.book_courier where branch_id=@branch_id";
                var result = await conn.ExecuteScalarAsync(query, new
                {
                    branch_id = BranchId,
                });
                await conn.CloseAsync();
                return (double)result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Writes issued booklets into two tables in multi-row batches of 100:
        /// oms_leopards.book_courier and elrolia.book_dispatch. Rows flagged Is_Deleted are not
        /// inserted. Instead they are grouped by courier code and removed from book_dispatch at the
        /// end. An empty list issues no batch inserts but still runs the courier-id realignment
        /// update.
        /// </summary>
        public async Task<bool> SaveBooksCourier(List<Models.BookCourierModel> books)
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                // The transaction is committed only at the very end, after the inserts, the
                // realignment and the deletes. If any step throws first, the using declaration
                // disposes it uncommitted.
                using var trans = await conn.BeginTransactionAsync();
                // Two parallel batches are built row by row: values with parms for book_courier,
                // and ovalues with oparms for book_dispatch. Each string collects the placeholder
                // groups that AddRow returns, each followed by a comma.
                string values = "";
                string ovalues = "";
                var parms = new DynamicParameters();
                var oparms = new DynamicParameters();
                // i advances only for rows that are queued. Deleted models therefore take no
                // parameter prefix and do not move the 100-row boundary.
                int i = 1;
                foreach (var model in books)
                {
                    if (!model.Is_Deleted)
                    {
                        // The fifteen values map in order to the fifteen book_courier columns.
                        // Issue_Date is sent as yyyy-MM-dd text, and Status is the fixed literal
                        // CB, which the later delete also matches. The prefix v{i}_ gives names
                        // such as v7_0 to v7_14, unique within the batch.
                        values = values + AddRow(parms, "v" + i + "_", model.Cn_Number, model.Book_Type_Id, model.Book_Type_Code, model.Book_Type_Old, model.Book_For_Id, String.Format("{0:yyyy-MM-dd}", model.Issue_Date), model.Issue_Time, model.Origin_Id, "CB", model.Courier_Id, model.User_Id, model.Remarks, model.Branch_Id, model.Cour_Code, model.Lut) + ",";

                        // The dispatch row uses Issue_Date for both ISSUE_DATE and BOOK_DATE and
                        // sends Book_Type_Old as BOOK_TYPE_CODE. Origin_Id, User_Id and Branch_Id
                        // are left-padded to five digits, so 42 becomes 00042. Its eleven values
                        // match the eleven columns listed.
                        ovalues = ovalues + AddRow(oparms, "o" + i + "_", model.Cn_Number, String.Format("{0:yyyy-MM-dd}", model.Issue_Date), model.Book_Type_Old, model.Origin_Id.ToString().PadLeft(5, '0'), "CB", String.Format("{0:yyyy-MM-dd}", model.Issue_Date), model.Issue_Time, model.Cour_Code, model.User_Id.ToString().PadLeft(5, '0'), model.Cour_Name, model.Branch_Id.ToString().PadLeft(5, '0')) + ",";

                        // A batch is sent after every 100th queued row. With 250 queued rows,
                        // batches go at i = 100 and i = 200, and the last 50 rows go out after the
                        // loop.
                        if (i > 1 && i % 100 == 0)
                        {
                            // Each row group ends with a comma, so the last character is cut
                            // before the groups are appended after VALUES.
                            values = values.Remove(values.Length - 1, 1);
                            ovalues = ovalues.Remove(ovalues.Length - 1, 1);
                            // REPLACE removes any book_courier row with a clashing key and writes
                            // the new one, so the incoming data wins. The dispatch statement uses
                            // INSERT IGNORE instead, which leaves an existing book_dispatch row as
                            // it is.
                            query = @"replace into oms_leopards.book_courier (CN_Number, Book_Type_Id, book_type_code,book_type_old,book_for_id, Issue_Date, 
                            Issue_Time, Origin_Id, Status, Courier_Id, User_Id, Remarks,  Branch_Id, cour_code, lut) values" + values;

                            var result = await conn.ExecuteAsync(query, parms);

                            query = @"insert ignore into elrolia.book_dispatch(CN_NUMBER, ISSUE_DATE, BOOK_TYPE_CODE, ORIGON_CITY_ID,  STATUS_CODE, BOOK_DATE, BOOK_TIME,COUR_ID,USER_ID,Cour_Name,Station_id)
                            values" + ovalues;

                            var result_ = await conn.ExecuteAsync(query, oparms);
                            // New strings and DynamicParameters start the next batch. This keeps
                            // each statement at 1500 and 1100 parameters at most, however long the
                            // list grows.
                            values = "";
                            ovalues = "";
                            parms = new DynamicParameters();
                            oparms = new DynamicParameters();
                        }
                        i++;
                    }

                }
                // Any queued row string is far longer than 10 characters, so this is true exactly
                // when a partial batch is waiting. After an exact multiple of 100 rows, values is
                // empty and nothing more is sent.
                if (values.Length > 10)
                {
                    values = values.Remove(values.Length - 1, 1);
                    ovalues = ovalues.Remove(ovalues.Length - 1, 1);
                    query = @"replace into oms_leopards.book_courier (CN_Number, Book_Type_Id, book_type_code,book_type_old,book_for_id, Issue_Date, 
                        Issue_Time, Origin_Id, Status, Courier_Id, User_Id, Remarks,  Branch_Id, cour_code, lut) values" + values;
                    var result = await conn.ExecuteAsync(query, parms);

                    query = @"insert ignore into elrolia.book_dispatch(CN_NUMBER, ISSUE_DATE, BOOK_TYPE_CODE, ORIGON_CITY_ID,  STATUS_CODE, BOOK_DATE, BOOK_TIME,COUR_ID,USER_ID,Cour_Name,Station_id)
                          values" + ovalues;
                    var result_ = await conn.ExecuteAsync(query, oparms);
                }

                // This runs after all inserts, so it also covers rows just written. For
                // book_courier rows whose issue_date is the server's current date, courier_id is
                // set to the courier table's id for the same cour_code and branch_id. Rows from
                // other dates keep their courier_id.
                query = @"update oms_leopards.book_courier a,oms_leopards.courier b set a.courier_id=b.courier_id
                where a.cour_code=b.cour_code and a.branch_id=b.branch_id and issue_date=curdate() and a.courier_id!=b.courier_id";
                var result__ = await conn.ExecuteAsync(query);
                // Deleted models are grouped by Cour_Code, so one delete runs per courier. For
                // example, two deleted CNs for one courier and one for another give two
                // statements.
                var delList = books.Where(by=>by.Is_Deleted==true).GroupBy(b=>b.Cour_Code).Select(c=> new
                {
                    Cour_Code = c.Key,
                    Cn_Number = c.Select(d => d.Cn_Number).ToList()
                }).ToList();
                for (int a = 0; a < delList.Count; a++)
                {
                    // Dapper expands the list bound to @cn_numbers into one placeholder per CN.
                    // Only rows with status_code CB, the status written above, and the matching
                    // cour_id are removed. book_courier rows for these CNs are not deleted here.
                    query = @"delete from elrolia.book_dispatch where (cn_number) in @cn_numbers and status_code='CB' and cour_id=@cour_id";
                    var result_ = await conn.ExecuteAsync(query, new
                    {
                        cn_numbers = delList[a].Cn_Number,
                        cour_id = delList[a].Cour_Code
                    });
                }
                    // Commit runs only after every statement above has completed without throwing.
                    trans.Commit();
                await conn.CloseAsync();
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Reads every courier of one branch. Dapper matches each column to the CourierModel
        /// property of the same name ignoring case, so cour_name fills Cour_Name. A branch with no
        /// couriers yields an empty list.
        /// </summary>
        public async Task<List<CourierModel>> GetAllCouriers(int Branch_id)
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                query = @"SELECT courier_id,cour_name,cour_code,branch_id FROM oms_leopards.courier where branch_Id=@branch_id";
                var result = await conn.QueryAsync<CourierModel>(query, new
                {
                    branch_id = Branch_id
                });
                await conn.CloseAsync();
                // Dapper buffers QueryAsync results by default, so all rows are read before the
                // connection is closed and disposed.
                return result.ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Writes each user with REPLACE, one statement per model and no transaction. A row with a
        /// clashing key is deleted and rewritten with these values.
        /// </summary>
        public async Task<bool> SaveUsers(List<Models.UserModel> users)
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                foreach (var model in users)
                {
                    query = @"replace INTO oms_leopards.oms_users
                        (User_Id, User_Type, User_Name, User_Email, User_Password, Role_Id, Is_Login, Is_Active, Default_City_Id, Other_City_Ids, Created_By, Created_Date, Modified_By, Modified_Date, Lut)
                        VALUES
                        (@User_Id, @User_Type, @User_Name, @User_Email, @User_Password, @Role_Id, @Is_Login, @Is_Active, @Default_City_Id, @Other_City_Ids, @Created_By, @Created_Date, @Modified_By, @Modified_Date, @Lut)";
                    // Is_Login and Other_City_Ids are always stored as 0, whatever the model
                    // holds. User_Type is filled from User_Type_Id.
                    var result = await conn.ExecuteAsync(query, new
                    {
                        User_Id = model.User_Id,
                        User_Type = model.User_Type_Id,
                        User_Name = model.User_Name,
                        User_Email = model.User_Email,
                        User_Password = model.User_Password,
                        Role_Id = model.Role_Id,
                        Is_Login = 0,
                        Is_Active = model.Is_Active,
                        Default_City_Id = model.Default_City_Id,
                        Other_City_Ids = 0,
                        Created_By = model.Created_By,
                        Created_Date = model.Created_Date,
                        Modified_By = model.Modified_By,
                        Modified_Date = model.Modified_Date,
                        Lut = model.Lut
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
        /// <summary>
        /// Stores CN number ranges for one branch. Ranges with Is_Lanterio go to lanterio_ranges as
        /// given. All others go to cod_ranges after being prefixed with the billing branch's
        /// barcode. A range is written only when getCheckRangeExits finds no identical start, end
        /// and station row.
        /// </summary>
        public async Task<bool> SaveRanges(List<Models.RangesModel> ranges,int BranchId)
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                // Joins branch to itself to find the barcode of the branch that bills BranchId.
                // ExecuteScalarAsync returns the first column of the first row, or null when
                // nothing matches; a null barcode adds nothing to the prefix below.
                query = @"select distinct a.barcode from oms_leopards.branch a,oms_leopards.branch b where a.branch_id=b.billing_branch_id and b.branch_id=@BranchId";
                var barcode = await conn.ExecuteScalarAsync(query, new
                {
                    BranchId = BranchId
                });
                foreach (var model in ranges)
                {
                    if (model.Is_Lanterio)
                    {
                        // The existence check opens a separate connection for every range.
                        // Lanterio ranges are checked and stored exactly as received, with no
                        // padding or prefix.
                        if(await getCheckRangeExits(model.Start_Cn,model.End_Cn,BranchId, true) == 0)
                        {
                            query = @"replace INTO elrolia.lanterio_ranges
                            (start_cn, end_cn, station_id, lut)
                            VALUES
                            (@start_cn, @end_cn, @station_id, @lut)";
                            var result = await conn.ExecuteAsync(query, new
                            {
                                start_cn = model.Start_Cn,
                                end_cn = model.End_Cn,
                                station_id = BranchId.ToString().PadLeft(5,'0'),
                                lut = model.Lut
                            });
                        }
                    }
                    else
                    {
                        // Both numbers are left-padded to nine digits and then prefixed, so with
                        // barcode B a Start_Cn of 1234 becomes B000001234. The model is changed in
                        // place. The caller's list therefore holds the prefixed values afterwards,
                        // and saving the same models again would prefix them a second time. A null
                        // Start_Cn or End_Cn throws NullReferenceException at PadLeft.
                        model.Start_Cn = barcode?.ToString() + model.Start_Cn.PadLeft(9, '0');
                        model.End_Cn = barcode?.ToString() + model.End_Cn.PadLeft(9, '0');
                        // The check uses the prefixed values, so it compares against cod_ranges
                        // rows in the same form this method writes.
                        if(await getCheckRangeExits(model.Start_Cn, model.End_Cn, BranchId, false) == 0)
                        {
                            query = @"replace INTO elrolia.cod_ranges
                        (start_cn, end_cn, station_id, lut)
                        VALUES
                        (@start_cn, @end_cn, @station_id, @lut)";
                            var result = await conn.ExecuteAsync(query, new
                            {
                                start_cn = model.Start_Cn,
                                end_cn = model.End_Cn,
                                station_id = BranchId.ToString().PadLeft(5, '0'),
                                lut = model.Lut
                            });
                        }
                    }
                }
                await conn.CloseAsync();
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Counts rows in lanterio_ranges or cod_ranges that exactly match the start, end and
        /// station. A return of 0 means the range is not present. It opens its own connection on
        /// every call.
        /// </summary>
        public async Task<int> getCheckRangeExits(string Start_Cn, string End_Cn, int BranchId, bool Is_Lanterio)
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                // Is_Lanterio only chooses the table. The match on start, end and station is the
                // same for both.
                if (Is_Lanterio)
                {
                    query = @"SELECT count(*) FROM elrolia.lanterio_ranges where start_cn=@start_cn and end_cn=@end_cn and station_id=@branchid";
                }
                else
                {
                    query = @"SELECT count(*) FROM elrolia.cod_ranges where start_cn=@start_cn and end_cn=@end_cn and station_id=@branchid";
                }
                // The generic ExecuteScalarAsync<int> converts the COUNT result to int itself, so
                // no unboxing cast is needed here.
                var result = await conn.ExecuteScalarAsync<int>(query, new
                {
                    start_cn = Start_Cn,
                    end_cn = End_Cn,
                    branchid = BranchId
                });
                await conn.CloseAsync();
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Returns the largest lut across this station's rows in lanterio_ranges and cod_ranges
        /// together, or 1 when neither table has a row for it.
        /// </summary>
        public async Task<double> getMaxRangeslut(int BranchId)
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                // UNION ALL keeps duplicate rows, which cannot change a maximum, and it avoids the
                // de-duplication work that UNION would do.
                query = @"SELECT if(max(lut) is null,1,max(lut))as lut from (select * FROM elrolia.lanterio_ranges where station_id=@branchid
                                              union all
                                              select * FROM elrolia.cod_ranges where station_id=@branchid) as t";
                var result = await conn.ExecuteScalarAsync(query, new
                {
                    branchid = BranchId,
                });
                await conn.CloseAsync();
                return (double)result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Returns the largest lut among the branch's pincode rows, or 0 when it has none.
        /// </summary>
        public async Task<double> getMaxPincodelut(int BranchId)
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                query = @"SELECT if(max(lut) is null,0,max(lut)) as lut from oms_leopards.oms_nav_pincode where branch_id=@branchid";
                var result = await conn.ExecuteScalarAsync(query, new
                {
                    branchid = BranchId,
                });
                await conn.CloseAsync();
                return (double)result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Writes each pincode row with REPLACE on one connection, one statement per model and no
        /// transaction. Encrypted_Code is stored exactly as received.
        /// </summary>
        public async Task<bool> SavePincode(List<NavPinModel> codes)
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                foreach (var model in codes)
                {
                    query = @"replace INTO oms_leopards.oms_nav_pincode
                        (Pin_Date, Branch_Id, Encrypted_Code, lut)
                        VALUES
                        (@Pin_Date, @Branch_Id, @Encrypted_Code, @lut)";
                    var result = await conn.ExecuteAsync(query, new
                    {
                        Pin_Date = model.Pin_Date,
                        Branch_Id = model.Branch_Id,
                        Encrypted_Code = model.Encrypted_Code,
                        lut = model.Lut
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
        /// <summary>
        /// Returns the largest dropship id for one origin city, or 0 when that city has none. The
        /// (long) cast needs the driver to return a boxed long.
        /// </summary>
        public async Task<long> getMaxDropBoxId(int OriginId)
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                query = @"SELECT if(max(id) is null,0,max(id)) as lut from elrolia.rms_cod_booking_dropship where Origin_city_id=@OriginId";
                var result = await conn.ExecuteScalarAsync(query,
                    new
                    {
                        OriginId = OriginId
                    });
                await conn.CloseAsync();
                return (long)result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Writes each booking with REPLACE, one statement per model and no transaction. A booking
        /// sent again with the same id replaces the stored row.
        /// </summary>
        public async Task<bool> SaveCODDropBox(List<CODDropBoxModel> bookings)
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                foreach (var model in bookings)
                {
                    query = @"replace INTO elrolia.rms_cod_booking_dropship
                        (id, booked_packet_cn, created_date, created_time, consignment_name_eng, consignment_phone, consignment_address, 
                        shipment_name_eng, shipment_phone, shipment_address, booked_packet_collect_amount, booked_packet_date, destination_city_id,
                        company_id, booked_packet_order_id, origin_city_id, booked_packet_status, booked_packet_weight, booked_packet_no_piece,
                        shipment_type_id, ec_number, staff_id, express_city_id, special_instruction, transmission_status, transmission_date)
                        VALUES
                        (@id, @booked_packet_cn, @created_date, @created_time, @consignment_name_eng, @consignment_phone, @consignment_address, 
                        @shipment_name_eng, @shipment_phone, @shipment_address, @booked_packet_collect_amount, @booked_packet_date, @destination_city_id,
                        @company_id, @booked_packet_order_id, @origin_city_id, @booked_packet_status, @booked_packet_weight, @booked_packet_no_piece,
                        @shipment_type_id, @ec_number, @staff_id, @express_city_id, @special_instruction, @transmission_status, @transmission_date)";
                    // Each value is bound by name to the @ placeholder of the same name in the
                    // statement above, so the column order in the SQL does not have to match the
                    // order here.
                    var result = await conn.ExecuteAsync(query, new
                    {
                        booked_packet_cn = model.Booked_Packet_Cn,
                        booked_packet_collect_amount = model.Booked_Packet_Collect_Amount,
                        booked_packet_date = model.Booked_Packet_Date,
                        booked_packet_no_piece = model.Booked_Packet_No_Piece,
                        booked_packet_order_id = model.Booked_Packet_Order_Id,
                        booked_packet_status = model.Booked_Packet_Status,
                        booked_packet_weight = model.Booked_Packet_Weight,
                        client_id = model.Client_Id,
                        company_id = model.Company_Id,
                        consignment_address = model.Consignment_Address,
                        consignment_name_eng = model.Consignment_Name_Eng,
                        consignment_phone = model.Consignment_Phone,
                        created_date = model.Created_Date,
                        created_time = model.Created_Time,
                        destination_city_id = model.Destination_City_Id,
                        ec_number = model.Ec_Number,
                        express_city_id = model.Express_City_Id,
                        flyer_no = model.Flyer_No,
                        id = model.Id,
                        loadsheet_id = model.Loadsheet_Id,
                        origin_city_id = model.Origin_City_Id,
                        screen_type = model.Screen_Type,
                        shipment_address = model.Shipment_Address,
                        shipment_name_eng = model.Shipment_Name_Eng,
                        shipment_phone = model.Shipment_Phone,
                        shipment_type_id = model.Shipment_Type_Id,
                        shipper_id = model.Shipper_Id,
                        special_instruction = model.Special_Instruction,
                        staff_id = model.Staff_Id,
                        transmission_date = model.Transmission_Date,
                        transmission_status = model.Transmission_Status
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
        /// <summary>
        /// Returns the largest lut among the branch's couriers, or 1 when it has none.
        /// </summary>
        public async Task<double> getMaxCourierLut(int BranchId)
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                query = @"SELECT if(max(lut) is null,1,max(lut))as lut FROM oms_leopards.courier where branch_id=@branch_id";
                var result = await conn.ExecuteScalarAsync(query, new
                {
                    branch_id = BranchId,
                });
                await conn.CloseAsync();
                return (double)result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Writes each courier with REPLACE. is_deleted is stored as sent, so a courier marked
        /// deleted stays in the table as a flagged row. SaveBooksCourier's realignment later reads
        /// courier_id from this table by cour_code and branch_id.
        /// </summary>
        public async Task<bool> SaveCourier(List<Models.CourierModel> couriers)
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                foreach (var model in couriers)
                {
                    query = @"replace INTO oms_leopards.courier
                        (courier_id,cour_Code,Cour_Name,Cour_address,mobile_1,mobile_2,emp_no,cour_type_id,branch_id,status,user_Id, Lut,is_deleted)
                        VALUES
                        (@courier_id,@cour_Code,@Cour_Name,@Cour_address,@mobile_1,@mobile_2,@emp_no,@cour_type_id,@branch_id,@status,@user_Id, @Lut,@is_deleted)";
                    var result = await conn.ExecuteAsync(query, new
                    {
                        courier_id = model.Courier_Id,
                        cour_Code = model.Cour_Code,
                        Cour_Name = model.Cour_Name,
                        Cour_address = model.Cour_Address,
                        mobile_1 = model.Mobile_1,
                        mobile_2 = model.Mobile_2,
                        emp_no = model.Emp_No,
                        cour_type_id = model.Cour_Type_Id,
                        branch_id = model.Branch_Id,
                        status = model.Status,
                        user_Id = model.User_Id,
                        Lut = model.Lut,
                        is_deleted = model.Is_Deleted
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
        /// <summary>
        /// Returns the largest lut in van, or 1 when the table has no rows.
        /// </summary>
        public async Task<double> getMaxVanLut(int BranchId)
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                query = @"SELECT if(max(lut) is null,1,max(lut))as lut FROM oms_leopards.Van";
                var result = await conn.ExecuteScalarAsync(query, new
                {
                    branch_id = BranchId,
                });
                await conn.CloseAsync();
                return (double)result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Writes each van with REPLACE, one statement per model and no transaction.
        /// </summary>
        public async Task<bool> SaveVan(List<Models.VanModel> vans)
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                foreach (var model in vans)
                {
                    query = @"replace INTO oms_leopards.van
                        (van_no, van_name, reg_no, van_model, van_type, branch_id, user_id, created_date, is_deleted, lut)
                        VALUES
                        (@van_no, @van_name, @reg_no, @van_model, @van_type, @branch_id, @user_id, @created_date, @is_deleted,@lut)";
                    var result = await conn.ExecuteAsync(query, new
                    {
                        user_id = model.User_Id,
                        branch_id = model.Branch_Id,
                        created_date = Convert.ToDateTime(model.Created_Date),
                        is_open = model.Is_Open,
                        van_model = model.Van_Model,
                        van_name = model.Van_Name,
                        van_no = model.Van_No,
                        van_type = model.Van_Type,
                        is_deleted = model.Is_Deleted,
                        lut= model.Lut,
                        reg_no=model.Reg_No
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
        /// <summary>
        /// Writes each city with REPLACE, one statement per model and no transaction.
        /// </summary>
        public async Task<bool> SaveCity(List<Models.CityModel> cities)
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                foreach (var model in cities)
                {
                    query = @"replace INTO oms_leopards.city
                        (city_id, city_name, City_Short_Name, province, zone, city_id_pbag, p_transit_type, city_id_mbag, m_transit_type, barcode, city_type, city_id_mix, m_mix_type, lut,is_deleted)
                        VALUES
                        (@city_id, @city_name, @City_Short_Name, @province, @zone, @city_id_pbag, @p_transit_type, @city_id_mbag, @m_transit_type, @barcode, @city_type,@city_id_mix, @m_mix_type, @lut,@is_deleted)";
                    var result = await conn.ExecuteAsync(query, new
                    {
                        barcode = model.Barcode,
                        city_id = model.City_Id,
                        city_name = model.City_Name,
                        province = model.Province,
                        zone = model.Zone,
                        city_id_pbag = model.City_Id_Pbag,
                        p_transit_type = model.P_Transit_Type,
                        city_id_mbag = model.City_Id_Mbag,
                        m_transit_type = model.M_Transit_Type,
                        City_Short_Name = model.City_Short_Name,
                        city_type = model.City_Type,
                        city_id_mix = model.City_Id_Mix,
                        m_mix_type = String.IsNullOrEmpty(model.M_MIX_Type)?"": model.M_MIX_Type,
                        lut = model.Lut,
                        is_deleted = model.Is_Deleted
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
        /// <summary>
        /// Writes each branch with REPLACE. The billing_branch_Id and barcode written here are what
        /// SaveRanges joins on to find the prefix for cod ranges.
        /// </summary>
        public async Task<bool> SaveBranch(List<Models.BranchModel> branches)
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                foreach (var model in branches)
                {
                    query = @"replace INTO oms_leopards.branch
                        (branch_id, branch_name, branch_code, province, zone, region, area, billing_station, billing_branch_Id, billing_code, branch_type, branch, branch_pbag, p_transit_type, branch_mbag, m_transit_type, barcode, lut,is_deleted)
                        VALUES
                        (@branch_id, @branch_name, @branch_code, @province, @zone, @region, @area, @billing_station, 
                        @billing_branch_Id, @billing_code, @branch_type, @branch, @branch_pbag, @p_transit_type, @branch_mbag, @m_transit_type, @barcode, @lut,@is_deleted)";
                    var result = await conn.ExecuteAsync(query, new
                    {
                        barcode = model.Barcode,
                        branch_id = model.Branch_Id,
                        branch_name = model.Branch_Name,
                        province = model.Province,
                        zone = model.Zone,
                        branch_pbag = model.Branch_Pbag,
                        p_transit_type = model.P_Transit_Type,
                        branch_mbag = model.Branch_Mbag,
                        m_transit_type = model.M_Transit_Type,
                        branch_code = model.Branch_Code,
                        branch_type = model.Branch_Type,
                        branch = model.Branch,
                        lut = model.Lut,
                        billing_station = model.Billing_Station,
                        billing_branch_Id = model.Billing_Branch_Id,
                        billing_code = model.Billing_Code,
                        area = model.Area,
                        region = model.Region,
                        is_deleted = model.Is_Deleted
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
        /// <summary>
        /// Returns the largest lut in city, or 1 when the table is empty.
        /// </summary>
        public async Task<double> getMaxCityLut()
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                query = @"SELECT if(max(lut) is null,1,max(lut))as lut FROM oms_leopards.city";
                var result = await conn.ExecuteScalarAsync(query);
                await conn.CloseAsync();
                return (double)result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Returns the largest lut in branch, or 1 when the table is empty.
        /// </summary>
        public async Task<double> getMaxBranchLut()
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                query = @"SELECT if(max(lut) is null,1,max(lut))as lut FROM oms_leopards.branch";
                var result = await conn.ExecuteScalarAsync(query);
                await conn.CloseAsync();
                return (double)result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the largest booking_id in eship_transaction_booking, or 0 when the table is
        /// empty.
        /// </summary>
        public async Task<long> getMaxEShipBookingId(int Branchid)
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                // The table name is not schema-qualified, so it resolves against the default
                // database of the connection string.
                query = @"SELECT if(max(booking_id) is null,0,max(booking_id))as bookingid FROM oms_leopards.eship_transaction_booking";
                var result = await conn.ExecuteScalarAsync(query);
                await conn.CloseAsync();
                return (long)result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Writes each booking with a REPLACE ... SELECT of bound values, one statement per model
        /// and no transaction, into the unqualified eship_transaction_booking table.
        /// </summary>
        public async Task<bool> SaveEshipBooking(List<Models.EShipBookingModel> booking)
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                foreach (var model in booking)
                {
                    // LPAD pads client_id to five characters inside MySQL, so 42 becomes 00042. A
                    // longer value is cut to its first five characters, so 123456 becomes 12345.
                    // create_date is set from NOW() at write time, so a replaced row gets the
                    // current server time.
                    query = @"replace INTO `eship_transaction_booking` (`booking_id`,`CN_NUMBER`,`Reference_No`,`booking_date`,`master_product`,`product_id`,
                    `servcie_id`,`DetailEmailNotifyId`,`payment_id`,`client_id`,`origin_country_id`,`origin_city_id`,`destination_country_id`,`destination_city_id`,`pcs`,`weight`,`packet_contents`,
                    `shipper_address_type`,`shipper_name`,`shipper_company`,`shipper_address1`,`shipper_address2`,`shipper_address3`,`shipper_sim_carrier`,`shipper_cell`,`shipper_province`,`shipper_phone`,
                    `shipper_cnic`,`shipper_email_address`,`consignee_address_type`,`consignee_name`,`consignee_company`,`consignee_address1`,`consignee_address2`,`consignee_address3`,`consignee_sim_carrier`,
                    `consignee_cell`,`consignee_phone`,`consignee_province`,`consignee_postalcode`,`consignee_cnic`,`consignee_email_address`,`base_rate`,`service_charges`,`vas_charges`,`raf_charges`,`other_charges`,
                    `mtd_charges`,`partner_amount`,`partner_comission`,`declare_value`,`premimum_amount`,`insured_items`,`fuel_charges`,`gst_amount`,`discount_type`,`discount_percent`,`discount_amount`,`mtd_date`,`mtd_time_slot`,
                    `user_id`,`booking_route`,`create_date`,`latitude`,`longitude`,lut)
                    SELECT @booking_id,@CN_NUMBER,@Reference_No,@booking_date,@master_product,@product_id,@servcie_id,@DetailEmailNotifyId,@payment_id,LPAD(@client_id,5,'0'),@origin_country_id,
                    @origin_city_id,@destination_country_id,@destination_city_id,@pcs,@weight,@packet_contents,@shipper_address_type,@shipper_name,@shipper_company,@shipper_address1,@shipper_address2,
                    @shipper_address3,@shipper_sim_carrier,@shipper_cell,@shipper_province,@shipper_phone,@shipper_cnic,@shipper_email_address,@consignee_address_type,@consignee_name,@consignee_company,
                    @consignee_address1,@consignee_address2,@consignee_address3,@consignee_sim_carrier,@consignee_cell,@consignee_phone,@consignee_province,@consignee_postalcode,@consignee_cnic,@consignee_email_address,
                    @base_rate,@service_charges,@vas_charges,@raf_charges,@other_charges,@mtd_charges,@partner_amount,@partner_comission,@declare_value,@premimum_amount,@insured_items,@fuel_charges,@gst_amount,@discount_type,
                    @discount_percent,@discount_amount,@mtd_date,@mtd_time_slot,@user_id,@booking_route,NOW(),@latitude,@longitude,@lut;";
                    // province is only the out target of the TryParse below and is declared afresh
                    // for each model.
                    long province = 0;
                    var result = await conn.ExecuteAsync(query, new
                    {
                        base_rate = model.base_rate,
                        booking_date = model.booking_date,
                        booking_id = model.booking_id,
                        booking_route = model.booking_route,
                        client_id = model.client_id,
                        CN_NUMBER = model.CN_NUMBER,
                        consignee_address1 = model.consignee_address1,
                        consignee_address2 = model.consignee_address2,
                        consignee_address3 = model.consignee_address3,
                        consignee_address_type = model.consignee_address_type,
                        consignee_cell = model.consignee_cell,
                        consignee_cnic = model.consignee_cnic,
                        consignee_company = model.consignee_company,
                        consignee_email_address = model.consignee_email_address,
                        consignee_name = model.consignee_name,
                        consignee_phone = model.consignee_phone,
                        consignee_postalcode = model.consignee_postalcode,
                        consignee_province = model.consignee_province,
                        consignee_sim_carrier = model.consignee_sim_carrier,
                        create_date = model.create_date,
                        declare_value = model.declare_value,
                        destination_city_id = model.destination_city_id,
                        destination_city_name = model.destination_city_name,
                        destination_country_id = model.destination_country_id,
                        DetailEmailNotifyId = model.DetailEmailNotifyId,
                        DetailEmailNotifyText = model.DetailEmailNotifyText,
                        discount_amount = model.discount_amount,
                        discount_percent = model.discount_percent,
                        discount_type = model.discount_type,
                        fuel_charges = model.fuel_charges,
                        gst_amount = model.gst_amount,
                        insured_items = model.insured_items,
                        latitude = model.latitude,
                        longitude = model.longitude,
                        Lut = model.Lut,
                        master_product = model.master_product,
                        mtd_charges = model.mtd_charges,
                        mtd_time_slot = model.mtd_time_slot,
                        mtd_date = model.mtd_date,
                        origin_city_id = model.origin_city_id,
                        origin_city_name = model.origin_city_name,
                        origin_country_id = model.origin_country_id,
                        other_charges = model.other_charges,
                        packet_contents = model.packet_contents,
                        partner_amount = model.partner_amount,
                        partner_comission = model.partner_comission,
                        payment_id = model.payment_id,
                        pcs = model.pcs,
                        premimum_amount = model.premimum_amount,
                        product_id = model.product_id,
                        raf_charges = model.raf_charges,
                        Reference_No = model.Reference_No,
                        servcie_id = model.servcie_id,
                        service_charges = model.service_charges,
                        service_name = model.service_name,
                        shipper_address1 = model.shipper_address1,
                        shipper_address2 = model.shipper_address2,
                        shipper_address3 = model.shipper_address3,
                        shipper_address_type = model.shipper_address_type,
                        shipper_cell = model.shipper_cell,
                        shipper_cnic = model.shipper_cnic,
                        shipper_company = model.shipper_company,
                        shipper_email_address = model.shipper_email_address,
                        shipper_name = model.shipper_name,
                        shipper_phone = model.shipper_phone,
                        shipper_province = long.TryParse(model.shipper_province, out province) ? province : 0,
                        shipper_sim_carrier = model.shipper_sim_carrier,
                        transmission_flag = model.transmission_flag,
                        user_id = model.user_id,
                        vas_charges = model.vas_charges,
                        weight = model.weight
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

        /// <summary>
        /// Returns the largest record_id in lss_transaction_vol_weight, or 0 when the table is
        /// empty. The table name resolves against the connection's default database.
        /// </summary>
        public async Task<long> getMaxEShipVolumeWeightRecordId()
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                query = @"SELECT if(max(record_id) is null,0,max(record_id))as recordid FROM oms_leopards.lss_transaction_vol_weight";
                var result = await conn.ExecuteScalarAsync(query);
                await conn.CloseAsync();
                return (long)result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Writes each volume-weight record with REPLACE, one statement per model and no
        /// transaction, into the unqualified lss_transaction_vol_weight table.
        /// </summary>
        public async Task<bool> SaveEshipVolumeWeight(List<Models.EshipVolumeWeight> weights)
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                foreach (var model in weights)
                {
                    query = @"replace INTO `lss_transaction_vol_weight` (record_id, CN_NUMBER, ship_Length, ship_Width, ship_Height, ship_Content, created_by,  date_created,  is_delete, lut, transmission_flag, ship_Vol_Weight, ship_Measure_Weight, pcs) 
                            values (@record_id, @CN_NUMBER, @ship_Length, @ship_Width, @ship_Height, @ship_Content, @created_by, @date_created,  @is_delete, @lut, @transmission_flag, @ship_Vol_Weight, @ship_Measure_Weight, @pcs)";
                    var result = await conn.ExecuteAsync(query, new
                    {
                        record_id = model.Record_Id,
                        CN_NUMBER = model.Cn_Number,
                        ship_Length = model.Ship_Length,
                        ship_Height = model.Ship_Height,
                        ship_Width = model.Ship_Width,
                        ship_Content = model.Ship_Content,
                        created_by = model.Created_By,
                        date_created = model.Date_Created,
                        is_delete = model.Is_Delete,
                        lut = model.Lut,
                        transmission_flag = model.Transmission_Flag,
                        ship_Vol_Weight = model.Ship_Vol_Weight,
                        ship_Measure_Weight = model.Ship_Measure_Weight,
                        pcs = model.Pcs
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
        /// <summary>
        /// Returns the latest last_updated_on, or, when the table is empty, the server's current
        /// date minus three days. Convert.ToDateTime is used instead of an unboxing cast, so the
        /// scalar does not have to be exactly a boxed DateTime.
        /// </summary>
        public async Task<DateTime> getMaxDatetimeFromShipperAdvice()
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                query = @"SELECT if(max(last_updated_on) is null,adddate(curdate(),interval -3 day),max(last_updated_on)) FROM elrolia.oms_shipper_advice";
                var result = await conn.ExecuteScalarAsync(query);
                await conn.CloseAsync();
                return Convert.ToDateTime(result);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public async Task<bool> SaveShipperAdvice(List<Models.ShipperAdviceModel> advices)
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                // The statement text ends at VALUES and never changes. Each batch appends its
                // placeholder groups to it when it is sent.
                query = @"replace INTO elrolia.oms_shipper_advice (id, cn_number, origin_id, courier_id, cour_date, cour_time, dest_id, product, status, reason, client_id, shipper_name, shipper_mobile, shipper_address, consignee_name, consignee_mobile, consignee_address, shipper_advice_status, shipper_remarks, order_id, created_date, created_time, modified_date, remarks, delete_type, attempt_counter, user_id, station_id, activity, last_updated_on) 
                            values ";
                // i counts every model, from 1. r{i}_ gives each row its own parameter names, such
                // as r5_0 to r5_29.
                int i = 1;
                string data = "";
                var parms = new DynamicParameters();
                foreach (var model in advices)
                {
                    // Six free-text fields are cleaned before binding. Null or empty becomes
                    // empty, and straight double quotes, backslashes, left curly double quotes,
                    // apostrophes and forward slashes are removed, so 12/B Main's becomes 12B
                    // Mains. The models are modified in place.
                    model.Shipper_Name = String.IsNullOrEmpty(model.Shipper_Name) ? "" : model.Shipper_Name.Replace("\"", string.Empty).Replace("\\", string.Empty).Replace("“", string.Empty).Replace("'", string.Empty).Replace("/", string.Empty);
                    model.Shipper_Address = String.IsNullOrEmpty(model.Shipper_Address) ? "" : model.Shipper_Address.Replace("\"", string.Empty).Replace("\\", string.Empty).Replace("“", string.Empty).Replace("'", string.Empty).Replace("/", string.Empty);
                    model.Consignee_Name = String.IsNullOrEmpty(model.Consignee_Name) ? "" : model.Consignee_Name.Replace("\"", string.Empty).Replace("\\", string.Empty).Replace("“", string.Empty).Replace("'", string.Empty).Replace("/", string.Empty);
                    model.Consignee_Address = String.IsNullOrEmpty(model.Consignee_Address) ? "" : model.Consignee_Address.Replace("\"", string.Empty).Replace("\\", string.Empty).Replace("“", string.Empty).Replace("'", string.Empty).Replace("/", string.Empty);
                    model.Reason = String.IsNullOrEmpty(model.Reason) ? "" : model.Reason.Replace("\"", string.Empty).Replace("\\", string.Empty).Replace("“", string.Empty).Replace("'", string.Empty).Replace("/", string.Empty);
                    model.Shipper_Remarks = String.IsNullOrEmpty(model.Shipper_Remarks) ? "" : model.Shipper_Remarks.Replace("\"", string.Empty).Replace("\\", string.Empty).Replace("“", string.Empty).Replace("'", string.Empty).Replace("/", string.Empty);

                    // The thirty values line up with the thirty columns. delete_type and
                    // attempt_counter are always the string 0. The three dates are sent as
                    // yyyy-MM-dd text, and activity and last_updated_on as yyyy-MM-dd HH:mm:ss
                    // text.
                    data += AddRow(parms, "r" + i + "_", model.Id, model.CN_Number, model.Origin_Id, model.Courier_Id, model.Cour_Date.ToString("yyyy-MM-dd"), model.Cour_Time, model.Dest_Id, model.Product, model.Status, model.Reason, model.Client_Id, model.Shipper_Name, model.Shipper_Mobile, model.Shipper_Address, model.Consignee_Name, model.Consignee_Mobile, model.Consignee_Address, model.Shipper_Advice_Status, model.Shipper_Remarks, model.Order_Id, model.Created_Date.ToString("yyyy-MM-dd"), model.Created_Time, model.Modified_Date.ToString("yyyy-MM-dd"), model.Remarks, "0", "0", model.User_Id.ToString(), model.Station_Id, model.Activity.ToString("yyyy-MM-dd HH:mm:ss"), model.Last_Updated_On.ToString("yyyy-MM-dd HH:mm:ss")) + ",";
                    // Every 250th model sends a batch of 250 rows, which is 7500 parameters. With
                    // 600 models, batches go at i = 250 and i = 500, and the last 100 rows are
                    // sent after the loop.
                    if (i % 250 == 0)
                    {
                        try
                        {
                            // Remove with one argument drops everything from that index onward,
                            // which here is just the trailing comma.
                            data = data.Remove(data.Length - 1);
                            var result = await conn.ExecuteAsync(query + data, parms);
                            data = "";
                            parms = new DynamicParameters();
                        }
                        catch (Exception ex)
                        {
                            // A failing full batch reaches the caller, as a failure in the final
                            // partial batch does, so those 250 rows are not taken as written.
                            data = "";
                            parms = new DynamicParameters();
                            throw;
                        }
                    }
                    i++;
                }
                // Runs only when a partial batch is waiting. An empty list sends nothing and still
                // returns true.
                if (data.Length > 0)
                {
                    // This last batch is not wrapped like the full ones, so a failure here goes
                    // straight to the outer catch. Batches sent earlier stay written because no
                    // transaction is used.
                    var finalresult = await conn.ExecuteAsync(query + data.Remove(data.Length - 1), parms);
                }
                await conn.CloseAsync();
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Returns the largest lut in special_instructions, or 0 when the table is empty.
        /// </summary>
        public async Task<double> getMaxLutInstructions()
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                query = @"select if(max(lut) is null,0,max(lut)) lut from oms_leopards.special_instructions";
                var result = await conn.ExecuteScalarAsync(query);
                await conn.CloseAsync();
                return (double)result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Writes each instruction with REPLACE, one statement per model and no transaction.
        /// </summary>
        public async Task<bool> SaveInstructions(List<InstructionModel> instructions)
        {
            string query = string.Empty;
            using var conn = new MySql.Data.MySqlClient.MySqlConnection(globalVariables.connString);
            try
            {
                await conn.OpenAsync();
                foreach (var model in instructions)
                {
                    query = @"replace INTO oms_leopards.special_instructions
                        (id, name, short_code, is_deleted, lut)
                        VALUES
                        (@id, @name, @short_code, @is_deleted, @lut)";
                    var result = await conn.ExecuteAsync(query, new
                    {
                        id= model.Id,
                        name = model.Name,
                        short_code = model.Short_Code,
                        lut = model.Lut,
                        is_deleted = model.Is_Deleted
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
        private static string AddRow(DynamicParameters parameters, string prefix, params object[] values)
        {
            var names = new List<string>();
            for (int k = 0; k < values.Length; k++)
            {
                string name = prefix + k;
                // A null value is still added, so the column receives NULL and the placeholder
                // count stays equal to the value count.
                parameters.Add(name, values[k]);
                names.Add("@" + name);
            }
            return "(" + String.Join(",", names) + ")";
        }
    }
}
