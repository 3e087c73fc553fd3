/*
 * Holds one courier record as plain auto-properties: code and name, city and branch, courier type,
 * employee number, two mobiles, address, user, status, Lut and Is_Deleted.
 */
namespace OMSDataSync.Models
{
    public class CourierModel
    {
        /// <summary>
        /// Courier_Id is unsigned, whereas ArrivalModel and DispatchModel keep Courier_Id as a
        /// string.
        /// </summary>
        public uint Courier_Id { get; set; }
        public string Cour_Code { get; set; }
        public string Cour_Name { get; set; }
        public int City_Id { get; set; }
        public string City_Name { get; set; }
        public int Branch_Id { get; set; }
        public string Branch_Name { get; set; }
        public int Cour_Type_Id { get; set; }
        public string Cour_Type { get; set; }
        public string Emp_No { get; set; }
        public string Mobile_1 { get; set; }
        public string Mobile_2 { get; set; }
        public string Cour_Address { get; set; }
        public int User_Id { get; set; }
        public string Status { get; set; }
        public double Lut { get; set; }
        public bool Is_Deleted { get; set; }
    }
}
