/*
 * Holds one gate pass header as mutable properties with no behavior. The DateTime fields default
 * to DateTime.MinValue, so the type alone cannot show whether Close_Date was ever set.
 */
using System;

namespace OMSDataSync.Models
{
    public class GatepassModel
    {
        public int Van_No { get; set; }
        public string Van_Name { get; set; }
        /// <summary>
        /// Trans_Id is a double here but a long in GatepassInOutModel, VanModel and
        /// VanLoadingModel. A double holds integers exactly only up to 2^53, so 9007199254740993 is
        /// stored as 9007199254740992, and converting back to long needs an explicit cast.
        /// </summary>
        public double Trans_Id { get; set; }
        public int Route_Id { get; set; }
        public string Route_Name { get; set; }
        public int Route_Dest_Id { get; set; }
        public string Division { get; set; }
        public int Driver_Id { get; set; }
        public string Driver_Name { get; set; }
        public int Gc_Id { get; set; }
        public string Gc_Name { get; set; }
        public int Branch_Id { get; set; }
        public string Branch_Name { get; set; }
        public int Dest_City_Id { get; set; }
        public string Dest_Name { get; set; }
        public string Seal_No { get; set; }
        public DateTime Open_Date { get; set; }
        public DateTime Close_Date { get; set; }
        public bool Is_Open { get; set; }
        public string Transport_Mode { get; set; }
        public bool Sync { get; set; }
        public bool Is_Deleted { get; set; }
        public uint Created_By { get; set; }
        public DateTime Created_Date { get; set; }
        public int Modified_By { get; set; }
        public DateTime Modified_Date { get; set; }
        public string Handling_Instruction { get; set; }
        public string Special_Instruction { get; set; }
        public DateTime Activity { get; set; }
        public long Lut { get; set; }
        public int Screen_Id { get; set; }
        public bool Is_Combined { get; set; }
    }
}
