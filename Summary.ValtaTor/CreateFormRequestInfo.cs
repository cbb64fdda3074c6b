/*
 * Request for creating a form element: its element type plus extra field name/value pairs.
 */
using System.Collections.Generic;
using Summary.ValtaTor.Models.Workflows.BaseModel;

namespace Summary.ValtaTor
{
    public class CreateFormRequestInfo: BaseRequestModel
    {
        public string ElementType { get; set; }
        public Dictionary<string, string> ExProperties { get; set; }
    }
}
