/*
 * Product update input; a blank ProductName or Assigned_User_Id is filled from the stored product,
 * and ExProperties receives the outgoing fields.
 */
using Summary.ValtaTor.Models.Workflows.BaseModel;
using System.Collections.Generic;

namespace Summary.ValtaTor.Models.Workflows.Product.Update
{
    public class UpdateProductRequestInfo : BaseRequestModel
    {
        public string Id { get; set; }
        public string ProductName { get; set; }
        public string Assigned_User_Id { get; set; }
        public Dictionary<string, string> ExProperties { get; set; }
    }
}
