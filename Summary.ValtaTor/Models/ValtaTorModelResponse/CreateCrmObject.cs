/*
 * Create reply carrying only Success, which ProductService.CreateAsync checks before returning.
 */
namespace Summary.ValtaTor.Models.ValtaTorModelResponse
{
    public class CreateCrmObject
    {
        public bool Success { get; set; }
    }
}
