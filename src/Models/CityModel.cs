/*
 * Holds one city record as plain auto-properties: names, province and zone, the city ids used for
 * P bags, M bags and mixed bags with their transit or mix types, barcode, city type, Lut and
 * Is_Deleted.
 */
namespace OMSDataSync.Models
{
    public class CityModel
    {
        public int City_Id { get; set; }
        public string City_Name { get; set; }
        public string City_Short_Name { get; set; }
        public string Province { get; set; }
        public string Zone { get; set; }
        /// <summary>
        /// City_Id_Pbag, City_Id_Mbag and City_Id_Mix are ints, so a missing link reads as zero.
        /// </summary>
        public int City_Id_Pbag { get; set; }
        public string P_Transit_Type { get; set; }
        public int City_Id_Mbag { get; set; }
        public int City_Id_Mix { get; set; }
        public string M_MIX_Type { get; set; }
        public string M_Transit_Type { get; set; }
        public string Barcode { get; set; }
        public string City_Type { get; set; }
        public double Lut { get; set; }
        public bool Is_Deleted { get; set; }
    }
}
