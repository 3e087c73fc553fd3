/*
 * Holds one advice record as plain properties. Origin_Id, Courier_Id, Dest_Id and Client_Id are
 * strings here, while Id and User_Id are ints, so matching them against int ids needs parsing.
 */
using System;

namespace OMSDataSync.Models
{
    public class ShipperAdviceModel
    {
        public int Id { get; set; }
        public string CN_Number { get; set; }
        public string Origin_Id { get; set; }
        public string Courier_Id { get; set; }
        /// <summary>
        /// Dates and times are split: Cour_Date and Created_Date are DateTime values, while
        /// Cour_Time and Created_Time are separate strings. Combining each pair into one moment is
        /// left to callers.
        /// </summary>
        public DateTime Cour_Date { get; set; }
        public string Cour_Time { get; set; }
        public string Dest_Id { get; set; }
        public string Product { get; set; }
        public string Status { get; set; }
        public string Reason { get; set; }
        public string Client_Id { get; set; }
        public string Shipper_Name { get; set; }
        public string Shipper_Mobile { get; set; }
        public string Shipper_Address { get; set; }
        public string Consignee_Name { get; set; }
        public string Consignee_Mobile { get; set; }
        public string Consignee_Address { get; set; }
        public string Shipper_Advice_Status { get; set; }
        public string Shipper_Remarks { get; set; }
        public string Order_Id { get; set; }
        public int User_Id { get; set; }
        public DateTime Created_Date { get; set; }
        public string Created_Time { get; set; }
        public DateTime Modified_Date { get; set; }
        public string Remarks { get; set; }
        public string Station_Id { get; set; }
        public DateTime Activity { get; set; }
        public DateTime Last_Updated_On { get; set; }
    }
}
