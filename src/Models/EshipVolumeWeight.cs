/*
 * Holds one dimension and weight entry per record as plain mutable properties.
 */
using System;

namespace OMSDataSync.Models
{
    public class EshipVolumeWeight
    {
        public long Record_Id { get; set; }
        public string Cn_Number { get; set; }
        public double Ship_Length { get; set; }
        public double Ship_Width { get; set; }
        public double Ship_Height { get; set; }
        public string Ship_Content { get; set; }
        public int Created_By { get; set; }
        public DateTime Date_Created { get; set; }
        public bool Is_Delete { get; set; }
        public long Lut { get; set; }
        public bool Transmission_Flag { get; set; }
        /// <summary>
        /// This value is stored alongside the three dimensions but is not computed from them here.
        /// A caller that changes Ship_Length, Ship_Width or Ship_Height has to update it
        /// separately.
        /// </summary>
        public double Ship_Vol_Weight { get; set; }
        public double Ship_Measure_Weight { get; set; }
        public int Pcs { get; set; }
    }
}
