/*
 * Invoice update request naming the record by Id, with the same header and shipping fields as
 * creation and string-valued extra properties.
 */
using Summary.ValtaTor.Models.Workflows.BaseModel;
using System.Collections.Generic;

namespace Summary.ValtaTor.Models.Workflows.Invoice.Update
{
    public class UpdateInvoiceRequestInfo : BaseRequestModel
    {
        /// <summary>
        /// Id is a plain string here; unlike InvoiceModel, it is not cut at an x when set.
        /// </summary>
        public string Id { get; set; }
        public string Subject { get; set; }
        public string Contact_Id { get; set; }
        public string InvoiceStatus { get; set; }
        public string Assigned_User_Id { get; set; }
        public string Ship_Street { get; set; }
        public string Ship_City { get; set; }
        public string Ship_State { get; set; }
        public string Ship_Code { get; set; }
        public Dictionary<string, string> ExProperties { get; set; }
    }
}
