/*
 * Holds one van and its open state as mutable properties.
 */
using System;

namespace OMSDataSync.Models
{
    public class VanModel
    {
        public int Van_No { get; set; }
        public string Van_Name { get; set; }
        public int Branch_Id { get; set; }
        public string Van_Type { get; set; }
        public string Reg_No { get; set; }
        public long Trans_Id { get; set; }
        public DateTime Open_Date { get; set; }
        public int Route_Id { get; set; }
        public bool Is_Open { get; set; }
        public bool Is_Deleted { get; set; }
        public int Van_Model { get; set; }
        public int User_Id { get; set; }
        /// <summary>
        /// Created_Date is a string here and Lut is a double, while Open_Date is a DateTime;
        /// nothing converts between them.
        /// </summary>
        public string Created_Date { get; set; }
        public double Lut { get; set; }
    }
}
