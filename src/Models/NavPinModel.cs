/*
 * Holds one dated per-branch entry, with Encrypted_Code kept as an opaque string.
 */
using System;

namespace OMSDataSync.Models
{
    public class NavPinModel
    {
        public DateTime Pin_Date { get; set; }
        public int Branch_Id { get; set; }
        public string Encrypted_Code { get; set; }
        public double Lut { get; set; }
    }
}
