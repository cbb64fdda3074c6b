/*
 * Invoice create request: inherited connection fields, header and shipping fields as strings,
 * discount and shipping-handling amounts, extra properties, and a list of detail lines.
 */
using Summary.ValtaTor.Models.Workflows.BaseModel;
using System.Collections.Generic;

namespace Summary.ValtaTor.Models.Workflows.Invoice.Create
{
    public class CreateInvoiceRequestInfo : BaseRequestModel
    {
        public string Subject { get; set; }
        public string Contact_Id { get; set; }
        public string InvoiceStatus { get; set; }
        public string Assigned_User_Id { get; set; }

        public string Ship_Street { get; set; }
        public string Ship_City { get; set; }
        public string Ship_State { get; set; }
        public string Ship_Code { get; set; }

        public string HdnDiscountAmount { get; set; }
        public string HdnS_H_Amount { get; set; }

        /// <summary>
        /// ExProperties holds object values here, unlike the update model, whose extras are
        /// strings.
        /// </summary>
        public Dictionary<string, object> ExProperties { get; set; }
        public List<InvoiceDetailsRequestInfo> Details { get; set; }
    }
}
