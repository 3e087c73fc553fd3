/*
 * Holds one courier receive record as plain auto-properties. It covers the CN and its reference,
 * the receive type and book type, the receive date and time, and pieces, dimensions and weights.
 * It also carries route and van, courier and client, origin, destination and station, and
 * instruction and remark text. It ends with mail, user and COD barcode values and the Is_Delete,
 * Sync, Lut, Screen_Id and Is_Log bookkeeping.
 */
using System;

namespace OMSDataSync.Models
{
    public class CourierReceiveModel
    {
        public string CN_Number { get; set; }
        public string CN_Ref { get; set; }
        public int Receive_Type_Id { get; set; }
        public int Book_Type_Id { get; set; }
        public DateTime Receive_Date { get; set; }
        public string Receive_Time { get; set; }
        public int Pcs { get; set; }
        /// <summary>
        /// Length, Width and Height are strings while Weight and Vol_Weight are doubles, so the
        /// dimensions are not numeric values here.
        /// </summary>
        public string Length { get; set; }
        public string Width { get; set; }
        public string Height { get; set; }
        public double Weight { get; set; }
        public double Vol_Weight { get; set; }
        public string Status { get; set; }
        public string Route_Id { get; set; }
        public string Route_Name { get; set; }
        /// <summary>
        /// Van_No is a string here, though the dispatch models keep Van_No as an int.
        /// </summary>
        public string Van_No { get; set; }
        public string Van_Name { get; set; }
        public uint Courier_Id { get; set; }
        public string Cour_Code { get; set; }
        public string Cour_Name { get; set; }
        /// <summary>
        /// Client_Id is a nullable int so a receive without a client can hold null, while Origin_Id
        /// and Dest_Id default to zero.
        /// </summary>
        public int? Client_Id { get; set; }
        public string Client_Name { get; set; }
        public int Origin_Id { get; set; }
        public string Origin { get; set; }
        public string Origin_Short_Name { get; set; }
        public int Dest_Id { get; set; }
        public string Dest_Short_Name { get; set; }
        public string Destination { get; set; }
        public string Amount { get; set; }
        public int Branch_Id { get; set; }
        public int Station_Id { get; set; }
        public string Station_Short_Name { get; set; }
        public string Station { get; set; }
        public string Flyer_No { get; set; }
        public string Ref_No { get; set; }
        public bool Chk_Bh { get; set; }
        public bool Chk_Cnic { get; set; }
        public string Special_Instruction { get; set; }
        public string Handling_Instruction { get; set; }
        public string Remarks { get; set; }
        public uint Mail_No { get; set; }
        public int User_Id { get; set; }
        public string COD_Barcode { get; set; }
        public string Short_Cn { get; set; }
        /// <summary>
        /// The delete flag is named Is_Delete here and is a bool.
        /// </summary>
        public bool Is_Delete { get; set; }
        public bool Sync { get; set; }
        public DateTime Activity { get; set; }
        public long Lut { get; set; }
        public int Screen_Id { get; set; }
        public bool Is_Log { get; set; }
    }
}
