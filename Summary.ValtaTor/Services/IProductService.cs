/*
 * Async create, update and lookup contract for product records.
 */
using System.Threading.Tasks;
using Summary.ValtaTor.Models.Workflows.Product.Create;
using Summary.ValtaTor.Models.Workflows.Product.Update;

namespace Summary.ValtaTor.Services
{
    public interface IProductService
    {
        Task CreateAsync(CreateProductRequestInfo model);
        Task UpdateAsync(UpdateProductRequestInfo model);
        Task<bool> IsExistAsync(string filter);
        /// <summary>
        /// Host, username and user key are passed per call; the id is a long.
        /// </summary>
        Task<long> GetIdAsync(string field, string value, string host, string username, string userKey);
    }
}
