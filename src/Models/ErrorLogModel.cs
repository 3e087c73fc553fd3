/*
 * Holds one error log entry as six strings: application name, branch name, sync type, screen,
 * error text and activity.
 */
namespace OMSDataSync.Models
{
    public class ErrorLogModel
    {
        public string App_Name { get; set; }
        public string Branch_Name { get; set; }
        public string Sync_Type { get; set; }
        public string Error_Screen { get; set; }
        public string Error { get; set; }
        public string Activity { get; set; }
    }
}
