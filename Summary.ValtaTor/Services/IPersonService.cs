/*
 * Same async contract shape as organizations, applied to person records with person DTOs.
 */
using System.Threading.Tasks;
using Summary.ValtaTor.Models.Workflows.Person.Create;
using Summary.ValtaTor.Models.Workflows.Person.Update;

namespace Summary.ValtaTor.Services
{
    public interface IPersonService
    {
        Task<bool> IsExistAsync(string key, string value);
        Task<string> GetIdAsync(string field, string value);
        /// <summary>
        /// Create yields a string; UpdateAsync returns no value.
        /// </summary>
        Task<string> CreateAsync(CreatePersonRequestDto model);
        Task UpdateAsync(UpdatePersonRequestDto dto);
    }
}
