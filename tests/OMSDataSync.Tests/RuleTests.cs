using OMSDataSync.Models;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace OMSDataSync.Tests
{
    /// <summary>
    /// The rules and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        private static readonly CommonRepository common = new CommonRepository();

        public RuleTests()
        {
            Env.Reset();
        }

        [Fact]
        public async Task Only_rows_above_the_local_watermark_are_saved()
        {
            // Watermarks of three kinds are checked in one test. The local city Lut of 10 lets 15
            // through and drops 5, the local drop-box Id of 20 lets 30 through and drops 10, and
            // shipper advice is compared by Last_Updated_On.
            Env.Sql("insert into oms_leopards.city (city_id, city_name, lut) values (1, 'Local', 10)");
            Env.Publish("CityModel", new { City_Id = 2, City_Name = "Older", Lut = 5 }, new { City_Id = 3, City_Name = "Newer", Lut = 15 });
            Env.Sql("insert into elrolia.rms_cod_booking_dropship (id, booked_packet_cn, origin_city_id) values (20, 'LOCAL', '592')");
            Env.Publish("CODDropBoxModel", new { Id = 10, Booked_Packet_Cn = "OLDER" }, new { Id = 30, Booked_Packet_Cn = "NEWER" });
            Env.Sql("insert into elrolia.oms_shipper_advice (id, cn_number, last_updated_on) values (1, 'LOCAL', '2026-12-10 10:00:00')");
            Env.Publish("ShipperAdviceModel", new { Id = 2, CN_Number = "OLDER", Last_Updated_On = "2026-12-09 10:00:00" }, new { Id = 3, CN_Number = "NEWER", Last_Updated_On = "2026-12-11 10:00:00" });

            await Program.DownloadCities(await common.getMaxCityLut());
            await Program.DownloadCODDropBox(Env.Branch, await common.getMaxDropBoxId(Env.Branch));
            await Program.DownloadShipperAdvice(await common.getMaxDatetimeFromShipperAdvice());

            Assert.Equal(new[] { "Local", "Newer" }, Env.Rows<string>("select city_name from oms_leopards.city order by city_id"));
            Assert.Equal(new[] { "LOCAL", "NEWER" }, Env.Rows<string>("select booked_packet_cn from elrolia.rms_cod_booking_dropship order by id"));
            Assert.Equal(new[] { "LOCAL", "NEWER" }, Env.Rows<string>("select cn_number from elrolia.oms_shipper_advice order by id"));
        }

        [Fact]
        public async Task A_range_already_stored_is_not_written_twice()
        {
            Env.Sql("insert into oms_leopards.branch (branch_id, barcode, billing_branch_id) values (592, 'KA', 592)");
            Env.Publish("RangesModel", new { Start_Cn = "100", End_Cn = "200", Lut = 10 }, new { Start_Cn = "LT1", End_Cn = "LT2", Lut = 10, Is_Lanterio = true });
            await Program.DownloadRanges(Env.Branch, await common.getMaxRangeslut(Env.Branch));
            // The same two ranges come back with Lut 20, above the stored watermark of 10, so the
            // server returns them again.
            Env.Publish("RangesModel", new { Start_Cn = "100", End_Cn = "200", Lut = 20 }, new { Start_Cn = "LT1", End_Cn = "LT2", Lut = 20, Is_Lanterio = true });

            await Program.DownloadRanges(Env.Branch, await common.getMaxRangeslut(Env.Branch));

            // Still one row each with Lut 10, so a range already stored is neither written again
            // nor updated.
            Assert.Equal(new[] { 10.0 }, Env.Rows<double>("select lut from elrolia.cod_ranges"));
            Assert.Equal(new[] { 10.0 }, Env.Rows<double>("select lut from elrolia.lanterio_ranges"));
        }

        [Fact]
        public async Task Booklets_past_a_batch_of_one_hundred_are_all_saved()
        {
            // 250 booklets go past one batch of 100, so the rows in later batches must be saved
            // too.
            Env.Publish("BookCourierModel", Enumerable.Range(1, 250).Select(i => (object)new { Cn_Number = "BK" + i, Cour_Code = "C01", Issue_Date = "2026-12-01", Lut = 20000000 }).ToArray());

            await Program.DownloadBooksCourier(Env.Branch, await common.getMaxBooksLut(Env.Branch));

            Assert.Equal(new[] { 250 }, Env.Rows<int>("select count(*) from oms_leopards.book_courier"));
            Assert.Equal(new[] { 250 }, Env.Rows<int>("select count(*) from elrolia.book_dispatch"));
        }

        [Fact]
        public async Task A_failed_booklet_download_leaves_no_booklet_locked()
        {
            // Only the 101st booklet carries a 300-character Remarks, which the test expects to
            // make the save fail.
            Env.Publish("BookCourierModel", Enumerable.Range(1, 101).Select(i => (object)new { Cn_Number = "BK" + i, Cour_Code = "C01", Remarks = new string('x', i == 101 ? 300 : 1), Lut = 20000000 }).ToArray());

            // The job must report false.
            Assert.False(await Program.DownloadBooksCourier(Env.Branch, await common.getMaxBooksLut(Env.Branch)));

            // With a lock wait of one second, this replace throws if a failed transaction still
            // held BK1, and the test would fail.
            Env.Sql("set innodb_lock_wait_timeout = 1; replace into oms_leopards.book_courier (cn_number) values ('BK1')");
            // Nothing from the failed download may be left in book_dispatch.
            Assert.Equal(new[] { 0 }, Env.Rows<int>("select count(*) from elrolia.book_dispatch"));
        }

        [Fact]
        public async Task A_db_script_that_deletes_drops_or_truncates_is_not_run()
        {
            Env.Publish("DbScriptModel", new { Id = 1, Branch_Id = Env.Branch, Script_Text = "DELETE FROM oms_leopards.control" });

            await Program.DownloadScrip(Env.Branch);

            // The DELETE is not run, so control still holds the branch.
            Assert.Equal(new[] { Env.Branch }, Env.Rows<int>("select station_id from oms_leopards.control"));
            // The response uploaded for the refused script is still "OK".
            Assert.Equal("OK", (string)Env.Uploaded("DbScript")[0]["Response_Text"]);
        }

        [Fact]
        public async Task Cod_rows_with_no_cn_are_skipped_and_a_missing_consignee_address_is_stored_as_missing()
        {
            // SaveLocal is called directly, so no server is involved.
            await new CODRepository().SaveLocal(new List<CODModel>
            {
                new CODModel { Cn_Number = null, Consignment_Address = "Nowhere" },
                new CODModel { Cn_Number = "KA1", Consignment_Address = null },
                new CODModel { Cn_Number = "KA2", Consignment_Address = "12/A \"Main\" Road" }
            });

            // The row with a null CN is skipped. The null address stays NULL, which ifnull shows
            // as "-". The slash and double quotes are stripped, giving "12A Main Road".
            Assert.Equal(new[] { "KA1 -", "KA2 12A Main Road" }, Env.Rows<string>("select concat_ws(' ', cn_number, ifnull(consignment_address, '-')) from lcs.cod_download order by cn_number"));
        }

        [Fact]
        public async Task A_refused_upload_and_a_failed_download_post_an_error_log_with_their_screen()
        {
            // An unsynced dispatch row (sync 0) gives UploadDispatch something to send.
            Env.Sql("insert into oms_leopards.dispatch_details (item_no, branch_id, dispatch_date, dispatch_time, activity, sync) values ('CN1', 592, curdate(), '10:00', now(), 0)");
            Directory.CreateDirectory(Path.Combine(Env.Store, "uploads", "Dispatch.json"));
            // A 300-character city name is expected to make the city save fail.
            Env.Publish("CityModel", new { City_Id = 1, City_Name = new string('x', 300), Lut = 5 });
            // Only row 7 of the 250 has an over-long name, so the failure falls in the first
            // batch.
            Env.Publish("ShipperAdviceModel", Enumerable.Range(1, 250).Select(i => (object)new { Id = i, Shipper_Name = new string('x', i == 7 ? 300 : 1), Last_Updated_On = System.DateTime.Now }).ToArray());

            // The job still returns true when the server refuses the upload.
            Assert.True(await Program.UploadDispatch(false));
            Assert.False(await Program.DownloadCities(await common.getMaxCityLut()));
            Assert.False(await Program.DownloadShipperAdvice(await common.getMaxDatetimeFromShipperAdvice()));

            // Each failure posts one error log in the order the jobs ran, with its screen name.
            Assert.Equal(new[] { "Dispatch", "Cities", "Shipper Advice" }, Env.ErrorScreens());
            // The refused row stays unsynced, so a later run can send it again.
            Assert.Equal(new[] { 0 }, Env.Rows<int>("select sync from oms_leopards.dispatch_details"));
        }
    }
}
