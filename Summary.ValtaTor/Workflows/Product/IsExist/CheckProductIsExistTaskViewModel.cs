/*
 * Editor model holding CheckProductIsExistTask's Filter text, with no validation attributes.
 */
using System.ComponentModel.DataAnnotations;

namespace Summary.ValtaTor.Workflows.Product.IsExist
{
    public class CheckProductIsExistTaskViewModel
    {
        public string Filter { get; set; }
    }
}
