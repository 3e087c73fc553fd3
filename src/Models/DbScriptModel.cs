/*
 * Holds one row of a database script entry: id, branch, script text, status, activity and response
 * text, all kept as strings apart from the two ids.
 */
namespace OMSDataSync.Models
{
    public class DbScriptModel
    {
        public int Id { get; set; }
        public uint Branch_Id { get; set; }
        public string Script_Text { get; set; }
        public string Status { get; set; }
        public string Activity { get; set; }
        public string Response_Text { get; set; }
    }
}
