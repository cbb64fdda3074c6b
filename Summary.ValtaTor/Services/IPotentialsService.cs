/*
 * Async create and update contract for potentials, taking request info objects.
 */
using System.Threading.Tasks;

namespace Summary.ValtaTor.Services
{
    public interface IPotentialsService
    {
        Task CreateAsync(CreatePotentialsRequestInfo model);
        Task UpdateAsync(UpdatePotentialsRequestInfo model);
    }
}
