/*
 * Holds one in/out movement record as plain properties; Time_In and Time_Out are strings, so
 * nothing here parses, validates or orders them.
 */
using System;

namespace OMSDataSync.Models
{
    public class GatepassInOutModel
    {
        public long Trans_Id { get; set; }
        public int Van_No { get; set; }
        public int Route_Id { get; set; }
        public string Route_Name { get; set; }
        public string Time_In { get; set; }
        public string Time_Out { get; set; }
        /// <summary>
        /// Branch_Id is a uint here but an int in several sibling models, so copying between them
        /// needs an explicit cast.
        /// </summary>
        public uint Branch_Id { get; set; }
        public string City_Name { get; set; }
        public string Seal_No { get; set; }
        public string Status { get; set; }
        public int User_Id { get; set; }
        /// <summary>
        /// This is an int, not a bool as in GatepassModel, so values other than 0 and 1 are
        /// accepted.
        /// </summary>
        public int Is_Open { get; set; }
        public DateTime Create_Date { get; set; }
        public DateTime Activity { get; set; }
        public bool Is_Local { get; set; }
        public int Dest_City_Id { get; set; }
        public string CheckIn_Remarks { get; set; }
        public string CheckOut_Remarks { get; set; }
        public bool Sync { get; set; }
        public double Lut { get; set; }
    }
}
