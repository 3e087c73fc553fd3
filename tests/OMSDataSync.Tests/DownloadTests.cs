using System;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace OMSDataSync.Tests
{
    /// <summary>
    /// Each download asks the server for the rows newer than the local watermark, as Main asks,
    /// and saves them.
    /// </summary>
    public class DownloadTests
    {
        /// <summary>
        /// Only reads local watermarks to pass to the jobs.
        /// </summary>
        private static readonly CommonRepository common = new CommonRepository();
        /// <summary>
        /// Taken once for the class and shared by every test as the value of date-typed fields, in
        /// a layout MySQL accepts.
        /// </summary>
        private static readonly string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        /// <summary>
        /// xUnit makes a new instance for each test, so Reset runs before every test. Env's
        /// assembly attribute turns parallel runs off, so tests never share the store at the same
        /// time.
        /// </summary>
        public DownloadTests()
        {
            Env.Reset();
        }

        [Fact]
        public async Task Application_files_are_copied_into_the_site_and_recorded()
        {
            // The HostingPath setting: the same folder under which DownLoadFile writes its temp
            // copies.
            string site = CommFunctions.getHostingPath();
            string sites = Path.Combine(Env.Root, "iis-sites.txt");
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            Directory.CreateDirectory(Path.Combine(site, "views"));
            File.WriteAllText(sites, "Navigator Started\n");
            Directory.CreateDirectory(Path.Combine(Env.Store, "files", "bin"));
            Directory.CreateDirectory(Path.Combine(Env.Store, "files", "views", "Home"));
            File.WriteAllText(Path.Combine(Env.Store, "files", "bin", "app.dll"), "new dll");
            File.WriteAllText(Path.Combine(Env.Store, "files", "views", "Home", "Index.cshtml"), "new view");
            // lut 5 is above the watermark of an empty fileinfo table, so both rows are returned.
            Env.Publish("FileDetailsModel",
                new { FileName = "app.dll", ParentFolder = "bin", FileSize = 7, CreateDate = now, lut = 5 },
                new { FileName = "Index.cshtml", ParentFolder = "views\\Home", FileSize = 8, CreateDate = now, lut = 5 });

            Assert.True(await Program.DownloadApplication());

            Assert.Equal("new dll", File.ReadAllText(Path.Combine(site, "bin", "app.dll")));
            Assert.Equal("new view", File.ReadAllText(Path.Combine(site, "views", "Home", "Index.cshtml")));
            // Once the files are copied into place, no temp folder may be left in the site.
            Assert.False(Directory.Exists(Path.Combine(site, "temp")));
            // One fileinfo row per file. "app.dll" sorts ahead of "Index.cshtml" because the order
            // ignores case.
            Assert.Equal(new[] { "app.dll", "Index.cshtml" }, Env.Rows<string>("select filename from oms_leopards.fileinfo order by filename"));
            // The uploads to FileSync must come to exactly two rows.
            Assert.Equal(2, Env.Uploaded("FileSync").Count);
            // The site must still read Started when the job is done.
            Assert.Equal("Navigator Started", File.ReadAllText(sites).Trim());
        }

        [Fact]
        public async Task Db_script_is_run_and_its_response_uploaded()
        {
            // The script writes one db_script row with station 592, so the test can see that it
            // ran.
            Env.Publish("DbScriptModel", new { Id = 1, Branch_Id = Env.Branch, Script_Text = "insert into oms_leopards.db_script values (592, 0)" });

            Assert.True(await Program.DownloadScrip(Env.Branch));

            Assert.Equal(new[] { 592 }, Env.Rows<int>("select station_id from oms_leopards.db_script"));
            // The result of running the script is sent back to the DbScript controller as "OK".
            Assert.Equal("OK", (string)Env.Uploaded("DbScript")[0]["Response_Text"]);
            // getScript then gives back the station id the script stored, as text.
            Assert.Equal("592", await new RunDBScript().getScript());
        }

        [Fact]
        public async Task Cod_ranges_get_the_billing_barcode_and_lanterio_ranges_stay_apart()
        {
            // The branch row supplies the barcode and billing branch that the COD range is built
            // from.
            Env.Sql("insert into oms_leopards.branch (branch_id, barcode, billing_branch_id) values (592, 'KA', 592)");
            Env.Publish("RangesModel",
                new { Start_Cn = "100", End_Cn = "200", Lut = 10, Is_Lanterio = false },
                new { Start_Cn = "LT100", End_Cn = "LT200", Lut = 10, Is_Lanterio = true });

            Assert.True(await Program.DownloadRanges(Env.Branch, await common.getMaxRangeslut(Env.Branch)));

            // A normal range is padded to nine digits and prefixed with the barcode, so "100"
            // becomes KA000000100, and station 592 becomes "00592". The Lanterio range keeps its
            // CNs as sent and goes to its own table.
            Assert.Equal(new[] { "KA000000100 KA000000200 00592" }, Env.Rows<string>("select concat_ws(' ', start_cn, end_cn, station_id) from elrolia.cod_ranges"));
            Assert.Equal(new[] { "LT100 LT200 00592" }, Env.Rows<string>("select concat_ws(' ', start_cn, end_cn, station_id) from elrolia.lanterio_ranges"));
        }

        [Fact]
        public async Task Cod_details_are_saved_for_arrived_cns_inside_the_ranges()
        {
            // The range covers KA000000100 to KA000000200. Of the two arrivals, only 150 lies
            // inside it.
            Env.Sql("insert into elrolia.cod_ranges values ('KA000000100', 'KA000000200', '00592', 10)");
            Env.Sql("insert into lcs.arival values ('KA000000150', '000000150', curdate(), 'RC'), ('KA000000999', '000000999', curdate(), 'RC')");
            Env.Publish("CODModel",
                new { Cn_Number = "KA000000150", Consignment_Address = "Road 1", Collect_amount = 500, Book_date = now },
                new { Cn_Number = "KA000000999", Consignment_Address = "Road 9", Collect_amount = 900, Book_date = now });

            Assert.True(await Program.DownloadCOD());

            // Only the arrived CN that falls inside a range is saved, and its amount is stored
            // with two decimals.
            Assert.Equal(new[] { "KA000000150 Road 1 500.00" }, Env.Rows<string>("select concat_ws(' ', cn_number, consignment_address, collect_amount) from lcs.cod_download"));
        }

        [Fact]
        public async Task Pin_codes()
        {
            Env.Publish("NavPinModel", new { Pin_Date = "2026-12-01", Branch_Id = Env.Branch, Encrypted_Code = "x1", Lut = 3 });

            Assert.True(await Program.DownloadPinCodes(Env.Branch, await common.getMaxPincodelut(Env.Branch)));

            Assert.Equal(new[] { "x1" }, Env.Rows<string>("select encrypted_code from oms_leopards.oms_nav_pincode"));
        }

        [Fact]
        public async Task Special_instructions()
        {
            Env.Publish("InstructionModel", new { Id = 1, Short_Code = "FR", Name = "Fragile", Lut = 3 });

            Assert.True(await Program.DownloadSpcialInstructions(await common.getMaxLutInstructions()));

            Assert.Equal(new[] { "Fragile" }, Env.Rows<string>("select name from oms_leopards.special_instructions"));
        }

        [Fact]
        public async Task Branches()
        {
            Env.Publish("BranchModel", new { Branch_Id = 592, Branch_Name = "Karachi", Barcode = "KA", Billing_Branch_Id = 592, Lut = 4 });

            Assert.True(await Program.DownloadBranch(await common.getMaxBranchLut()));

            Assert.Equal(new[] { "Karachi KA 592" }, Env.Rows<string>("select concat_ws(' ', branch_name, barcode, billing_branch_id) from oms_leopards.branch"));
        }

        [Fact]
        public async Task Cities()
        {
            Env.Publish("CityModel", new { City_Id = 1, City_Name = "Lahore", Lut = 4 });

            Assert.True(await Program.DownloadCities(await common.getMaxCityLut()));

            Assert.Equal(new[] { "Lahore" }, Env.Rows<string>("select city_name from oms_leopards.city"));
        }

        [Fact]
        public async Task Booklets_are_issued_and_deleted_ones_leave_book_dispatch()
        {
            // BK2 is already dispatched locally and is sent as deleted, so the job must remove it
            // from book_dispatch.
            Env.Sql("insert into elrolia.book_dispatch (cn_number, status_code, cour_id) values ('BK2', 'CB', 'C01')");
            Env.Publish("BookCourierModel",
                new { Cn_Number = "BK1", Cour_Code = "C01", Cour_Name = "Ali", Origin_Id = 42, Branch_Id = 592, Issue_Date = "2026-12-01", Lut = 20000000, Is_Deleted = false },
                new { Cn_Number = "BK2", Cour_Code = "C01", Branch_Id = 592, Lut = 20000000, Is_Deleted = true });

            // Both booklets carry a Lut above the empty watermark, so both are returned.
            Assert.True(await Program.DownloadBooksCourier(Env.Branch, await common.getMaxBooksLut(Env.Branch)));

            // Only BK1 is kept, as issued with status CB.
            Assert.Equal(new[] { "BK1 C01 CB" }, Env.Rows<string>("select concat_ws(' ', cn_number, cour_code, status) from oms_leopards.book_courier"));
            // BK1 enters book_dispatch with origin 42 padded to "00042"; BK2 is gone.
            Assert.Equal(new[] { "BK1 00042 Ali" }, Env.Rows<string>("select concat_ws(' ', cn_number, origon_city_id, cour_name) from elrolia.book_dispatch"));
        }

        [Fact]
        public async Task Users()
        {
            Env.Publish("UserModel", new { User_Id = 1, User_Name = "admin", Default_City_Id = 592, Lut = 4 });

            Assert.True(await Program.DownloadUsers(Env.Branch, await common.getMaxUserLut(Env.Branch)));

            Assert.Equal(new[] { "admin" }, Env.Rows<string>("select user_name from oms_leopards.oms_users"));
        }

        [Fact]
        public async Task Couriers()
        {
            Env.Publish("CourierModel", new { Courier_Id = 3, Cour_Code = "C01", Cour_Name = "Ali", Branch_Id = 592, Lut = 4 });

            Assert.True(await Program.DownloadCourier(Env.Branch, await common.getMaxCourierLut(Env.Branch)));

            Assert.Equal(new[] { "C01 Ali" }, Env.Rows<string>("select concat_ws(' ', cour_code, cour_name) from oms_leopards.courier"));
        }

        [Fact]
        public async Task Vans()
        {
            Env.Publish("VanModel", new { Van_No = 7, Van_Name = "Van Seven", Branch_Id = 592, Created_Date = now, Lut = 4 });

            Assert.True(await Program.DownloadVan(Env.Branch, await common.getMaxVanLut(Env.Branch)));

            Assert.Equal(new[] { "Van Seven" }, Env.Rows<string>("select van_name from oms_leopards.van"));
        }

        [Fact]
        public async Task Gate_passes_online()
        {
            Env.Publish("GatepassModel", new { Van_No = 2, Trans_Id = 200, Branch_Id = 592, Seal_No = "S2", Open_Date = now, Close_Date = now, Created_Date = now, Lut = 4 });

            Assert.True(await Program.DownloadGatePass(Env.Branch, await new GatepassRepository().getMaxLut(Env.Branch)));

            Assert.Equal(new[] { "S2" }, Env.Rows<string>("select seal_no from oms_leopards_online.dispatch_gatepass"));
        }

        [Fact]
        public async Task Bag_dispatch_online_where_item_zero_updates_the_bag()
        {
            // Both rows are for bag MB9. The second has Item_No "0" and a later Lut, carrying the
            // new seal and time.
            Env.Publish("BagDispatchModel",
                new { Mbag = "MB9", Item_No = "CN9", Branch_Id = 592, Dispatch_Date = "2026-12-01", Dispatch_Time = "09:00", Bag_Seal = "OLD", Lut = 4 },
                new { Mbag = "MB9", Item_No = "0", Branch_Id = 592, Dispatch_Date = "2026-12-01", Dispatch_Time = "11:00", Bag_Seal = "NEW", Lut = 5 });

            Assert.True(await Program.DownloadBagDispatch(Env.Branch, await new BagDispatchRepository().getMaxLut(Env.Branch)));

            // The item-zero row is not stored as its own row. It updates the bag's row for CN9
            // with the NEW seal and the 11:00 time.
            Assert.Equal(new[] { "CN9 NEW 11:00" }, Env.Rows<string>("select concat_ws(' ', item_no, bag_seal, dispatch_time) from oms_leopards_online.dispatch_bag"));
        }

        [Fact]
        public async Task Dispatch_online()
        {
            Env.Publish("DispatchModel", new { Item_No = "CN9", Branch_Id = 592, Dispatch_Date = "2026-12-01", Dispatch_Time = "09:00", Status = "DP", Lut = 4 });

            Assert.True(await Program.DownloadDispatch(Env.Branch, await new DispatchRepository().getMaxLut(Env.Branch)));

            Assert.Equal(new[] { "CN9 DP" }, Env.Rows<string>("select concat_ws(' ', item_no, status) from oms_leopards_online.dispatch_details"));
        }

        [Fact]
        public async Task Van_loading_online()
        {
            Env.Publish("VanLoadingModel", new { Item = "MB9", Van_No = 2, Branch_Id = 592, Trans_Id = 200, Dispatch_Date = "2026-12-01", Created_Date = now, Lut = 4 });

            // This job takes no watermark from the test; it works it out itself.
            Assert.True(await Program.DownloadVanLoadingDispatch(Env.Branch));

            Assert.Equal(new[] { "MB9 2" }, Env.Rows<string>("select concat_ws(' ', item, van_no) from oms_leopards_online.dispatch_van_loading"));
        }

        [Fact]
        public async Task Eship_bookings_then_their_volume_weights()
        {
            Env.Publish("EShipBookingModel", new { booking_id = 11, CN_NUMBER = "ES1", client_id = 42, shipper_province = "7", Lut = 4 });
            Env.Publish("EshipVolumeWeight", new { Record_Id = 12, Cn_Number = "ES1", Ship_Length = 10, Lut = 4 });

            // Bookings are fetched first and volume weights second.
            Assert.True(await Program.DownloadEShipBooking(Env.Branch));
            Assert.True(await Program.DownloadEShipVolumeWeight(Env.Branch));

            // client_id 42 is stored padded as "00042".
            Assert.Equal(new[] { "ES1 00042 7" }, Env.Rows<string>("select concat_ws(' ', cn_number, client_id, shipper_province) from oms_leopards.eship_transaction_booking"));
            Assert.Equal(new[] { "ES1 10" }, Env.Rows<string>("select concat_ws(' ', cn_number, ship_length) from oms_leopards.lss_transaction_vol_weight"));
        }

        [Fact]
        public async Task Routes_with_their_stops()
        {
            // The nested Route_Detail array becomes route_details rows keyed by the head's
            // Route_Id 5.
            Env.Publish("RouteModel", new
            {
                Route_Id = 5, Route_Code = "R5", Lut = 4,
                Route_Detail = new[] { new { Route_Ord = 1, Stop_Over_Loc_Id = 592, Stop_Over_Type = "S" }, new { Route_Ord = 2, Stop_Over_Loc_Id = 600, Stop_Over_Type = "E" } }
            });

            Assert.True(await Program.DownloadRoute(await common.getRouteMaxLut()));

            Assert.Equal(new[] { "R5" }, Env.Rows<string>("select route_code from oms_leopards.route_head"));
            Assert.Equal(new[] { "5 1 592 S", "5 2 600 E" }, Env.Rows<string>("select concat_ws(' ', route_id, route_ord, stop_over_loc_id, stop_over_type) from oms_leopards.route_details order by route_ord"));
        }

        [Fact]
        public async Task Shipper_advice_with_quotes_backslashes_and_slashes_stripped()
        {
            // The name holds a single quote, double quotes, a slash and a backslash.
            Env.Publish("ShipperAdviceModel", new { Id = 1, CN_Number = "SA1", Shipper_Name = "O'Neil \"Co\" A/B\\C", Cour_Date = now, Created_Date = now, Modified_Date = now, Activity = now, Last_Updated_On = now });

            Assert.True(await Program.DownloadShipperAdvice(await common.getMaxDatetimeFromShipperAdvice()));

            // All four kinds of character are removed, so the name becomes "ONeil Co ABC".
            Assert.Equal(new[] { "SA1 ONeil Co ABC" }, Env.Rows<string>("select concat_ws(' ', cn_number, shipper_name) from elrolia.oms_shipper_advice"));
        }

        [Fact]
        public async Task Cod_drop_box_from_the_cod_service()
        {
            Env.Publish("CODDropBoxModel", new { Id = 21, Booked_Packet_Cn = "DB1", Origin_City_Id = "592", Created_Date = now, Booked_Packet_Date = now, Transmission_Date = now });

            Assert.True(await Program.DownloadCODDropBox(Env.Branch, await common.getMaxDropBoxId(Env.Branch)));

            Assert.Equal(new[] { "DB1" }, Env.Rows<string>("select booked_packet_cn from elrolia.rms_cod_booking_dropship"));
        }
    }
}
