/*
 * Describes one file entry as mutable properties; FileSize and lut are doubles, so both can hold
 * fractional values, and the code fixes no unit for either.
 */
using System;

namespace OMSDataSync.Models
{
    public class FileDetailsModel
    {
        public string FileName { get; set; }
        public double FileSize { get; set; }
        public string ParentFolder { get; set; }
        public string Version { get; set; }
        public DateTime CreateDate { get; set; }
        public double lut { get; set; }
        public int Branch_Id { get; set; }
        public DateTime Activity { get; set; }
    }
}
