/*
 * Holds one arrival entry for an item as plain properties. The item's own weight, origin and
 * destination sit alongside bag, route and van details.
 */
using System;

namespace OMSDataSync.Models
{
    public class VanArrivalModel
    {
        public string Item_No { get; set; }
        public int Item_Type { get; set; }
        public DateTime Arrival_Date { get; set; }
        /// <summary>
        /// Arrival_Time is a string separate from Arrival_Date, so nothing here validates or
        /// combines the two.
        /// </summary>
        public string Arrival_Time { get; set; }
        public uint Branch_Id { get; set; }
        public int Pcs { get; set; }
        public string Status { get; set; }
        public double Weight { get; set; }
        public double Vol_Weight { get; set; }
        public int Origin_Id { get; set; }
        public string Origin { get; set; }
        public int Dest_Id { get; set; }
        public string Destination { get; set; }
        public string Handling_Instruction { get; set; }
        public string Special_Instruction { get; set; }
        public string Bag_No { get; set; }
        public string Bag_Seal { get; set; }
        public string Bag_Type { get; set; }
        public double Mbag_Weight { get; set; }
        public string Transit_Type { get; set; }
        public string Bag_Division { get; set; }
        public int Van_No { get; set; }
        public long Trans_Id { get; set; }
        public int Route_Dest_Id { get; set; }
        public int Is_Print { get; set; }
        public int Is_Extra { get; set; }
        /// <summary>
        /// Flag types are mixed: Is_Print, Is_Extra, Is_None_Ngp, Sync and Is_Deleted are ints that
        /// accept any value, while Is_None_Gp, Update_To_Local and Is_Log are bools.
        /// </summary>
        public int Is_None_Ngp { get; set; }
        /// <summary>
        /// This is a uint, so a negative int id converted with an unchecked cast wraps around; for
        /// example, -1 becomes 4294967295.
        /// </summary>
        public uint User_Id { get; set; }
        public int Sync { get; set; }
        public int Is_Deleted { get; set; }
        public DateTime Activity { get; set; }
        public long Lut { get; set; }
        public bool Is_None_Gp { get; set; }
        public bool Update_To_Local { get; set; }
        public bool Is_Log { get; set; }
    }
}
