/*
 * Request shapes for potentials. The create and update requests share every field of the abstract
 * base, and only the update request adds the Id of the record to change.
 */
using System.Collections.Generic;
using Summary.ValtaTor.Models.Workflows.BaseModel;

namespace Summary.ValtaTor
{
    public abstract class PotentialsRequestInfo: BaseRequestModel
    {
        public string PotentialName { get; set; }
        public string ClosingDate { get; set; }
        public string Sales_Stage { get; set; }
        public string Assigned_User_Id { get; set; }
        public Dictionary<string, string> ExProperties { get; set; }

    }

    public class UpdatePotentialsRequestInfo : PotentialsRequestInfo
    {
        public string Id { get; set; }
    }

    public class CreatePotentialsRequestInfo : PotentialsRequestInfo
    {
    }
}
