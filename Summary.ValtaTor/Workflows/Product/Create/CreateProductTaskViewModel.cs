/*
 * Holds the editor's expression text for each CreateProductTask input. Name, UnitType, BasePrice
 * and Stock are Required, while Code, IsActive and Description are optional.
 */
using System.ComponentModel.DataAnnotations;

namespace Summary.ValtaTor.Workflows.Product.Create
{
    public class CreateProductTaskViewModel
    {
        [Required]
        public string Name { get; set; }
        public string Code { get; set; }
        [Required]
        public string UnitType { get; set; }
        [Required]
        public string BasePrice { get; set; }
        public string IsActive { get; set; }
        [Required]
        public string Stock { get; set; }
        public string Description { get; set; }
    }
}
