/*
 * Holds one booked COD packet as plain auto-properties. It covers the packet id and CN, pieces,
 * weight and collect amount, origin and destination city ids, and the shipper and receiver contact
 * details. It also carries company, client and account references, return location and address,
 * and the creation and booking dates.
 */
using System;

namespace OMSDataSync.Models
{
    public class CODModel
    {
        public long Booked_Packet_Id { get; set; }
        public string Cn_Number { get; set; }
        public int Booked_Packet_No_Piece { get; set; }
        /// <summary>
        /// Booked_Packet_Weight is a long and can only hold whole numbers, unlike the double weight
        /// in CODDropBoxModel.
        /// </summary>
        public long Booked_Packet_Weight { get; set; }
        /// <summary>
        /// Collect_amount is a decimal, while CODDropBoxModel keeps its collect amount as a double.
        /// </summary>
        public decimal Collect_amount { get; set; }
        public int Origin_City_Id { get; set; }
        public int Dest_City_Id { get; set; }
        public string Shipment_Name_Eng { get; set; }
        public string Shipment_Phone { get; set; }
        public string Shipment_Address { get; set; }
        public string Consignment_Name_Eng { get; set; }
        public string Consignment_Phone { get; set; }
        public string Consignment_Address { get; set; }
        public DateTime Date_Created { get; set; }
        public int Shipment_Type_Id { get; set; }
        public bool Vendor_Flg { get; set; }
        public long Company_Id { get; set; }
        public string Client_Id { get; set; }
        public string Return_Location { get; set; }
        public string Return_Address { get; set; }
        public string AccountNumber { get; set; }
        public string Booked_Packet_Order_Id { get; set; }
        public DateTime Book_date { get; set; }
    }
}
