/*
 * Contract for creating a form from a request model, returning a string result.
 */
using Summary.ValtaTor.Models.ValtaTorModelResponse;
using System.Threading.Tasks;

namespace Summary.ValtaTor.Services
{
    public interface IFormService
    {
        Task<string> CreateAsync(CreateFormRequestInfo model);
    }
}
