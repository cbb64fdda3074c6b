/*
 * Async contract for looking up, creating and updating organization records.
 */
using System.Threading.Tasks;
using Summary.ValtaTor.Models.Workflows.Organization.Create;
using Summary.ValtaTor.Models.Workflows.Organization.Update;

namespace Summary.ValtaTor.Services
{
    public interface IOrganizationService
    {
        /// <summary>
        /// Both lookups take a field name plus the value to match against it.
        /// </summary>
        Task<bool> IsExistAsync(string key, string value);
        Task<string> GetIdAsync(string field, string value);
        Task<string> CreateAsync(CreateOrganizationRequestDto model);
        Task UpdateAsync(UpdateOrganizationRequestDto dto);
    }
}
