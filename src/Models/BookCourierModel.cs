/*
 * Holds one booking issue record as plain auto-properties: the CN range bounds, origin barcode,
 * book type, issue date and time, origin, courier, user, branch and mail number, with Is_Deleted
 * and Sync flags and a Lut value.
 */
using System;

namespace OMSDataSync.Models
{
    public class BookCourierModel
    {
        /// <summary>
        /// Both range bounds are long, so CN numbers beyond the int range fit.
        /// </summary>
        public long Start_Cn_Range { get; set; }
        public long End_Cn_Range { get; set; }
        public string Origin_Barcode { get; set; }
        public string Cn_Number { get; set; }
        public int Book_Type_Id { get; set; }
        public string Book_Type_Code { get; set; }
        public string Book_Type_Old { get; set; }
        public int Book_For_Id { get; set; }
        public DateTime Issue_Date { get; set; }
        public string Issue_Time { get; set; }
        public int Origin_Id { get; set; }
        public string Status { get; set; }
        public int Courier_Id { get; set; }
        public int User_Id { get; set; }
        public string Remarks { get; set; }
        public int Mail_No { get; set; }
        public int Branch_Id { get; set; }
        public string Cour_Code { get; set; }
        public string Cour_Name { get; set; }
        public bool Is_Deleted { get; set; }
        public bool Sync { get; set; }
        public long Lut { get; set; }
        public int Via_Procedure { get; set; }
        /// <summary>
        /// Activity is a string here rather than the DateTime used by most other models.
        /// </summary>
        public string Activity { get; set; }
    }
}
