/*
 * Holds the shared local database connection settings.
 */
namespace OMSDataSync
{
    public static class globalVariables
    {
        public static string ServerName = "localhost";

        public static string PassWord = "YOUR_PASSWORD";

        /// <summary>
        /// Static initializers run in textual order, so connString is built once from the values
        /// above, and changing them later leaves it unchanged.
        /// </summary>
        public static string connString = "server=" + ServerName + ";userid=root;password=" + PassWord + ";database=oms_leopards;Allow Zero Datetime=true;Max Pool Size=20000;";
    }
}
