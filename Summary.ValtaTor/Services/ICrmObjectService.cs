/*
 * Contract for generic record work: updating one extended field, testing whether a record exists,
 * and fetching an id.
 */
using System.Threading.Tasks;

namespace Summary.ValtaTor.Services
{
    public interface ICrmObjectService
    {
        Task UpdateExtendedPropertyAsync(string filter, string key, string field, string value);
        /// <summary>
        /// IsExistAsync takes an object value, while GetIdAsync takes a string.
        /// </summary>
        Task<bool> IsExistAsync(string entity, string key, object value);
        Task<string> GetIdAsync(string entity, string key, string value);
    }
}
