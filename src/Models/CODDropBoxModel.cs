/*
 * Holds one COD drop box entry as plain auto-properties. It covers the packet CN, the receiver and
 * shipper names, phones and addresses, the collect amount, weight, pieces and status, and the
 * city, company and client references. It also records flyer, staff, loadsheet and transmission
 * details.
 */
using System;

namespace OMSDataSync.Models
{
    public class CODDropBoxModel
    {
        public long Id { get; set; }
        public string Booked_Packet_Cn { get; set; }
        public DateTime Created_Date { get; set; }
        public string Created_Time { get; set; }
        public string Consignment_Name_Eng { get; set; }
        public string Consignment_Phone { get; set; }
        public string Consignment_Address { get; set; }
        /// <summary>
        /// Shipper_Id, Destination_City_Id, Company_Id, Client_Id, Origin_City_Id and
        /// Express_City_Id are strings here, whereas CODModel stores city and company ids as
        /// numbers.
        /// </summary>
        public string Shipper_Id { get; set; }
        public string Shipment_Name_Eng { get; set; }
        public string Shipment_Phone { get; set; }
        public string Shipment_Address { get; set; }
        /// <summary>
        /// Booked_Packet_Collect_Amount and Booked_Packet_Weight are doubles.
        /// </summary>
        public double Booked_Packet_Collect_Amount { get; set; }
        public DateTime Booked_Packet_Date { get; set; }
        public string Destination_City_Id { get; set; }
        public string Company_Id { get; set; }
        public string Client_Id { get; set; }
        public string Booked_Packet_Order_Id { get; set; }
        public string Origin_City_Id { get; set; }
        public int Booked_Packet_Status { get; set; }
        public double Booked_Packet_Weight { get; set; }
        public int Booked_Packet_No_Piece { get; set; }
        public int Shipment_Type_Id { get; set; }
        public string Flyer_No { get; set; }
        public string Ec_Number { get; set; }
        public string Staff_Id { get; set; }
        public string Express_City_Id { get; set; }
        public string Special_Instruction { get; set; }
        public string Transmission_Status { get; set; }
        /// <summary>
        /// Transmission_Date is a non-nullable DateTime, so an entry that was never transmitted
        /// still holds DateTime.MinValue.
        /// </summary>
        public DateTime Transmission_Date { get; set; }
        public string Loadsheet_Id { get; set; }
        public string Screen_Type { get; set; }

    }
}
