/*
 * Holds one dispatch record as a flat set of public auto-properties with no behaviour. It covers
 * the item and its CN, origin and destination, weights including Mbag_Weight, pieces and amount,
 * courier and client, route and van. It also carries bag details and the flags Is_Deleted,
 * Is_Print and Is_Log with Lut, Id and Screen_Id. Short_CN, Book_Type_Id, Amount, Client_Id and
 * Heavy are nullable; every other value-type member defaults to zero, false or DateTime.MinValue
 * when not set.
 */
using System;

namespace OMSDataSync.Models
{
    public class DispatchModel
    {
        public string CN_Number { get; set; }
        public int? Short_CN { get; set; }
        public string Item_No { get; set; }
        public string Item_Type { get; set; }
        public string Category { get; set; }
        public uint? Book_Type_Id { get; set; }
        public uint Origin_Id { get; set; }
        public string Origin { get; set; }
        public string Origin_Short_Name { get; set; }
        public uint Dest_Id { get; set; }
        public string Destination { get; set; }
        public string Dest_Short_Name { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Dispatch_Date is a DateTime and Dispatch_Time a string, so date and time are stored
        /// apart.
        /// </summary>
        public DateTime Dispatch_Date { get; set; }
        public string Dispatch_Time { get; set; }
        public decimal Weight { get; set; }
        public decimal Vol_Weight { get; set; }
        public decimal Mbag_Weight { get; set; }
        public int Pcs { get; set; }
        public double? Amount { get; set; }
        public string Courier_Id { get; set; }
        public string Cour_Name { get; set; }
        public uint? Client_Id { get; set; }
        public string Remarks { get; set; }
        public string Handling_Instruction { get; set; }
        /// <summary>
        /// Trans_Id is a double here, while ArrivalModel and BagDispatchModel use a long.
        /// </summary>
        public double Trans_Id { get; set; }
        public int Route_Dest_Id { get; set; }
        public string Route_Destination { get; set; }
        public int? Heavy { get; set; }
        public bool Chk_Bh { get; set; }
        public string Special_Instruction { get; set; }
        public int Van_No { get; set; }
        public uint Branch_Id { get; set; }
        public uint Station_Id { get; set; }
        public string Transit_Type { get; set; }
        public string Bag_Division { get; set; }
        public string Bag_No { get; set; }
        public string Mbag { get; set; }
        public string Pbag { get; set; }
        public string Bag_Type { get; set; }
        public string Bag_Seal { get; set; }
        public int Bag_Origin_Id { get; set; }
        public string Bag_Origin { get; set; }
        public string Bag_Short_Origin { get; set; }
        public uint Bag_Dest_Id { get; set; }
        public string Bag_Short_Dest { get; set; }
        public string Bag_Destination { get; set; }
        public uint User_Id { get; set; }
        /// <summary>
        /// Is_Deleted and Is_Print are int flags, not bools, so any integer value can be stored in
        /// them.
        /// </summary>
        public int Is_Deleted { get; set; }
        public int Is_Print { get; set; }
        public DateTime Activity { get; set; }
        /// <summary>
        /// Lut and Id are long, so both can exceed the int range.
        /// </summary>
        public long Lut { get; set; }
        public long Id { get; set; }
        public int Screen_Id { get; set; }
        public bool Is_Log { get; set; }
    }
}
