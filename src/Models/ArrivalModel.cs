/*
 * Holds one arrival record as a flat set of public auto-properties with no behaviour. It covers
 * the item and its CN, origin and destination, weights and pieces, courier and client, route, the
 * bag the item came in, and status flags. The nullable members (Short_CN, Book_Type_Id, Amount,
 * Client_Id and Heavy) can hold a missing value. Every other value-type member falls back to its
 * type's default when it is not set: zero, false or DateTime.MinValue.
 */
using System;

namespace OMSDataSync.Models
{
    public class ArrivalModel
    {
        public string CN_Number { get; set; }
        public int? Short_CN { get; set; }
        public string Item_No { get; set; }
        public string Item_Type { get; set; }
        public string Category { get; set; }
        public uint? Book_Type_Id { get; set; }
        /// <summary>
        /// Origin_Id, Dest_Id, Branch_Id, Station_Id, Bag_Dest_Id and User_Id are unsigned and
        /// cannot hold negative values, while Route_Dest_Id, Bag_Origin_Id and Van_No are signed
        /// ints.
        /// </summary>
        public uint Origin_Id { get; set; }
        public string Origin { get; set; }
        public string Origin_Short_Name { get; set; }
        public uint Dest_Id { get; set; }
        public string Destination { get; set; }
        public string Dest_Short_Name { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// The arrival date and time are kept apart: Arrival_Date is a DateTime and Arrival_Time is
        /// a plain string, so nothing here checks that the two agree.
        /// </summary>
        public DateTime Arrival_Date { get; set; }
        public string Arrival_Time { get; set; }
        public decimal Weight { get; set; }
        public decimal Vol_Weight { get; set; }
        public int Pcs { get; set; }
        public double? Amount { get; set; }
        public string Courier_Id { get; set; }
        public string Cour_Name { get; set; }
        public uint? Client_Id { get; set; }
        public string Remarks { get; set; }
        public string Handling_Instruction { get; set; }
        public long Trans_Id { get; set; }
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
        public double Mbag_Weight { get; set; }
        public uint User_Id { get; set; }
        /// <summary>
        /// Is_Deleted, Is_Print, Is_Arrived and Is_Extra are int flags, so any integer can be
        /// stored in them, whereas Is_Log and Chk_Bh are true booleans.
        /// </summary>
        public int Is_Deleted { get; set; }
        public int Is_Print { get; set; }
        public int Is_Arrived { get; set; }
        public int Is_Extra { get; set; }
        public DateTime Activity { get; set; }
        public bool Is_Log { get; set; }

    }
}
