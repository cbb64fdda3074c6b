/*
 * Exposes a RestSharp client, a step to authenticate it, and token retrieval.
 */
using System.Threading.Tasks;
using RestSharp;

namespace Summary.ValtaTor.Services
{
    public interface IValtaTorClient
    {
        RestClient Client { get; }
        void ApplyAuthenticate();
        Task<string> GetTokenAsync();
    }
}
