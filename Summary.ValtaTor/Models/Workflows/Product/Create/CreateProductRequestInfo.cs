/*
 * Product create input; it does not inherit connection fields, so ProductService.CreateAsync takes
 * the host from settings.
 */
namespace Summary.ValtaTor.Models.Workflows.Product.Create
{
    public class CreateProductRequestInfo
    {
        public string Name { get; set; }
        public string Code { get; set; }
        public string UsageUnit { get; set; }
        public string UnitPrice { get; set; }
        public bool IsActive { get; set; }
        public string Stock { get; set; }
        public string Description { get; set; }
    }
}
