/*
 * Contract for invoice writes: update returns nothing, while create returns an InvoiceModel whose
 * Id arrives with its x prefix removed.
 */
using Summary.ValtaTor.Models.ValtaTorModelResponse;
using Summary.ValtaTor.Models.Workflows.Invoice.Create;
using Summary.ValtaTor.Models.Workflows.Invoice.Update;
using System.Threading.Tasks;

namespace Summary.ValtaTor.Services
{
    public interface IInvoiceService
    {
        Task UpdateAsync(UpdateInvoiceRequestInfo model);
        Task<InvoiceModel> CreateAsync(CreateInvoiceRequestInfo model);
    }
}
