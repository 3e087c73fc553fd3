/*
 * Carries one booking record as a flat set of public get/set auto-properties with no constructor,
 * validation or behavior, so every value is whatever the caller assigns. Unassigned members keep
 * CLR defaults: strings are null, numbers are 0, bools are false and DateTime fields are
 * DateTime.MinValue. Shipper and consignee details sit in parallel groups of fields. The charge
 * amounts are separate doubles, and no total is computed here.
 */
using System;

namespace OMSDataSync.Models
{
    public class EShipBookingModel
    {
        public int booking_id { get; set; }
        public string CN_NUMBER { get; set; }
        public string Reference_No { get; set; }
        public DateTime booking_date { get; set; }
        public string master_product { get; set; }
        public int product_id { get; set; }
        /// <summary>
        /// Any code that reads or sets this property must use the name exactly as spelled,
        /// servcie_id.
        /// </summary>
        public int servcie_id { get; set; }
        public string service_name { get; set; }
        public int DetailEmailNotifyId { get; set; }
        public string DetailEmailNotifyText { get; set; }
        public int payment_id { get; set; }
        public int client_id { get; set; }
        public int origin_country_id { get; set; }
        public int origin_city_id { get; set; }
        public string origin_city_name { get; set; }
        public int destination_country_id { get; set; }
        public int destination_city_id { get; set; }
        public string destination_city_name { get; set; }
        /// <summary>
        /// This is a double, so a fractional piece count such as 1.5 is accepted, and nothing here
        /// limits it to whole numbers.
        /// </summary>
        public double pcs { get; set; }
        public double weight { get; set; }
        public string packet_contents { get; set; }
        public int shipper_address_type { get; set; }
        public string shipper_name { get; set; }
        public string shipper_company { get; set; }
        public string shipper_address1 { get; set; }
        public string shipper_address2 { get; set; }
        public string shipper_address3 { get; set; }
        public int shipper_sim_carrier { get; set; }
        public string shipper_cell { get; set; }
        public string shipper_phone { get; set; }
        public string shipper_province { get; set; }
        public string shipper_cnic { get; set; }
        public string shipper_email_address { get; set; }
        public int consignee_address_type { get; set; }
        public string consignee_name { get; set; }
        public string consignee_company { get; set; }
        public string consignee_address1 { get; set; }
        public string consignee_address2 { get; set; }
        public string consignee_address3 { get; set; }
        public int consignee_sim_carrier { get; set; }
        public string consignee_cell { get; set; }
        public string consignee_phone { get; set; }
        /// <summary>
        /// The consignee province is an int while shipper_province is a string, so copying one into
        /// the other needs a conversion.
        /// </summary>
        public int consignee_province { get; set; }
        /// <summary>
        /// As an int, a postal code loses its leading zeros: "04500" parsed into it is stored as
        /// 4500.
        /// </summary>
        public int consignee_postalcode { get; set; }
        public string consignee_cnic { get; set; }
        public string consignee_email_address { get; set; }
        /// <summary>
        /// The charge fields are independent doubles, and this class derives no sum, tax or
        /// discount from them. Binary doubles can carry rounding error; for example, 0.1 + 0.2
        /// gives 0.30000000000000004.
        /// </summary>
        public double base_rate { get; set; }
        public double service_charges { get; set; }
        public double vas_charges { get; set; }
        public double raf_charges { get; set; }
        public double other_charges { get; set; }
        public double mtd_charges { get; set; }
        public double partner_amount { get; set; }
        public double partner_comission { get; set; }
        public double declare_value { get; set; }
        public double premimum_amount { get; set; }
        public int insured_items { get; set; }
        public double fuel_charges { get; set; }
        public double gst_amount { get; set; }
        public double discount_type { get; set; }
        public double discount_percent { get; set; }
        public double discount_amount { get; set; }
        public string mtd_date { get; set; }
        public string mtd_time_slot { get; set; }
        public int user_id { get; set; }
        public int booking_route { get; set; }
        public DateTime create_date { get; set; }
        public bool transmission_flag { get; set; }
        public string latitude { get; set; }
        public string longitude { get; set; }
        public long Lut { get; set; }
    }
}
