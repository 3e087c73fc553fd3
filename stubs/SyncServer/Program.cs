// Stand-in for the central sync server (port 8088) and the COD service (port 8085), which can't be
// had here. It answers every host name, and keeps its store as JSON files in the data folder given
// as its first argument:
//   {Model}.json                      rows that answer downloads of that model
//   uploads/{controller}.json         rows that uploads append
//   version.txt                       answers api/Version
//   files/{ParentFolder}/{FileName}   answers api/File
// Replies are the StatusResponse envelope: status 1 = done, message, Result.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace SyncServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : "data";
            Start(folder);
            Console.WriteLine("Sync server stand-in on ports 8088 and 8085, data folder " + Path.GetFullPath(folder));
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(string folder)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://*:8088/");
            listener.Prefixes.Add("http://*:8085/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        Handle(listener.GetContext(), folder);
                    }
                    catch (Exception)
                    {
                    }
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static void Handle(HttpListenerContext context, string folder)
        {
            var request = context.Request;
            // api/{controller} or api/{controller}/{Model}
            var parts = request.Url.AbsolutePath.Trim('/').Split('/');
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            byte[] answer;
            if (parts.Length == 2 && parts[1].Equals("File", StringComparison.OrdinalIgnoreCase))
            {
                string path = Path.Combine(folder, "files", request.QueryString["ParentFolder"].Replace('\\', '/'), request.QueryString["FileName"]);
                if (!File.Exists(path))
                {
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    return;
                }
                answer = File.ReadAllBytes(path);
            }
            else
            {
                answer = Encoding.UTF8.GetBytes(Reply(request, parts, body, folder).ToString(Formatting.None));
                context.Response.ContentType = "application/json";
            }
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        }

        private static JObject Reply(HttpListenerRequest request, string[] parts, string body, string folder)
        {
            try
            {
                if (parts.Length == 2 && parts[1].Equals("Version", StringComparison.OrdinalIgnoreCase))
                    return Done(File.ReadAllText(Path.Combine(folder, "version.txt")).Trim());
                if (parts.Length == 2 && request.HttpMethod == "POST")
                    return Done(Upload(folder, parts[1], JArray.Parse(body)));
                var rows = Rows(folder, parts[2]);
                if (request.HttpMethod == "POST")
                {
                    var cns = JArray.Parse(body).Select(cn => (string)cn).ToList();
                    return Done(new JArray(rows.Where(row => cns.Contains((string)Field(row, "Cn_Number")))));
                }
                return Done(new JArray(rows.Where(row => Newer(row, request.QueryString))));
            }
            catch (Exception ex)
            {
                return new JObject { ["status"] = 0, ["message"] = ex.Message, ["Result"] = null };
            }
        }

        private static JObject Done(JToken result)
        {
            return new JObject { ["status"] = 1, ["message"] = "Done", ["Result"] = result };
        }

        /// <summary>
        /// Appends the rows as sent to uploads/{controller}.json and answers their keys, with Item
        /// taken from Item_No where a row has no Item.
        /// </summary>
        private static JArray Upload(string folder, string controller, JArray rows)
        {
            string path = Path.Combine(folder, "uploads", controller + ".json");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var stored = File.Exists(path) ? JArray.Parse(File.ReadAllText(path)) : new JArray();
            foreach (var row in rows)
                stored.Add(row);
            File.WriteAllText(path, stored.ToString());
            foreach (var row in rows.OfType<JObject>())
            {
                if (Field(row, "Item") == null && Field(row, "Item_No") != null)
                    row["Item"] = Field(row, "Item_No");
            }
            return rows;
        }

        private static List<JObject> Rows(string folder, string model)
        {
            string path = Path.Combine(folder, model + ".json");
            return File.Exists(path) ? JArray.Parse(File.ReadAllText(path)).OfType<JObject>().ToList() : new List<JObject>();
        }

        /// <summary>
        /// A row of the asked branch (where it has one) above the request's watermarks: Lut against
        /// its Lut, Id against its Booking_Id, Record_Id or Id, Date against its Last_Updated_On.
        /// </summary>
        private static bool Newer(JObject row, NameValueCollection query)
        {
            var branch = Field(row, "Branch_Id");
            if (query["BranchId"] != null && query["BranchId"] != "0" && branch != null && (string)branch != query["BranchId"])
                return false;
            if (query["Lut"] != null && (double?)Field(row, "Lut") <= double.Parse(query["Lut"], CultureInfo.InvariantCulture))
                return false;
            if (query["Id"] != null && (long)(Field(row, "Booking_Id") ?? Field(row, "Record_Id") ?? Field(row, "Id")) <= long.Parse(query["Id"]))
                return false;
            if (query["Date"] != null && (DateTime)Field(row, "Last_Updated_On") <= DateTime.Parse(query["Date"], CultureInfo.InvariantCulture))
                return false;
            return true;
        }

        private static JToken Field(JObject row, string name)
        {
            var value = row.GetValue(name, StringComparison.OrdinalIgnoreCase);
            return value == null || value.Type == JTokenType.Null ? null : value;
        }
    }
}
