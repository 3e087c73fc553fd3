/*
 * Holds one user account with its role and city assignments as mutable properties.
 */
using System.Collections.Generic;

namespace OMSDataSync.Models
{
    public class UserModel
    {
        public uint User_Id { get; set; }
        public string User_Name { get; set; }
        public string User_Password { get; set; }
        public uint User_Type_Id { get; set; }
        public uint Role_Id { get; set; }
        public bool Is_Active { get; set; }
        public string Role_Name { get; set; }
        public uint Default_City_Id { get; set; }
        public string Default_City { get; set; }
        public string Default_Short_City { get; set; }
        public string User_Email { get; set; }
        public uint Department_ID { get; set; }
        /// <summary>
        /// Two city representations sit side by side: this List&lt;string&gt;, which is null until
        /// assigned, and the Other_City_Ids string. Nothing here keeps the two in step.
        /// </summary>
        public List<string> List_Of_Cities_Id { get; set; }
        public string Other_City_Ids { get; set; }
        /// <summary>
        /// Created_Date and Modified_Date are strings rather than DateTime, so no format is
        /// enforced.
        /// </summary>
        public string Created_Date { get; set; }
        public int Created_By { get; set; }
        public string Modified_Date { get; set; }
        public int Modified_By { get; set; }
        public long Lut { get; set; }
    }
}
