/*
 * Common reply base: a single Success flag that callers test before trusting any Result.
 */
namespace Summary.ValtaTor.Models.ValtaTorModelResponse
{
    public class ValtaTorBaseResponse
    {
        public bool Success { get; set; }
    }
}
