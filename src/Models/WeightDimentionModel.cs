/*
 * Holds one per-item dimension entry. Length, Width and Hight are ints, so fractional measurements
 * cannot be stored, and Vol_Weight is a double that nothing here computes from them.
 */
using System;

namespace OMSDataSync.Models
{
    public class WeightDimentionModel
    {
        public string CN_Number { get; set; }
        public int Pcs { get; set; }
        public int Length { get; set; }
        public int Width { get; set; }
        public int Hight { get; set; }
        public double Vol_Weight { get; set; }
        public string Status { get; set; }
        public int Branch_Id { get; set; }
        public DateTime Activity_Date { get; set; }
        public string Activity_Time { get; set; }
        public bool Is_Deleted { get; set; }
    }
}
