/*
 * Request for creating a quote, filled by the create-quote workflow task. ExProperties holds extra
 * field name/value pairs beyond the fixed fields.
 */
using Summary.ValtaTor.Models.Workflows.BaseModel;
using System.Collections.Generic;

namespace Summary.ValtaTor
{
    public class CreateQuoteRequestInfo : BaseRequestModel
    {
        public string Subject { get; set; }
        public string AccountId { get; set; }
        public string QuoteStage { get; set; }
        public string Assigned_User_Id { get; set; }
        public string Ship_Street { get; set; }
        public string Bill_Street { get; set; }
        public Dictionary<string, string> ExProperties { get; set; }

    }
}
