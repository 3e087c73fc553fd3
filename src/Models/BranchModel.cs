/*
 * Holds one branch record as plain auto-properties: names and codes, province, zone, area and
 * region, the billing station, bag routing values for P and M bags with their transit types, and
 * Lut and Is_Deleted.
 */
namespace OMSDataSync.Models
{
    public class BranchModel
    {
        public int Branch_Id { get; set; }
        public string Branch_Name { get; set; }
        public string Barcode { get; set; }
        public string Province { get; set; }
        public string Zone { get; set; }
        public string Branch_Code { get; set; }
        public string Branch_Type { get; set; }
        public string Area { get; set; }
        public string Region { get; set; }
        public string Billing_Station { get; set; }
        public string Billing_Code { get; set; }
        public int Billing_Branch_Id { get; set; }
        /// <summary>
        /// Lut is a double here, while several dispatch models keep it as a long.
        /// </summary>
        public double Lut { get; set; }
        public string Branch { get; set; }
        public string Branch_Pbag { get; set; }
        public string P_Transit_Type { get; set; }
        public string Branch_Mbag { get; set; }
        public string M_Transit_Type { get; set; }
        /// <summary>
        /// Is_Deleted is a bool, not the int flag used in ArrivalModel and DispatchModel.
        /// </summary>
        public bool Is_Deleted { get; set; }
    }
}
