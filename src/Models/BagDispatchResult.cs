/*
 * Holds the identifying values of one bag dispatch row (van, transaction, branch, item, Mbag,
 * Activity) plus Is_Log and Screen_Id; Trans_Id is stored as a double.
 */
using System;

namespace OMSDataSync.Models
{
    public class BagDispatchResult
    {
        public int Van_No { get; set; }
        public double Trans_Id { get; set; }
        public uint Branch_Id { get; set; }
        public string Item { get; set; }
        public string Mbag { get; set; }
        public DateTime Activity { get; set; }
        public bool Is_Log { get; set; }
        public int Screen_Id { get; set; }
    }
}
