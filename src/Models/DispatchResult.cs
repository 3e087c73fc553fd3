/*
 * Holds the van, transaction, branch, item, dispatch date and time of one dispatch row, plus the
 * Is_Log flag; Trans_Id is stored as a double.
 */
using System;

namespace OMSDataSync.Models
{
    public class DispatchResult
    {
        public int Van_No { get; set; }
        public double Trans_Id { get; set; }
        public uint Branch_Id { get; set; }
        public string Item { get; set; }
        public DateTime Dispatch_Date { get; set; }
        public string Dispatch_Time { get; set; }
        public bool Is_Log { get; set; }
    }
}
