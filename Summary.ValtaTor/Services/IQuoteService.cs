/*
 * Async contract to create, update and read quote details.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Summary.ValtaTor.Services
{
    public interface IQuoteService
    {
        Task CreateAsync(CreateQuoteRequestInfo model);
        /// <summary>
        /// Update takes the quote id plus string key-value pairs.
        /// </summary>
        Task UpdateAsync(string quoteId, Dictionary<string, string> extendedValues);
        Task<Dictionary<string, object>> ExtractDetailsAsync(string quoteId);
    }
}
