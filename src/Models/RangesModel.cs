/*
 * Start_Cn and End_Cn are strings, so nothing here checks their order, and an ordinal string
 * comparison ranks "9" after "10".
 */
namespace OMSDataSync.Models
{
    public class RangesModel
    {
        public string Start_Cn { get; set; }
        public string End_Cn { get; set; }
        public string Station_Id { get; set; }
        public long Lut { get; set; }
        public bool Is_Lanterio { get; set; }
    }
}
