/*
 * Reply that adds one InvoiceModel as Result to the inherited Success flag.
 */
namespace Summary.ValtaTor.Models.ValtaTorModelResponse
{
    public class InvoiceResponseModel : ValtaTorBaseResponse
    {
        public InvoiceModel Result { get; set; }
    }
}
