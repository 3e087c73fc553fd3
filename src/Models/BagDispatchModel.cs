/*
 * Holds one bag dispatch record as plain auto-properties with no behaviour. It covers the bag
 * (Mbag, Bag_Seal, Bag_Origin_Id, Bag_Dest_Id), the item carried in it, weight, pieces and volume
 * weight, and the van and transaction. It also carries sync bookkeeping in Sync, Lut and Is_Log.
 */
using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;

namespace OMSDataSync.Models
{
    public  class BagDispatchModel
    {
        public string Mbag { get; set; }
        public string Item_No { get; set; }
        public double Short_No { get; set; }
        public string Item_Type { get; set; }
        /// <summary>
        /// Dispatch_Date is a DateTime while Dispatch_Time is a string, so the time of day is
        /// carried separately from the date.
        /// </summary>
        public DateTime Dispatch_Date { get; set; }
        public string Dispatch_Time { get; set; }
        public uint Branch_Id { get; set; }
        public decimal Weight { get; set; }
        public int Pcs { get; set; }
        public decimal Vol_Weight { get; set; }
        public int Bag_Origin_Id { get; set; }
        public uint Bag_Dest_Id { get; set; }
        public uint Origin_Id { get; set; }
        public uint Dest_Id { get; set; }
        public string Bag_Seal { get; set; }
        public string Status { get; set; }
        public string Transit_Type { get; set; }
        public string Bag_Division { get; set; }
        public int Van_No { get; set; }
        public long Trans_Id { get; set; }
        public int Is_Print { get; set; }
        public uint User_Id { get; set; }
        public int Is_Deleted { get; set; }
        public string Handling_Instruction { get; set; }
        public string Special_Instruction { get; set; }
        public bool Sync { get; set; }
        public DateTime Activity { get; set; }
        /// <summary>
        /// Lut is a long here, whereas BranchModel, CityModel and CourierModel keep Lut as a
        /// double.
        /// </summary>
        public long Lut { get; set; }
        public int Route_Dest_Id { get; set; }
        public decimal Mbag_Weight { get; set; }
        public int Screen_Id { get; set; }
        public bool Is_Log { get; set; }

    }
}
