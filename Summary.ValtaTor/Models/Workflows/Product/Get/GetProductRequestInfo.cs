/*
 * Product lookup request: connection fields plus the bare ProductId, which the service prefixes
 * with 14x.
 */
using Summary.ValtaTor.Models.Workflows.BaseModel;

namespace Summary.ValtaTor.Models.Workflows.Product.Get
{
    public class GetProductRequestInfo : BaseRequestModel
    {
        public string ProductId { get; set; }
    }
}
