/*
 * Describes a route header together with a list of its ordered stops.
 */
using System.Collections.Generic;

namespace OMSDataSync.Models
{
    public class RouteModel
    {
        public int Route_Id { get; set; }
        public string Route_Code { get; set; }
        public string Route_Desc { get; set; }
        public string Route_Mode { get; set; }
        public int Route_Type { get; set; }
        public int Route_Origin_Id { get; set; }
        public string Route_Short_Origin { get; set; }
        public string Route_Origin { get; set; }
        public int Route_Dest_Id { get; set; }
        public string Route_Short_Dest { get; set; }
        public string Route_Destination { get; set; }
        public uint User_Id { get; set; }
        public long Lut { get; set; }
        public bool Is_Deleted { get; set; }
        /// <summary>
        /// The list is null unless assigned. Each RouteDetailsModel repeats Route_Id, and nothing
        /// keeps that id equal to the parent's.
        /// </summary>
        public List<RouteDetailsModel> Route_Detail { get; set; }
    }

    public class RouteDetailsModel
    {
        public int Route_Id { get; set; }
        /// <summary>
        /// The stop order is carried only as a number. The list is not sorted by it, so code that
        /// needs the stop sequence has to order by this field.
        /// </summary>
        public int Route_Ord { get; set; }
        public int Stop_Over_Loc_Id { get; set; }
        public string Stop_Over_Loc_Short { get; set; }
        public string Stop_Over_Type { get; set; }
    }
}
