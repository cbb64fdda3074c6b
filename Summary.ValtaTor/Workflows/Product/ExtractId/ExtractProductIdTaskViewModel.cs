/*
 * Editor model for ExtractProductIdTask's Key, Field and Value text, none of which is marked
 * Required.
 */
using System.ComponentModel.DataAnnotations;

namespace Summary.ValtaTor.Workflows.Product.ExtractId
{
    public class ExtractProductIdTaskViewModel
    {
        public string Key { get; set; }
        public string Field { get; set; }
        public string Value { get; set; }
    }
}
