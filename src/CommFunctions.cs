/*
 * Talks to the sync server through one shared HttpClient, building every address as a base URL
 * plus "api/" plus a controller, and for downloads plus the model type's name and a query. Read
 * turns each reply body into a StatusResponse without looking at the HTTP status. Downloads pass
 * that reply to Rows, which throws the server's message unless status is 1 and otherwise parses
 * Result as a List<T>. Uploads instead catch any exception and return it as status 0. DownLoadFile
 * is the one call that takes raw bytes instead of a StatusResponse.
 */
using Newtonsoft.Json;
using OMSDataSync.Models;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace OMSDataSync
{
    /// <summary>
    /// HTTP client of the central sync server. Every reply is a StatusResponse, status 1 when done.
    /// </summary>
    public static class CommFunctions
    {
        /// <summary>
        /// One client is shared by every call; each request carries its full URL, so the client
        /// keeps no per-request base address.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Must end with a slash, because paths are appended directly, as in Url + "api/Version".
        /// Being a public static field, a change here moves every call except the overload that
        /// takes its own url.
        /// </summary>
        public static string Url = "http://sync-server.example:8088/";

        /// <summary>
        /// The version published for this program.
        /// </summary>
        public static Version GetUpdateVersion()
        {
            // Nothing is caught here, so a missing Result or text that Version cannot parse (it
            // needs two to four dotted numbers, such as "1.2.3") throws to the caller.
            var reply = Read(client.GetAsync(Url + "api/Version")).GetAwaiter().GetResult();
            return new Version(reply.Result.ToString());
        }

        /// <summary>
        /// Posts the rows; a failed request comes back as status 0 with the error as message.
        /// </summary>
        public static async Task<StatusResponse> UploadData(string controller, object list)
        {
            try
            {
                // The whole list goes as one JSON body, and the server's status is returned as it
                // came.
                return await Read(client.PostAsync(Url + "api/" + controller, Json(JsonConvert.SerializeObject(list))));
            }
            catch (Exception ex)
            {
                // A lost connection or a reply that is not JSON ends here as status 0 with the
                // exception text, so callers test status instead of catching.
                return new StatusResponse { status = 0, message = ex.Message };
            }
        }

        /// <summary>
        /// Lut is written with the invariant culture so that 12.5 gives "Lut=12.5" and not "12,5"
        /// on a machine that uses a decimal comma.
        /// </summary>
        public static Task<List<T>> DownLoadData<T>(string controller, int BranchId, double Lut)
        {
            return Download<T>(Url, controller, "BranchId=" + BranchId + "&Lut=" + Lut.ToString(CultureInfo.InvariantCulture));
        }

        public static Task<List<T>> DownLoadData<T>(string controller, int BranchId, long Id, string url)
        {
            return Download<T>(url.TrimEnd('/') + "/", controller, "BranchId=" + BranchId + "&Id=" + Id);
        }

        public static Task<List<T>> DownLoadData<T>(string controller, int BranchId, long Id, double Lut)
        {
            return Download<T>(Url, controller, "BranchId=" + BranchId + "&Id=" + Id + "&Lut=" + Lut.ToString(CultureInfo.InvariantCulture));
        }

        public static Task<List<T>> DownLoadData<T>(string controller, DateTime Date)
        {
            // The date is sent in a fixed "yyyy-MM-dd HH:mm:ss" layout and escaped, since its
            // space and colons may not stand raw in a query value.
            return Download<T>(Url, controller, "Date=" + Uri.EscapeDataString(Date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)));
        }

        public static Task<List<T>> DownLoadDataTest<T>(string controller, int BranchId, double Lut)
        {
            // Sends exactly the same request as the Lut overload of DownLoadData.
            return DownLoadData<T>(controller, BranchId, Lut);
        }

        /// <summary>
        /// Posts the quoted, comma-separated CN list as a JSON array and returns the rows of those CNs.
        /// </summary>
        public static async Task<List<T>> DownloadDataByPost<T>(string controller, string cnlist)
        {
            // The brackets alone make the JSON array, so cnlist must already hold JSON strings,
            // such as "\"KA1\",\"KA2\"". An empty cnlist sends [].
            return Rows<T>(await Read(client.PostAsync(Url + "api/" + controller + "/" + typeof(T).Name, Json("[" + cnlist + "]"))));
        }

        /// <summary>
        /// Writes a published file under the hosting path's temp folder; true when written.
        /// </summary>
        public static async Task<bool> DownLoadFile(FileDetailsModel file)
        {
            // Both values are escaped, so a ParentFolder such as views\Home travels as one query
            // value.
            var response = await client.GetAsync(Url + "api/File?ParentFolder=" + Uri.EscapeDataString(file.ParentFolder) + "&FileName=" + Uri.EscapeDataString(file.FileName));
            // Only this call judges the HTTP status. A failure gives false and writes nothing.
            if (!response.IsSuccessStatusCode)
                return false;
            // ParentFolder may hold subfolders: "views\Home" gives HostingPath\temp\views\Home,
            // and CreateDirectory makes every missing level.
            string folder = getHostingPath() + "\\temp\\" + file.ParentFolder;
            Directory.CreateDirectory(folder);
            // Any file already there with that name is overwritten.
            File.WriteAllBytes(folder + "\\" + file.FileName, await response.Content.ReadAsByteArrayAsync());
            return true;
        }

        /// <summary>
        /// The Navigator site's folder.
        /// </summary>
        public static string getHostingPath()
        {
            // When the setting is missing this is null, and DownLoadFile's path then starts at
            // "\temp\".
            return ConfigurationManager.AppSettings["HostingPath"];
        }

        private static async Task<List<T>> Download<T>(string url, string controller, string query)
        {
            // For example, Download<CityModel>(Url, "City", "Lut=4") requests Url +
            // "api/City/CityModel?Lut=4".
            return Rows<T>(await Read(client.GetAsync(url + "api/" + controller + "/" + typeof(T).Name + "?" + query)));
        }

        private static List<T> Rows<T>(StatusResponse reply)
        {
            // A failed download therefore reaches the caller as an exception, never as an empty
            // list.
            if (reply.status != 1)
                throw new Exception(reply.message);
            return JsonConvert.DeserializeObject<List<T>>(reply.Result.ToString());
        }

        private static async Task<StatusResponse> Read(Task<HttpResponseMessage> request)
        {
            var response = await request;
            // A 404 or 500 body is parsed the same way, and a body that is not JSON throws here.
            return JsonConvert.DeserializeObject<StatusResponse>(await response.Content.ReadAsStringAsync());
        }

        private static StringContent Json(string body)
        {
            return new StringContent(body, Encoding.UTF8, "application/json");
        }
    }
}
