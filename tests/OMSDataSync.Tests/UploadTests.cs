/*
 * Calls each upload method of Program directly against seeded database rows, then checks both what
 * reached the server, recorded per controller, and how the local sync flags changed. Most tables
 * have a main table and a _log table with the same columns, so one helper seeds both and runs the
 * upload once for each. The gatepass, gatepass in-out and weight tables are tested on their own
 * with a single row.
 */
using System;
using System.Threading.Tasks;
using Xunit;

namespace OMSDataSync.Tests
{
    /// <summary>
    /// Each upload sends its unsynced rows, and the rows that the server acknowledged
    /// are marked: main-table rows sync=1, log rows sync=0.
    /// </summary>
    public class UploadTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so Env.Reset here runs before each test and
        /// rows from one test do not carry into the next.
        /// </summary>
        public UploadTests()
        {
            Env.Reset();
        }

        /// <summary>
        /// Seeds one row in the table (sync=0) and in its log (sync=1), runs the upload for both as
        /// Main does, and checks that both reached the server and were marked.
        /// </summary>
        private static async Task MainAndLog(string table, string columns, string values, Func<bool, Task<bool>> upload, string controller)
        {
            // A main-table row counts as unsynced at sync=0 and a log row at sync=1, so each
            // seeded row is pending for its own upload.
            Env.Sql("insert into oms_leopards." + table + " (" + columns + ", sync) values (" + values + ", 0)");
            Env.Sql("insert into oms_leopards." + table + "_log (" + columns + ", sync) values (" + values + ", 1)");

            // Both calls must report success; running only one would leave one row unsent, and the
            // count below would be 1.
            Assert.True(await upload(false));
            Assert.True(await upload(true));

            // Two rows go to the one controller: one from the main table and one from the log.
            Assert.Equal(2, Env.Uploaded(controller).Count);
            Assert.Equal(new[] { 1 }, Env.Rows<int>("select sync from oms_leopards." + table));
            // The log flag drops from 1 to 0 once the row is acknowledged, the reverse of the main
            // table's change from 0 to 1.
            Assert.Equal(new[] { 0 }, Env.Rows<int>("select sync from oms_leopards." + table + "_log"));
        }

        [Fact]
        public Task Dispatch() => MainAndLog("dispatch_details", "item_no, branch_id, dispatch_date, dispatch_time, activity",
            "'CN1', 592, curdate(), '10:00', now()", Program.UploadDispatch, "Dispatch");

        [Fact]
        public Task Bag_dispatch() => MainAndLog("dispatch_bag", "mbag, item_no, branch_id, activity, screen_id",
            "'MB1', 'CN1', 592, now(), 1", Program.UploadBagDispatch, "BagDispatch");

        [Fact]
        public Task Van_loading() => MainAndLog("dispatch_van_loading", "van_no, item, trans_id, branch_id, dispatch_date, created_date",
            "1, 'MB1', 100, 592, curdate(), now()", Program.UploadVanLoading, "VanLoading");

        [Fact]
        public Task Van_arrival() => MainAndLog("van_arrival", "item_no, van_no, trans_id, branch_id, activity",
            "'MB1', 1, 100, 592, now()", Program.UploadVanArrival, "VanArrival");

        [Fact]
        public Task Bag_arrival() => MainAndLog("arrival_bag", "item_no, mbag, bag_no, van_no, trans_id, branch_id, arrival_date, activity",
            "'CN1', 'MB1', 'MB1', 1, 100, 592, curdate(), now()", Program.UploadArrivalBag, "ArrivalBag");

        [Fact]
        public Task Arrival_details() => MainAndLog("arrival_details", "item_no, van_no, trans_id, branch_id, arrival_date, activity",
            "'CN1', 1, 100, 592, curdate(), now()", Program.UploadArrivalDetail, "ArrivalDetail");

        [Fact]
        public Task Courier_receive() => MainAndLog("courier_receive", "cn_number, origin_id, receive_date, activity",
            "'CN1', 592, curdate(), now()", Program.UploadCourierReceive, "CourierReceive");

        [Fact]
        public async Task Gatepass()
        {
            Env.Sql("insert into oms_leopards.dispatch_gatepass (van_no, trans_id, branch_id, seal_no, sync) values (1, 100, 592, 'S1', 0)");

            Assert.True(await Program.UploadGatepass());

            // The server receives the column under the name Seal_No, so the row's seal_no value
            // 'S1' must arrive unchanged.
            Assert.Equal("S1", (string)Env.Uploaded("Gatepass")[0]["Seal_No"]);
            Assert.Equal(new[] { 1 }, Env.Rows<int>("select sync from oms_leopards.dispatch_gatepass"));
        }

        [Fact]
        public async Task Gatepass_in_out()
        {
            Env.Sql("insert into oms_leopards.gatepass_in_out (trans_id, van_no, branch_id, time_in, sync) values (100, 1, 592, '2026-12-01 08:30:00', 0)");

            Assert.True(await Program.UploadGatepassInOut());

            // The datetime must reach the server as the text '2026-12-01 08:30:00', so this also
            // checks the date format the upload produces.
            Assert.Equal("2026-12-01 08:30:00", (string)Env.Uploaded("GatepassInOut")[0]["Time_In"]);
            Assert.Equal(new[] { 1 }, Env.Rows<int>("select sync from oms_leopards.gatepass_in_out"));
        }

        [Fact]
        public async Task Weight_and_dimensions()
        {
            // The row is seeded with is_deleted=0 alongside sync=0; exactly one record is then
            // expected at VolumeWeight.
            Env.Sql("insert into oms_leopards.weight_dimension (cn_number, branch_id, activity_date, activity_time, is_deleted, sync) values ('CN1', 592, curdate(), '10:00', 0, 0)");

            Assert.True(await Program.UploadDMWeight());

            Assert.Single(Env.Uploaded("VolumeWeight"));
            Assert.Equal(new[] { 1 }, Env.Rows<int>("select sync from oms_leopards.weight_dimension"));
        }
    }
}
