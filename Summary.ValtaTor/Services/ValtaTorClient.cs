/*
 * Holds one RestClient built on the configured host and shares it with the services. Before a
 * request they either call ApplyAuthenticate, which sets HTTP basic authentication from the
 * configured user name and password, or call GetTokenAsync to obtain a session token from the Auth
 * module.
 */
using Microsoft.Extensions.Options;
using RestSharp;
using RestSharp.Authenticators;
using Summary.ValtaTor.Models.ValtaTorModelResponse;
using Summary.ValtaTor.Settings;
using System;
using System.Threading.Tasks;

namespace Summary.ValtaTor.Services
{
    public class ValtaTorClient : IValtaTorClient
    {
        private readonly RestClient _client;
        private readonly ValtaTorSettings _settings;

        public RestClient Client
        {
            get
            {
                return _client;
            }
        }

        public void ApplyAuthenticate()
        {
            // Each call replaces the authenticator on the shared client, and it stays in force for
            // every later request sent through that client, token requests included.
            _client.Authenticator = new HttpBasicAuthenticator(_settings.UserName, _settings.Password);
        }

        public ValtaTorClient(IOptions<ValtaTorSettings> options)
        {
            _settings = options.Value;
            _client = new RestClient(options.Value.HostAddress);
        }

        public async Task<string> GetTokenAsync()
        {
            // Uses the user key when one is set; otherwise it logs in with the user name and
            // password. Each value is URL-encoded, so reserved characters such as & or + reach the
            // server as typed.
            var queryParameters = string.IsNullOrWhiteSpace(_settings.UserKey) ? $"login={Uri.EscapeDataString(_settings.UserName)}&password={Uri.EscapeDataString(_settings.Password)}" : $"key={Uri.EscapeDataString(_settings.UserKey)}";

            var request = new RestRequest($"{_settings.HostAddress}/modules/LorbelioVT/ws/index.php?module=Auth&{queryParameters}", Method.POST);

            var response = await _client.PostAsync<ValtaTorToken>(request);


            // A response with Success false throws with a fixed message; otherwise Result is
            // returned as the token.
            if (response.Success)
            {
                return response.Result;
            }
            else
            {
                throw new System.NotImplementedException("Token key can't be null or empty.");
            }
        }
    }
}
