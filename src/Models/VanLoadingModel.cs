/*
 * Holds van loading rows. VanLoadingModel is the full mutable record for one loaded item, and
 * VanLoadingResult carries a smaller subset of the same fields.
 */
using System;

namespace OMSDataSync.Models
{
    public class VanLoadingModel
    {
        public uint Van_No { get; set; }
        public string Item { get; set; }
        /// <summary>
        /// Short_No is a double, so it accepts fractional values, and integers beyond 2^53 lose
        /// precision.
        /// </summary>
        public double Short_No { get; set; }
        public double Weight { get; set; }
        public int Pcs { get; set; }
        public string Remarks { get; set; }
        public DateTime Dispatch_Date { get; set; }
        public string Dispatch_Time { get; set; }
        public long Trans_Id { get; set; }
        public int Route_Dest_Id { get; set; }
        public double Mbag_Weight { get; set; }
        public int Branch_Id { get; set; }
        public int Item_Origin_Id { get; set; }
        public string Route_Destination { get; set; }
        public int Item_Destination_Id { get; set; }
        public string Item_Destination { get; set; }
        public string Bag_Serial { get; set; }
        public uint Courier_Id { get; set; }
        public bool Sync { get; set; }
        public bool Is_Deleted { get; set; }
        public uint Created_By { get; set; }
        public DateTime Created_Date { get; set; }
        public int Modified_By { get; set; }
        public DateTime Modified_Date { get; set; }
        public DateTime Activity { get; set; }
        public long Lut { get; set; }
        public uint Screen_Id { get; set; }
        /// <summary>
        /// This is a second long transaction id alongside Trans_Id; nothing in this class ties the
        /// two together.
        /// </summary>
        public long Trans_Id_From { get; set; }
        public int Is_Extra { get; set; }
        public string Status { get; set; }
        public bool Is_Log { get; set; }
    }

    public class VanLoadingResult
    {
        public uint Van_No { get; set; }
        /// <summary>
        /// Trans_Id is a double here but a long in VanLoadingModel. Copying from the full model
        /// therefore works implicitly, but copying back needs an explicit cast that truncates any
        /// fraction.
        /// </summary>
        public double Trans_Id { get; set; }
        public int Branch_Id { get; set; }
        public string Item { get; set; }
        public DateTime Created_Date { get; set; }
        public bool Is_Log { get; set; }
    }
}
