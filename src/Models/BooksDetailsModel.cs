/*
 * Holds one book order record as plain auto-properties. It covers the order, the book type and CN
 * range, quantity and denomination, status, and the stock, origin and courier assignment steps,
 * each with its own date, plus audit fields for branch, creator and modifier.
 */
using System;

namespace OMSDataSync.Models
{
    public class BooksDetailsModel
    {
        public long Order_No { get; set; }
        public DateTime Order_Date { get; set; }
        public int Order_Type_Id { get; set; }
        public string Order_Type { get; set; }
        public int Book_Type_Id { get; set; }
        public string Book_Type { get; set; }
        /// <summary>
        /// The range bounds and Book_Qty are long, so values beyond the int range fit.
        /// </summary>
        public long Start_Cn_Range { get; set; }
        public long End_Cn_Range { get; set; }
        public int Denom { get; set; }
        public long Book_Qty { get; set; }
        public string Status { get; set; }
        public string Status_Updated { get; set; }
        public string Province { get; set; }
        public DateTime Stock_Receive_Date { get; set; }
        public uint Origin_City_Id { get; set; }
        public string Origin_City { get; set; }
        /// <summary>
        /// These assignment dates are non-nullable DateTime, so an unset value reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime Origin_Assign_Date { get; set; }
        public string Origin_Barcode { get; set; }
        public string POD { get; set; }
        public int Courier_Id { get; set; }
        public string Cour_Code { get; set; }
        public string Cour_Name { get; set; }
        public DateTime Cour_Assign_Date { get; set; }
        public DateTime Activity { get; set; }
        public long Lut { get; set; }
        public uint Branch_Id { get; set; }
        public uint Created_By { get; set; }
        public uint Modified_By { get; set; }
        public int Product_For_Id { get; set; }
    }
}
