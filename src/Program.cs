using Microsoft.Web.Administration;
using Newtonsoft.Json;
using OMSDataSync.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Resources;
using System.Security.AccessControl;
using System.Threading;
using System.Threading.Tasks;
using static System.Net.Mime.MediaTypeNames;


namespace OMSDataSync
{
    /// <summary>
    /// Holds the whole sync pass as static members, so the process runs exactly one pass per start
    /// and keeps no instance state.
    /// </summary>
    class Program
    {
        /// <summary>
        /// One HttpClient instance is created for the whole process as a static readonly field, so
        /// it lives until the process exits.
        /// </summary>
        private static readonly System.Net.Http.HttpClient client = new System.Net.Http.HttpClient();
        /// <summary>
        /// These four repository instances are used only by Main, to read the per-branch or global
        /// starting values passed into the download steps; the Upload and Download methods create
        /// their own repository objects instead.
        /// </summary>
        static GatepassRepository repo = new GatepassRepository();
        static BagDispatchRepository bagrepo = new BagDispatchRepository();
        static DispatchRepository disprepo = new DispatchRepository();
        static CommonRepository cmRepo = new CommonRepository();
        /// <summary>
        /// Assigned once near the start of Main from the local database and then read by almost
        /// every method: the loops in Main run one download per entry, and the error handlers use
        /// the entry at index 0 as the Branch_Name of each logged error.
        /// </summary>
        private static List<int> branches;

        /// <summary>
        /// Reports whether a TCP connection to the given host and port can be opened: true only
        /// when ConnectAsync completes and the client reports Connected, false when the connect
        /// fails or throws for any reason, because the bare catch turns every exception into false.
        /// </summary>
        static async Task<bool> IsIPAndPortOpen(string IPAddress, int port)
        {
            try
            {
                using (var client = new System.Net.Sockets.TcpClient())
                {

                    // ConnectAsync accepts a host name or an address string; the using block
                    // disposes the client, closing the connection, on every return path.
                    await client.ConnectAsync(IPAddress, port);
                    if (client.Connected)
                    {

                        return true;
                    }
                    else return false;
                }

            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Entry point for a single run. The order matters: the version check runs before anything
        /// touches the database, the branch list must be loaded before any per-branch loop or error
        /// log reads it, the application files are refreshed before the data steps, and uploads of
        /// local work run before the later master-data and transaction downloads. Most steps
        /// swallow their own errors, so one failing step does not stop the ones after it, but an
        /// exception from any unguarded call here ends the pass through the outer catch.
        /// </summary>
        static async Task Main(string[] args)
        {
            try
            {
                // CodeBase is a file URI, so it is converted through Uri.LocalPath into a normal
                // file system path before FileVersionInfo can read the version resource of the
                // running executable.
                string path = System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase;
                string file = new Uri(path).LocalPath;
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(file);
                // new Version parses the file version string; a missing or malformed version
                // string throws here and ends the run through the outer catch before any sync
                // step.
                Version CurrentFileVersion = new Version(versionInfo.FileVersion);
                Version LastestVersion = CommFunctions.GetUpdateVersion();
                if (LastestVersion > CurrentFileVersion)
                {
                    // The updater is expected next to the running executable; Environment.Exit(0)
                    // ends this process straight away so that none of the sync steps below run
                    // while the updater works.
                    Process.Start(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\OMSUpdater.exe");
                    Environment.Exit(0);
                }
                Console.WriteLine("Data Sync Started!");

                // The branch list comes from the local database; if loading it fails only the
                // message is printed, and the steps below read branches as it stands.
                try
                {
                    branches = await repo.getBranches();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                // FindIndex returns the position of the first element equal to 592, so this test
                // is true only when that value is the very first entry of the list.
                if(branches.FindIndex(i => i == 592) == 0)
                {
                    // CommFunctions.Url is assigned here, before any of the transfer steps below
                    // are called.
                    CommFunctions.Url = "http://sync-server.example:8088/";
                }else
                    CommFunctions.Url = "http://sync-server.example:8088/";
                Console.WriteLine("Starting Update Application!");
                #region Application Files Update

                // The application refresh may stop and restart the hosted site, so it runs before
                // the data steps; its own failures are also caught here so the sync continues.
                try
                {
                    var Applicaion = await DownloadApplication();
                    Console.WriteLine("Application Updated!");
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                #endregion


                #region Update Scripts
                // The script is requested only for the first branch; FirstOrDefault yields 0 when
                // the list is empty.
                var Script = await DownloadScrip(branches.FirstOrDefault());

                #endregion


                #region Download COD Ranges
                Console.WriteLine("Starting Download COD Ranges!");
                // Per-branch pattern used throughout Main: the starting value is read from the
                // local database for each branch and passed into the matching download step, one
                // branch at a time.
                foreach (var branch in branches)
                {
                    // These getMax calls sit outside the step methods' own try blocks, so an
                    // exception from one of them skips every remaining step and lands in Main's
                    // outer catch.
                    double lut = await cmRepo.getMaxRangeslut(branch);
                    var Ranges = await DownloadRanges(branch, lut);
                }
                Console.WriteLine("COD Ranges Updated!");
                #endregion

                #region Download COD
                Console.WriteLine("Starting Download COD Data!");
                // The COD download takes no branch and no starting value; it builds its request
                // from local arrival data itself.
                var COD = await DownloadCOD();

                Console.WriteLine("COD Data Updated!");
                #endregion

                #region Download Navigator Pincode

                Console.WriteLine("Starting download Navigator Pincode!");
                foreach (var branch in branches)
                {
                    double lut = await cmRepo.getMaxPincodelut(branch);
                    var codes = await DownloadPinCodes(branch, lut);
                }
                Console.WriteLine("Pincode Updated!");

                #endregion

                #region Download Special Instructions

                Console.WriteLine("Starting download Special Instructions!");
                // Special instructions use one global starting value rather than one per branch.
                double lut_spec = await cmRepo.getMaxLutInstructions();
                var SPL = await DownloadSpcialInstructions(lut_spec);
                Console.WriteLine("Special Instructions Updated!");
                #endregion


                #region Upload Dispatch Data
                Console.WriteLine("UpLoad Dispatch Data!");
                // Each upload runs twice: first with false and then with true, so the current
                // records go up before the log records handled by the same repository method.
                var dispatch = await UploadDispatch(false);
                Console.WriteLine("UpLoad Dispatch Log Data!");
                // The flag returned by the first call is simply overwritten; the second call runs
                // whatever the first returned.
                dispatch = await UploadDispatch(true);
                #endregion

                #region Upload Dispatch Bag Data
                Console.WriteLine("UpLoad Bag Dispatch Data!");
                var dispatchbag = await UploadBagDispatch(false);
                Console.WriteLine("UpLoad Bag Dispatch Log Data!");
                dispatchbag = await UploadBagDispatch(true);
                #endregion

                #region Upload Dispatch VanLoading Data
                // The gatepass upload and the first van-loading upload get an extra try around
                // them with a two-second pause, so an exception escaping their own handlers, for
                // example from posting the error log, is printed here and the run goes on.
                try
                {
                    Console.WriteLine("UpLoad Gatepass Dispatch Data!");
                    var GatepasssResult = await UploadGatepass();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    await Task.Delay(2000);
                }
                try
                {

                    Console.WriteLine("UpLoad VanLoading Data!");
                    var vanloading = await UploadVanLoading(false);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    await Task.Delay(2000);
                }
                Console.WriteLine("UpLoad VanLoading Log Data!");
                // The log pass of the van-loading upload has no extra guard, so an exception
                // escaping it goes to the outer catch and ends the run.
                var vanloadingLog = await UploadVanLoading(true);
                #endregion

                #region Upload Gatepass InOut Data...
                Console.WriteLine("UpLoad GatepassInOut Data!");
                // Gatepass in/out rows are uploaded once; the method has no log variant.
                var gateouts = await UploadGatepassInOut();
                #endregion


                #region Upload Van Arrival
                Console.WriteLine("Update VanArrival Data!");
                var varrival = await UploadVanArrival(false);
                Console.WriteLine("Update VanArrival Log Data!");
                varrival = await UploadVanArrival(true);
                #endregion
                #region Upload Arrival Bag
                Console.WriteLine("Update BagArrival Data!");
                var arrivalbag = await UploadArrivalBag(false);
                Console.WriteLine("Update BagArrival Log Data!");
                arrivalbag = await UploadArrivalBag(true);
                #endregion

                #region Upload Arrival

                Console.WriteLine("Update Arrival Data!");
                var UPDATA = await UploadArrivalDetail(false);

                Console.WriteLine("Update Arrival Log Data!");
                UPDATA = await UploadArrivalDetail(true);


                #endregion

                #region Upload Courier Receive
                Console.WriteLine("Update CourierReceive Data!");
                var UPCR = await UploadCourierReceive(false);

                Console.WriteLine("Update CourierReceive Log Data!");
                UPCR = await UploadCourierReceive(true);
                #endregion

                #region Upload DM Weight
                Console.WriteLine("Update DMWeight Data!");
                var DMW = await UploadDMWeight();

                #endregion



                #region Download Branch Data
                Console.WriteLine("Download Branch Data!");
                // Branch and city data are fetched once for all branches with a single global
                // starting value, using branch id 0 in the request.
                double lut_ = await cmRepo.getMaxBranchLut();
                var Branch = await DownloadBranch(lut_);
                #endregion

                #region Download City Data
                Console.WriteLine("Download City Data!");
                lut_ = await cmRepo.getMaxCityLut();
                var Cities = await DownloadCities(lut_);
                #endregion
                
                #region Download Books Data

                // The message is printed once for every branch because it sits inside the loop.
                foreach (var branch in branches)
                {
                    Console.WriteLine("Download Books Data!");
                    double lut = await cmRepo.getMaxBooksLut(branch);
                    var books = await DownloadBooksCourier(branch, lut);
                }

                #endregion

                #region Download Users Data
                foreach (var branch in branches)
                {
                    Console.WriteLine("Download Users Data!");
                    double lut = await cmRepo.getMaxUserLut(branch);
                    var users = await DownloadUsers(branch, lut);
                }

                #endregion

                #region Download Couriers Data
                foreach (var branch in branches)
                {
                    Console.WriteLine("Download Courier Data!");
                    double lut = await cmRepo.getMaxCourierLut(branch);
                    var Courier = await DownloadCourier(branch, lut);
                }

                #endregion

                #region Download Van Data
                foreach (var branch in branches)
                {
                    Console.WriteLine("Download Van Data!");
                    double lut = await cmRepo.getMaxVanLut(branch);
                    var Van = await DownloadVan(branch, lut);
                }

                #endregion

                #region Download Gatepass Data
                foreach (var branch in branches)
                {
                    Console.WriteLine("Download Gatepass Data!");
                    // Gatepass, bag dispatch and dispatch read their starting values from their
                    // own repositories rather than from cmRepo.
                    double lut = await repo.getMaxLut(branch);

                    var GatepassResult = await DownloadGatePass(branch, lut);

                }
                #endregion

                #region Download Bag Dispatch Data
                foreach (var branch in branches)
                {
                    Console.WriteLine("Download Bag Data!");
                    double lut = await bagrepo.getMaxLut(branch);

                    var BagResult = await DownloadBagDispatch(branch, lut);

                }
                #endregion

                #region Download Dispatch Data
                foreach (var branch in branches)
                {
                    Console.WriteLine("Download Dispatch Data!");
                    double lut = await disprepo.getMaxLut(branch);
                    var DispatchResult = await DownloadDispatch(branch, lut);

                }
                #endregion

                #region Download Dispatch VanLoading Data
                // The van-loading download takes only the branch because it reads its own starting
                // value inside DownloadVanLoadingDispatch.
                foreach (int branch in branches)
                {
                    Console.WriteLine("Download Dispatch VanLoading Data!");

                    var Dispatch = await DownloadVanLoadingDispatch(branch);

                }
                #endregion

                #region Download E-ShipBooking Data
                // Both E-ship downloads read their own starting ids inside their methods; for each
                // branch the booking download finishes before the volume-weight download starts.
                foreach (var branch in branches)
                {
                    Console.WriteLine("Download E Shipping Data!");

                    var Shipping = await DownloadEShipBooking(branch);
                    Console.WriteLine("Download E Shipping Volume Weight Data!");
                    // The volume-weight starting id is read without a branch, so the same value is
                    // passed for every branch in this loop.
                    var Shipping_Weight = await DownloadEShipVolumeWeight(branch);
                }

                #endregion



                #region Download Linehaul Route
                Console.WriteLine("Download LineHaul Route Data!");
                // Routes use one global starting value and are saved once for all branches.
                double clut = await cmRepo.getRouteMaxLut();
                var Route = await DownloadRoute(clut);


                #endregion

                #region Download ShipperAdvice

                Console.WriteLine("Download ShipperAdvice!");
                // Shipper advice is tracked by a DateTime taken from local data rather than by a
                // numeric value.
                DateTime courdate = await cmRepo.getMaxDatetimeFromShipperAdvice();
                var shipperadvice = await DownloadShipperAdvice(courdate);
                #endregion
                #region Download CODDropBox

                Console.WriteLine("Starting download CODDropBox data!");
                foreach (var branch in branches)
                {
                    // The drop-box cursor is a long id per branch, passed as the second argument
                    // of DownloadCODDropBox.
                    long id = await cmRepo.getMaxDropBoxId(branch);
                    var DropBox = await DownloadCODDropBox(branch, id);
                }
                Console.WriteLine("CODDropBox Updated!");

                #endregion

                // The five-second pause keeps the final console output visible before Main returns
                // and the process ends.
                Console.WriteLine("Data Updated Completed Successfully!");
                await Task.Delay(5000);


            }
            catch (Exception ex)
            {
                // Catches anything not handled inside the steps, such as a failing version check
                // or a failing getMax query; the message is printed and the run ends after the
                // same five-second pause, with no error-log upload.
                Console.WriteLine(ex.Message);
				await Task.Delay(5000);
            }
        }



        /// <summary>
        /// Uploads courier-receive rows; IsLog picks which set GetCourierReceive returns. Returns
        /// true when nothing was pending, when the server accepted the batch, and also when the
        /// server answered with a non-1 status (after logging that answer); false only when an
        /// exception was caught.
        /// </summary>
        public static async Task<bool> UploadCourierReceive(bool IsLog)
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {

                var list = new List<CourierReceiveModel>();
                CourierReceiveRepository repo = new CourierReceiveRepository();
                // The empty list created above is replaced by the repository result, so Count
                // below reflects what GetCourierReceive returned.
                list = await repo.GetCourierReceive(IsLog);
                Console.WriteLine("Courier Receive Total Rows " + list.Count);
                if (list.Count > 0)
                {
                    var Result = await CommFunctions.UploadData("CourierReceive", list);
                    // A status of 1 is the only value treated as success; any other value is
                    // reported with the server's message and nothing is marked locally.
                    if (Result.status == 1)
                    {
                        // Result is turned back into a string and parsed as JSON, so it must hold
                        // the per-row result array; a parse failure ends up in the catch block
                        // below.
                        var Res = JsonConvert.DeserializeObject<List<CourierResult>>(Result.Result.ToString());
                        Console.WriteLine("Courier Receive Total Rows Uploaded " + Res.Count);
                        // Only rows returned by the server are passed to updateCourierReceive, so
                        // pending rows missing from the reply stay as they were locally and are
                        // read again on the next run.
                        await repo.updateCourierReceive(Res);
                        Console.WriteLine("Courier Receive Total Rows Saved to Local " + Res.Count);
                    }
                    else
                    {
                        // Server-side rejections are logged with Sync_Type "UP" and the same
                        // Error_Screen as exceptions, so both kinds of failure of this step appear
                        // under one screen name.
                        errorLog.App_Name = "Navigator";
                        errorLog.Branch_Name = branches[0].ToString();
                        errorLog.Error_Screen = "Courier Receive";
                        errorLog.Sync_Type = "UP";
                        errorLog.Error = Result.message;
                        elist.Add(errorLog);
                        var res = await CommFunctions.UploadData("ErrorLog", elist);
                    }
                }
                // Reached also on the rejection path above, which is why the caller cannot tell a
                // rejected batch from a successful one.
                return true;
            }
            catch (Exception ex)
            {
                // The log entry is posted from inside the catch block, so if that post throws too,
                // the exception leaves this method and reaches the caller.
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "Courier Receive";
                errorLog.Sync_Type = "UP";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }
        }
        /// <summary>
        /// Uploads dimension and weight rows under the "VolumeWeight" endpoint name; unlike most
        /// uploads it has no log variant and is called once, with the same success, rejection and
        /// exception handling as UploadCourierReceive.
        /// </summary>
        public static async Task<bool> UploadDMWeight()
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {

                var list = new List<WeightDimentionModel>();
                CourierReceiveRepository repo = new CourierReceiveRepository();
                list = await repo.GetDMWeight();

                Console.WriteLine("DM Weight Total Rows " + list.Count);
                if (list.Count > 0)
                {
                    // The endpoint name differs from the Error_Screen text "DM Weight" used in the
                    // log entries for this step.
                    var Result = await CommFunctions.UploadData("VolumeWeight", list);
                    if (Result.status == 1)
                    {
                        var Res = JsonConvert.DeserializeObject<List<DimWeightResult>>(Result.Result.ToString());
                        Console.WriteLine("DM Weight Total Rows Uploaded " + Res.Count);
                        await repo.updateDMWeight(Res);
                        Console.WriteLine("DM Weight Total Rows Saved to Local " + Res.Count);

                    }
                    else
                    {
                        errorLog.App_Name = "Navigator";
                        errorLog.Branch_Name = branches[0].ToString();
                        errorLog.Error_Screen = "DM Weight";
                        errorLog.Sync_Type = "UP";
                        errorLog.Error = Result.message;
                        elist.Add(errorLog);
                        var res = await CommFunctions.UploadData("ErrorLog", elist);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "DM Weight";
                errorLog.Sync_Type = "UP";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }
        }
        /// <summary>
        /// Uploads van-arrival rows; Islog selects current or log rows, and the accepted results
        /// are written back through updateVanArrival.
        /// </summary>
        public static async Task<bool> UploadVanArrival(bool Islog)
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {

                var list = new List<VanArrivalModel>();
                ArrivalRepository repo = new ArrivalRepository();
                list = await repo.GetVanArrival(Islog);
                Console.WriteLine("Van Arrival Total Rows " + list.Count);
                if (list.Count > 0)
                {
                    var Result = await CommFunctions.UploadData("VanArrival", list);
                    if (Result.status == 1)
                    {
                        var Res = JsonConvert.DeserializeObject<List<ArrivalResult>>(Result.Result.ToString());
                        Console.WriteLine("Van Arrival Total Rows Uploaded " + Res.Count);
                        await repo.updateVanArrival(Res);
                        Console.WriteLine("Van Arrival Total Rows Save to Local " + Res.Count);
                    }
                    else
                    {
                        errorLog.App_Name = "Navigator";
                        errorLog.Branch_Name = branches[0].ToString();
                        errorLog.Error_Screen = "Van Arrival";
                        errorLog.Sync_Type = "UP";
                        errorLog.Error = Result.message;
                        elist.Add(errorLog);
                        var res = await CommFunctions.UploadData("ErrorLog", elist);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "Van Arrival";
                errorLog.Sync_Type = "UP";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }
        }
        /// <summary>
        /// Uploads bag-arrival rows and uses the same ArrivalResult reply type as the van-arrival
        /// and arrival-detail uploads, each passed to its own repository update method.
        /// </summary>
        public static async Task<bool> UploadArrivalBag(bool IsLog)
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {

                var list = new List<ArrivalModel>();
                ArrivalRepository repo = new ArrivalRepository();
                list = await repo.GetBagArrival(IsLog);
                Console.WriteLine("Arrival Bag Total Rows " + list.Count);

                if (list.Count > 0)
                {
                    var Result = await CommFunctions.UploadData("ArrivalBag", list);
                    if (Result.status == 1)
                    {
                        var Res = JsonConvert.DeserializeObject<List<ArrivalResult>>(Result.Result.ToString());
                        Console.WriteLine("Arrival Bag Total Rows Uploaded " + Res.Count);
                        await repo.updateBagArrival(Res);
                        Console.WriteLine("Arrival Bag Total Rows Saved to Local " + Res.Count);
                    }
                    else
                    {
                        errorLog.App_Name = "Navigator";
                        errorLog.Branch_Name = branches[0].ToString();
                        errorLog.Error_Screen = "Arrival Bag";
                        errorLog.Sync_Type = "UP";
                        errorLog.Error = Result.message;
                        elist.Add(errorLog);
                        var res = await CommFunctions.UploadData("ErrorLog", elist);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "Arrival Bag";
                errorLog.Sync_Type = "UP";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var res = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }
        }
        /// <summary>
        /// Uploads arrival-detail rows under "ArrivalDetail"; the flow matches the other arrival
        /// uploads, with nothing sent when the repository returns no rows.
        /// </summary>
        public static async Task<bool> UploadArrivalDetail(bool IsLog)
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {

                var list = new List<ArrivalModel>();
                ArrivalRepository repo = new ArrivalRepository();
                list = await repo.GetArrivalDetail(IsLog);
                Console.WriteLine("Arrival Total Rows " + list.Count);

                if (list.Count > 0)
                {
                    var Result = await CommFunctions.UploadData("ArrivalDetail", list);
                    if (Result.status == 1)
                    {
                        var Res = JsonConvert.DeserializeObject<List<ArrivalResult>>(Result.Result.ToString());
                        Console.WriteLine("Arrival Total Rows Uploaded " + Res.Count);
                        await repo.updateArrivalDetail(Res);
                        Console.WriteLine("Arrival Total Rows Saved to Local " + Res.Count);
                    }
                    else
                    {
                        errorLog.App_Name = "Navigator";
                        errorLog.Branch_Name = branches[0].ToString();
                        errorLog.Error_Screen = "Arrival";
                        errorLog.Sync_Type = "UP";
                        errorLog.Error = Result.message;
                        elist.Add(errorLog);
                        var res = await CommFunctions.UploadData("ErrorLog", elist);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "Arrival";
                errorLog.Sync_Type = "UP";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }
        }
        /// <summary>
        /// Uploads gatepass rows through a new GatepassRepository rather than the static repo
        /// field, so repository state here is separate from the instance Main uses for starting
        /// values.
        /// </summary>
        public static async Task<bool> UploadGatepass()
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {

                var list = new List<GatepassModel>();
                GatepassRepository repo = new GatepassRepository();
                list = await repo.GetGatepass();
                // There is no Count check before this call, so the post is made even when
                // GetGatepass returns an empty list, and a null list would be passed through as it
                // is.
                var Result = await CommFunctions.UploadData("Gatepass", list);
                if (Result.status == 1)
                {
                    var Res = JsonConvert.DeserializeObject<List<GatepassResult>>(Result.Result.ToString());
                    await repo.update(Res);
                }
                else
                {
                    errorLog.App_Name = "Navigator";
                    errorLog.Branch_Name = branches[0].ToString();
                    errorLog.Error_Screen = "Gatepass";
                    errorLog.Sync_Type = "UP";
                    errorLog.Error = Result.message;
                    elist.Add(errorLog);
                    var res = await CommFunctions.UploadData("ErrorLog", elist);
                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "Gatepass";
                errorLog.Sync_Type = "UP";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);
                return false;
            }
        }
        /// <summary>
        /// Uploads van-loading rows; like UploadGatepass it posts without checking whether the list
        /// is empty.
        /// </summary>
        public static async Task<bool> UploadVanLoading(bool Islog)
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {

                var list = new List<VanLoadingModel>();
                VanLoadingRepository repo = new VanLoadingRepository();
                list = await repo.GetVanLoading(Islog);
                Console.WriteLine("Van Loading Total Rows" + list.Count);
                // With an empty list the request still goes out, and the server's reply decides
                // whether repo.update runs with the returned results.
                var Result = await CommFunctions.UploadData("VanLoading", list);
                if (Result.status == 1)
                {
                    var Res = JsonConvert.DeserializeObject<List<VanLoadingResult>>(Result.Result.ToString());
                    Console.WriteLine("Van Loading Total Rows Uploaded " + Res.Count);
                    await repo.update(Res);
                    Console.WriteLine("Van Loading Total Rows Saved to Local " + Res.Count);
                }
                else
                {
                    errorLog.App_Name = "Navigator";
                    errorLog.Branch_Name = branches[0].ToString();
                    errorLog.Error_Screen = "Van Loading";
                    errorLog.Sync_Type = "UP";
                    errorLog.Error = Result.message;
                    elist.Add(errorLog);
                    var res = await CommFunctions.UploadData("ErrorLog", elist);
                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "Van Loading";
                errorLog.Sync_Type = "UP";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }
        }
        /// <summary>
        /// Uploads dispatch rows; on success the repository's update method receives the per-row
        /// DispatchResult list decoded from the server reply.
        /// </summary>
        public static async Task<bool> UploadDispatch(bool IsLog)
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {

                var list = new List<DispatchModel>();
                DispatchRepository repo = new DispatchRepository();
                list = await repo.GetDispatch(IsLog);
                Console.WriteLine("Dispatch Total Rows " + list.Count);
                if (list.Count > 0)
                {
                    var Result = await CommFunctions.UploadData("Dispatch", list);
                    if (Result.status == 1)
                    {
                        var Res = JsonConvert.DeserializeObject<List<DispatchResult>>(Result.Result.ToString());
                        Console.WriteLine("Dispatch Rows Uploaded " + Res.Count);
                        await repo.update(Res);
                        Console.WriteLine("Dispatch Rows Save Local " + Res.Count);
                    }
                    else
                    {
                        errorLog.App_Name = "Navigator";
                        errorLog.Branch_Name = branches[0].ToString();
                        errorLog.Error_Screen = "Dispatch";
                        errorLog.Sync_Type = "UP";
                        errorLog.Error = Result.message;
                        elist.Add(errorLog);
                        var res = await CommFunctions.UploadData("ErrorLog", elist);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "Dispatch";
                errorLog.Sync_Type = "UP";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }
        }
        /// <summary>
        /// Uploads bag-dispatch rows under "BagDispatch"; the same endpoint name is later used by
        /// DownloadBagDispatch in the opposite direction.
        /// </summary>
        public static async Task<bool> UploadBagDispatch(bool IsLog)
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {

                var list = new List<BagDispatchModel>();
                BagDispatchRepository repo = new BagDispatchRepository();
                list = await repo.GetDispatchBag(IsLog);
                Console.WriteLine("Dispatch Bags Total Rows " + list.Count);
                if (list.Count > 0)
                {
                    var Result = await CommFunctions.UploadData("BagDispatch", list);
                    if (Result.status == 1)
                    {
                        var Res = JsonConvert.DeserializeObject<List<BagDispatchResult>>(Result.Result.ToString());
                        Console.WriteLine("Dispatch Bag Rows Uploaded " + Res.Count);
                        await repo.update(Res);
                        Console.WriteLine("Dispatch Bag Rows Save Local " + Res.Count);
                    }
                    else
                    {
                        errorLog.App_Name = "Navigator";
                        errorLog.Branch_Name = branches[0].ToString();
                        errorLog.Error_Screen = "Dispatch Bag";
                        errorLog.Sync_Type = "UP";
                        errorLog.Error = Result.message;
                        elist.Add(errorLog);
                        var res = await CommFunctions.UploadData("ErrorLog", elist);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "Dispatch Bag";
                errorLog.Sync_Type = "UP";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }
        }
        /// <summary>
        /// Uploads gatepass in/out movements and prints nothing about row counts, unlike most other
        /// uploads.
        /// </summary>
        public static async Task<bool> UploadGatepassInOut()
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {

                var list = new List<GatepassInOutModel>();
                GatepassInOutRepository repo = new GatepassInOutRepository();
                list = await repo.GetGatepassInOut();
                // Nothing is posted when there are no pending movements, so no success or error
                // entry is produced for an empty run.
                if (list.Count > 0)
                {
                    var Result = await CommFunctions.UploadData("GatepassInOut", list);
                    if (Result.status == 1)
                    {
                        var Res = JsonConvert.DeserializeObject<List<GatepassInOutResult>>(Result.Result.ToString());
                        await repo.update(Res);
                    }
                    else
                    {
                        // The server-rejection entry uses the screen name "Gatepass Inout" while
                        // the exception entry below uses "GatepassInOut", so both spellings
                        // identify this step in the error log.
                        errorLog.App_Name = "Navigator";
                        errorLog.Branch_Name = branches[0].ToString();
                        errorLog.Error_Screen = "Gatepass Inout";
                        errorLog.Sync_Type = "UP";
                        errorLog.Error = Result.message;
                        elist.Add(errorLog);
                        var res = await CommFunctions.UploadData("ErrorLog", elist);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "GatepassInOut";
                errorLog.Sync_Type = "UP";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }
        }
        /// <summary>
        /// Downloads van-loading rows for one branch; it reads its own starting value from
        /// VanLoadingRepository instead of receiving one from Main.
        /// </summary>
        public static async Task<bool> DownloadVanLoadingDispatch(int BranchId)
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {
                VanLoadingRepository repo = new VanLoadingRepository();
                // Reading the value immediately before the request means rows saved by an earlier
                // call to this method in the same run are already reflected in it.
                double Lut = await repo.getMaxLut(BranchId);
                var Result = await CommFunctions.DownLoadData<VanLoadingModel>("VanLoading", BranchId, Lut);
                if (Result.Count > 0)
                {
                    await repo.Save(Result, BranchId);

                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "VanLoadingDispatch";
                errorLog.Sync_Type = "DN";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);
                return false;
            }

        }
        /// <summary>
        /// Downloads bag-dispatch rows for one branch starting from the value Main read from
        /// bagrepo, and saves them with the branch id.
        /// </summary>
        public static async Task<bool> DownloadBagDispatch(int BranchId, double Lut)
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {
                BagDispatchRepository repo = new BagDispatchRepository();
                var Result = await CommFunctions.DownLoadData<BagDispatchModel>("BagDispatch", BranchId, Lut);
                if (Result.Count > 0)
                {
                    await repo.Save(Result, BranchId);

                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "Dispatch Bag";
                errorLog.Sync_Type = "DN";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }

        }
        /// <summary>
        /// Downloads gatepass rows for one branch; errors are logged under the screen name
        /// "Dispatch Gatepass" with Sync_Type "DN", as in every download step.
        /// </summary>
        public static async Task<bool> DownloadGatePass(int BranchId, double Lut)
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {
                GatepassRepository repo = new GatepassRepository();
                var Result = await CommFunctions.DownLoadData<GatepassModel>("Gatepass", BranchId, Lut);
                if (Result.Count > 0)
                {
                    await repo.Save(Result, BranchId);

                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "Dispatch Gatepass";
                errorLog.Sync_Type = "DN";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }
        }
        /// <summary>
        /// Downloads dispatch rows for one branch; repo.Save receives both the rows and the branch
        /// id, so saving is branch-aware, whereas several common-data saves below take only the
        /// rows.
        /// </summary>
        public static async Task<bool> DownloadDispatch(int BranchId, double Lut)
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {
                DispatchRepository repo = new DispatchRepository();
                var Result = await CommFunctions.DownLoadData<DispatchModel>("Dispatch", BranchId, Lut);
                if (Result.Count > 0)
                {
                    await repo.Save(Result, BranchId);

                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "Dispatch";
                errorLog.Sync_Type = "DN";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }

        }
        /// <summary>
        /// Downloads line-haul routes for all branches at once, which is why branch id 0 is passed.
        /// </summary>
        public static async Task<bool> DownloadRoute(double Lut)
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {
                CommonRepository repo = new CommonRepository();
                // The "Common" endpoint name is shared with DownloadUsers; the two calls differ in
                // the model type and in the branch id passed.
                var Result = await CommFunctions.DownLoadData<RouteModel>("Common", 0, Lut);
                if (Result.Count > 0)
                {
                    await repo.SaveRoute(Result);

                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "Route";
                errorLog.Sync_Type = "DN";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }

        }
        /// <summary>
        /// Downloads book records for one branch and prints how many were received and how many
        /// were handed to the local save.
        /// </summary>
        public static async Task<bool> DownloadBooksCourier(int BranchId, double Lut)
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {
                CommonRepository repo = new CommonRepository();
                var Result = await CommFunctions.DownLoadData<BookCourierModel>("BookCourier", BranchId, Lut);
                // Printed before the save, so the count reflects what the server sent even when
                // saving then fails.
                Console.WriteLine("Download " + Result.Count + " Books");
                if (Result.Count > 0)
                {
                    await repo.SaveBooksCourier(Result);
                    Console.WriteLine("Save " + Result.Count + " Books Local");
                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "Books Courier";
                errorLog.Sync_Type = "DN";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }

        }
        /// <summary>
        /// Downloads COD ranges for one branch and saves them together with the branch id.
        /// </summary>
        public static async Task<bool> DownloadRanges(int BranchId, double Lut)
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {
                CommonRepository repo = new CommonRepository();
                var Result = await CommFunctions.DownLoadData<RangesModel>("CodRanges", BranchId, Lut);
                if (Result.Count > 0)
                {
                    await repo.SaveRanges(Result, BranchId);

                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "Ranges";
                errorLog.Sync_Type = "DN";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }

        }
        /// <summary>
        /// Downloads pin codes for one branch; SavePincode is not given the branch id, so any
        /// branch scoping depends on the rows themselves.
        /// </summary>
        public static async Task<bool> DownloadPinCodes(int BranchId, double Lut)
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {
                CommonRepository repo = new CommonRepository();
                var Result = await CommFunctions.DownLoadData<NavPinModel>("Navpincode", BranchId, Lut);
                if (Result.Count > 0)
                {
                    await repo.SavePincode(Result);

                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "Navpincode";
                errorLog.Sync_Type = "DN";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }

        }

        /// <summary>
        /// Downloads COD drop-box rows from a separate service address instead of the common base
        /// URL, using a numeric id as the starting point rather than a lut value.
        /// </summary>
        public static async Task<bool> DownloadCODDropBox(int OriginId, long Id)
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {
                CommonRepository repo = new CommonRepository();
                // This address is passed explicitly to the four-argument DownLoadData call below,
                // so it is used only for this step.
                string url = "http://cod-service.example:8085";
                var Result = await CommFunctions.DownLoadData<CODDropBoxModel>("CODDropBox", OriginId, Id, url);
                if (Result.Count > 0)
                {
                    await repo.SaveCODDropBox(Result);

                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "CODDropBox";
                errorLog.Sync_Type = "DN";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }

        }
        /// <summary>
        /// Downloads user rows for one branch through the "Common" endpoint with UserModel as the
        /// target type.
        /// </summary>
        public static async Task<bool> DownloadUsers(int BranchId, double Lut)
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {
                CommonRepository repo = new CommonRepository();
                // Same endpoint name as DownloadRoute; here the branch id is real and the result
                // is parsed as users.
                var Result = await CommFunctions.DownLoadData<UserModel>("Common", BranchId, Lut);
                if (Result.Count > 0)
                {
                    await repo.SaveUsers(Result);

                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "Users";
                errorLog.Sync_Type = "DN";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }

        }

        /// <summary>
        /// Builds a request from local arrival data and fetches the matching COD rows by POST
        /// rather than by the lut-based download used elsewhere.
        /// </summary>
        public static async Task<bool> DownloadCOD()
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {
                CODRepository repo = new CODRepository();
                // GetArrivalData returns a single string, which is sent as the POST body for the
                // "COD" endpoint.
                string cnlist = await repo.GetArrivalData();
                var Result = await CommFunctions.DownloadDataByPost<CODModel>("COD", cnlist);
                if (Result.Count > 0)
                {
                    Console.WriteLine("Total cod downloaded = " + Result.Count);
                    // Thread.Sleep blocks the current thread for half a second instead of yielding
                    // as Task.Delay would; nothing else runs in parallel in this pass, so the only
                    // effect is the pause before saving.
                    Thread.Sleep(500);
                    await repo.SaveLocal(Result);

                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "COD";
                errorLog.Sync_Type = "DN";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }

        }
        /// <summary>
        /// Downloads courier records for one branch starting from the value Main read through
        /// getMaxCourierLut.
        /// </summary>
        public static async Task<bool> DownloadCourier(int BranchId, double Lut)
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {
                CommonRepository repo = new CommonRepository();
                var Result = await CommFunctions.DownLoadData<CourierModel>("Courier", BranchId, Lut);
                if (Result.Count > 0)
                {
                    await repo.SaveCourier(Result);

                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "Courier";
                errorLog.Sync_Type = "DN";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }

        }
        /// <summary>
        /// Downloads van records for one branch; SaveVan takes the rows without the branch id.
        /// </summary>
        public static async Task<bool> DownloadVan(int BranchId, double Lut)
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {
                CommonRepository repo = new CommonRepository();
                var Result = await CommFunctions.DownLoadData<VanModel>("Van", BranchId, Lut);
                if (Result.Count > 0)
                {
                    await repo.SaveVan(Result);

                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "Van";
                errorLog.Sync_Type = "DN";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }

        }
        /// <summary>
        /// Downloads shipper advice newer than the given date using the DateTime overload of
        /// DownLoadData, which takes no branch id.
        /// </summary>
        public static async Task<bool> DownloadShipperAdvice(DateTime courdate)
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {
                CommonRepository repo = new CommonRepository();
                var Result = await CommFunctions.DownLoadData<ShipperAdviceModel>("ShipperAdvice", courdate);
                if (Result.Count > 0)
                {
                    Console.WriteLine("Total Shipper Advice downloaded = " + Result.Count);
                    // Pauses the thread for one second between printing the count and saving, the
                    // same pattern as the COD download with a longer pause.
                    Thread.Sleep(1000);
                    await repo.SaveShipperAdvice(Result);
                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "Shipper Advice";
                errorLog.Sync_Type = "DN";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }

        }

        /// <summary>
        /// Downloads cities for all branches at once, passing branch id 0.
        /// </summary>
        public static async Task<bool> DownloadCities(double Lut)
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {
                CommonRepository repo = new CommonRepository();
                // Only the starting value from Main limits this request; no branch filter is sent.
                var Result = await CommFunctions.DownLoadData<CityModel>("City", 0, Lut);
                if (Result.Count > 0)
                {
                    await repo.SaveCity(Result);
                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "Cities";
                errorLog.Sync_Type = "DN";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }

        }

        /// <summary>
        /// Downloads branch master data for the whole network with branch id 0 and saves it through
        /// SaveBranch.
        /// </summary>
        public static async Task<bool> DownloadBranch(double Lut)
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {
                CommonRepository repo = new CommonRepository();
                var Result = await CommFunctions.DownLoadData<BranchModel>("Branch", 0, Lut);
                if (Result.Count > 0)
                {
                    await repo.SaveBranch(Result);
                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "Branch";
                errorLog.Sync_Type = "DN";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }

        }

        /// <summary>
        /// Refreshes the locally hosted web application files. It fetches the server's file list,
        /// treats every server entry whose lut matches no local entry as changed, stops the
        /// "Navigator" site, downloads the changed files, copies them from the temp folder into
        /// known subfolders of the hosting path, deletes the temp folder, reports the changed list
        /// to the server and starts the site again. When nothing differs it returns without
        /// stopping the site.
        /// </summary>
        public static async Task<bool> DownloadApplication()
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            FileRepository fileRepository = new FileRepository();
            try
            {
                // Both numeric arguments are 0, so the request carries no starting value and the
                // reply is compared in full against the local file records.
                var Result = await CommFunctions.DownLoadDataTest<FileDetailsModel>("BagDispatch", 0, 0);
                if (Result.Count > 0)
                {
                    var files = await fileRepository.GetLocalFile();
                    // Matching is on lut alone: a server entry counts as present when any local
                    // entry, whatever its name, has the same lut. For example, server luts {10,
                    // 20, 30} against local luts {10, 20} leave only the entry with lut 30 in
                    // difference.
                    var difference = Result
                        .Where(a => files.All(b => a.lut != b.lut))
                        .ToList();
                    // The site is stopped before any file is written, so the web application is
                    // not running while its files are replaced; with no differences the method
                    // leaves the site untouched.
                    if(difference.Count > 0)
                    {
                        StopSite();
                    }else
                        return true;
                    // Every changed entry is stamped with the first branch before it is downloaded
                    // and later reported back through "FileSync".
                    difference.ForEach(a => a.Branch_Id = branches[0]);
                    Console.WriteLine("Total Files to update " + difference.Count());
                    // Files are downloaded one at a time; a file whose download does not return
                    // true keeps its old local record, so its lut still differs on the next run.
                    foreach (var item in difference)
                    {
                        var res = await CommFunctions.DownLoadFile(item);

                        // Only successfully downloaded files have their local record updated
                        // through UpdateFile.
                        if (res == true)
                        {
                            await fileRepository.UpdateFile(item);
                            Console.WriteLine(item.FileName + " updated");
                        }
                    }
                    #region Copy Files..
                    // The copy below assumes the downloads have been written under
                    // HostingPath\temp in subfolders named bin, views, reports, scripts and
                    // content.
                    string HostingPath = CommFunctions.getHostingPath();
                    // CreateDirectory does nothing when the folder already exists, so after this
                    // statement the temp folder exists in either case.
                    if (!Directory.Exists(HostingPath + "\\temp\\"))
                    {
                        Directory.CreateDirectory(HostingPath + "\\temp\\");
                    }
                    else
                        Directory.CreateDirectory(HostingPath + "\\temp\\");
                    DirectoryInfo root = new DirectoryInfo(HostingPath + "\\temp\\");

                    // Only the five known folder names are handled, compared case-insensitively
                    // through ToLower; any other folder, and any file lying directly in temp, is
                    // left uncopied and removed when temp is deleted below.
                    foreach (DirectoryInfo dir in root.GetDirectories())
                    {
                        
                        // bin, reports, scripts and content are copied one level deep only,
                        // overwriting existing targets; their subfolders are not copied.
                        if (dir.Name.ToLower() == "bin")
                        {
                            foreach (FileInfo fi in dir.GetFiles())
                            {
                                fi.CopyTo(HostingPath + "\\bin\\" + fi.Name, true);
                            }
                        }
                        else if (dir.Name.ToLower() == "views")
                        {
                            foreach (FileInfo fi in dir.GetFiles())
                            {
                                fi.CopyTo(HostingPath + "\\views\\" + fi.Name, true);
                            }
                            // views is copied two levels deep: its own files plus the files of
                            // each direct subfolder, with the target subfolder created when it is
                            // missing.
                            foreach (DirectoryInfo sdir in dir.GetDirectories())
                            {
                                
                                foreach (FileInfo fis in sdir.GetFiles())
                                {
                                    // The target folder is created only when the source subfolder
                                    // has at least one file, because the check sits inside the
                                    // file loop.
                                    if (!Directory.Exists(HostingPath + "\\views\\" + sdir.Name))
                                    {
                                        Directory.CreateDirectory(HostingPath + "\\views\\" + sdir.Name);
                                       
                                    }
                                    string FilePath = HostingPath + "\\views\\" + sdir.Name + "\\" + fis.Name;
                                    // The existing file is deleted before the copy even though
                                    // CopyTo already overwrites; the copy happens in either case.
                                    if (File.Exists(FilePath))
                                    {
                                        // If file found, delete it    
                                        File.Delete(FilePath);
                                       
                                    }
                                    fis.CopyTo( FilePath, true);
                                }
                                
                            }
                               
                        }
                        else if (dir.Name.ToLower() == "reports")
                        {
                            // Report files overwrite same-named files in the hosting reports
                            // folder; files present only in the target are kept.
                            foreach (FileInfo fi in dir.GetFiles())
                            {
                                fi.CopyTo(HostingPath + "\\reports\\" + fi.Name, true);
                            }
                        }
                        else if (dir.Name.ToLower() == "scripts")
                        {
                            foreach (FileInfo fi in dir.GetFiles())
                            {
                                fi.CopyTo(HostingPath + "\\scripts\\" + fi.Name, true);
                            }
                        }
                        else if (dir.Name.ToLower() == "content")
                        {
                            foreach (FileInfo fi in dir.GetFiles())
                            {
                                fi.CopyTo(HostingPath + "\\content\\" + fi.Name, true);
                            }
                        }
                    }
                    #endregion
                    #region Clean files..
                    
                    // The ten-second wait comes before the recursive delete, which removes temp
                    // with everything in it, including folders that were not copied.
                    if (Directory.Exists(HostingPath + "\\temp\\"))
                    {
                        await Task.Delay(10000);
                        Directory.Delete(HostingPath + "\\temp\\", true);
                    }
                    #endregion
                    // Always true at this point, since an empty difference returned earlier; the
                    // whole changed list is reported, including entries whose download failed.
                    if (difference.Count > 0)
                    {
                        var res = await CommFunctions.UploadData("FileSync", difference);
                    }
                    // Starting the site only after copying and clean-up means the application
                    // comes back with the new files in place.
                    StartSite();
                }
                return true;
            }
            catch (Exception ex)
            {
                // The site is started again before logging, so an exception at any point after
                // StopSite does not leave the application stopped.
                StartSite();
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "Application";
                errorLog.Sync_Type = "DN";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }

        }
        /// <summary>
        /// Downloads E-ship bookings for one branch using the highest local booking id for that
        /// branch as the starting point.
        /// </summary>
        public static async Task<bool> DownloadEShipBooking(int BranchId)
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {
                CommonRepository repo = new CommonRepository();
                // The id is read inside the method, so each call in Main's branch loop gets its
                // own branch's value.
                long BookingId = await repo.getMaxEShipBookingId(BranchId);
                var Result = await CommFunctions.DownLoadData<EShipBookingModel>("EShipBooking", BranchId, BookingId);
                if (Result.Count > 0)
                {
                    await repo.SaveEshipBooking(Result);

                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "Eship";
                errorLog.Sync_Type = "DN";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }

        }
        /// <summary>
        /// Downloads E-ship volume-weight rows for one branch, using a record id read from local
        /// data without a branch filter.
        /// </summary>
        public static async Task<bool> DownloadEShipVolumeWeight(int BranchId)
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {
                CommonRepository repo = new CommonRepository();
                // Because no branch is passed here, every branch in Main's loop starts from the
                // same local maximum, read afresh for each call.
                long RecordId = await repo.getMaxEShipVolumeWeightRecordId();
                // Uses the same "EShipBooking" endpoint name as the booking download, with the
                // four-argument overload and a trailing 0, and parses the reply as
                // EshipVolumeWeight rows.
                var Result = await CommFunctions.DownLoadData<EshipVolumeWeight>("EShipBooking", BranchId, RecordId, 0);
                if (Result.Count > 0)
                {
                    await repo.SaveEshipVolumeWeight(Result);

                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "Eship VolumeWeight";
                errorLog.Sync_Type = "DN";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }

        }

        /// <summary>
        /// Fetches database scripts for one branch, runs only the first one against the local
        /// database and sends that script back with the branch id and the execution response text.
        /// Nothing is run when the server returns an empty list.
        /// </summary>
        public static async Task<bool> DownloadScrip(int BranchId)
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {
                var list = new List<DbScriptModel>();
                DbScriptRepository repo = new DbScriptRepository();
                // The starting value is fixed at 0, so the request is the same on every run and
                // the server alone decides which script is returned.
                var Result = await CommFunctions.DownLoadData<DbScriptModel>("DbScript", BranchId, 0);
                if (Result.Count > 0)
                {
                    // Any scripts after the first in the reply are ignored in this run.
                    var model = Result.FirstOrDefault();
                    string response = await repo.ExecuteScript(model);
                    // The branch id is cast to uint for the model; BranchId is 0 when Main found
                    // no branches.
                    model.Branch_Id =(uint) BranchId;
                    model.Response_Text = response;
                    list.Add(model);
                    // The executed script is reported back with its response text; a non-1 status
                    // is not logged, only the success message is skipped.
                    var res = await CommFunctions.UploadData("DbScript", list);
                    if(res.status == 1)
                    {
                        Console.WriteLine("Run Script Sucessfully!");
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "DbScript";
                errorLog.Sync_Type = "DN";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }

        }
        /// <summary>
        /// Downloads special instructions for all branches with branch id 0, starting from the
        /// global value Main read through getMaxLutInstructions.
        /// </summary>
        public static async Task<bool> DownloadSpcialInstructions(double Lut)
        {
            var errorLog = new ErrorLogModel();
            var elist = new List<ErrorLogModel>();
            try
            {
                CommonRepository repo = new CommonRepository();
                // The endpoint name string is passed exactly as written; changing its spelling
                // here would change the request sent.
                var Result = await CommFunctions.DownLoadData<InstructionModel>("SepcialInstructions", 0, Lut);
                if (Result.Count > 0)
                {
                    await repo.SaveInstructions(Result);
                }
                return true;
            }
            catch (Exception ex)
            {
                errorLog.App_Name = "Navigator";
                errorLog.Branch_Name = branches[0].ToString();
                errorLog.Error_Screen = "Special Instructions";
                errorLog.Sync_Type = "DN";
                errorLog.Error = ex.Message;
                elist.Add(errorLog);
                var Result = await CommFunctions.UploadData("ErrorLog", elist);

                return false;
            }

        }

        /// <summary>
        /// Stops the IIS site named "Navigator" through Microsoft.Web.Administration; a missing
        /// site or one not in the Started state is left as it is, so calling this twice is
        /// harmless. Any exception is rethrown to the caller.
        /// </summary>
        private static void StopSite()
        {
            try
            {
                using ServerManager serverManager = new ServerManager();
                // Site names are matched with exact, case-sensitive string equality.
                Site site = serverManager.Sites.FirstOrDefault(s => s.Name == "Navigator");
                if (site != null)
                {
                    // Only a site in the Started state is stopped; a site that is starting,
                    // stopping or in an unknown state is left alone.
                    if (site.State == ObjectState.Started)
                    {
                        site.Stop();
                        Console.WriteLine("Site is Stoped!");
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Starts the IIS site named "Navigator" if it exists and is currently stopped, mirroring
        /// StopSite; the ServerManager is disposed when the try block ends.
        /// </summary>
        private static void StartSite()
        {
            try
            {
                using ServerManager serverManager = new ServerManager();
                Site site = serverManager.Sites.FirstOrDefault(s => s.Name == "Navigator");
                if (site != null)
                {
                    // Only the Stopped state triggers Start, so calling this on a site that is
                    // already running, for example from DownloadApplication's catch block, changes
                    // nothing.
                    if (site.State == ObjectState.Stopped)
                    {
                        site.Start();
                        Console.WriteLine("Site is Started!");
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
