/*
 * Holds one lookup entry; Is_Deleted is an int rather than a bool, so any integer is accepted.
 */
namespace OMSDataSync.Models
{
    public class InstructionModel
    {
        public int Id { get; set; }
        public string Short_Code { get; set; }
        public string Name { get; set; }
        public int Is_Deleted { get; set; }
        public long Lut { get; set; }
    }
}
