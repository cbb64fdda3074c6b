/*
 * Sends queries and updates to the CRM web service under the configured host address. Each public
 * method builds a RestRequest against a fixed path and asks the shared client to apply
 * authentication before sending it. An unsuccessful response becomes an InvalidOperationException.
 * The two query methods embed the caller's value in a quoted query string after doubling any
 * single quotes, and the update method posts a JSON body naming the record id and one field.
 */
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using RestSharp;
using Summary.ValtaTor.Models.ValtaTorModelResponse;
using Summary.ValtaTor.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Summary.ValtaTor.Services
{
    /// <summary>
    /// Calls the CRM's LorbelioVT web service API through the shared client, using the host address
    /// from settings.
    /// </summary>
    public class CrmObjectService : ICrmObjectService
    {
        private readonly IValtaTorClient _client;
        private readonly ValtaTorSettings _settings;
        
        public CrmObjectService(IValtaTorClient client, IOptions<ValtaTorSettings> options)
        {
            _client = client;
            _settings = options.Value;
        }

        public async Task UpdateExtendedPropertyAsync(string filter, string key, string field, string value)
        {
            // The record id is filter and key joined by "x", e.g. "12" and "345" give "12x345",
            // sent as {"element":{"id":"12x345", field: value}}; a field named "id" makes the
            // dictionary initializer throw ArgumentException.
            var uri = _settings.HostAddress + "/modules/LorbelioVT/ws/API/V2/vtiger/default/revise";
            var request = new RestRequest(uri, Method.POST);
            var parameter = new Dictionary<string, string> {
                { "id" , filter + "x" + key},
                { field  , value}
            };
            request.AddJsonBody(JsonConvert.SerializeObject(new Dictionary<string, object>
            {
                { "element" ,  parameter}
            }));
            _client.ApplyAuthenticate();
            var response = await _client.Client.PostAsync<ValtaTorBaseResponse>(request);
            // A null response is reported with its own message; a response with Success false
            // throws a plain InvalidOperationException.
            if (response == null)
                throw new InvalidOperationException("Bad Request 404.");
            if (!response.Success)
                throw new InvalidOperationException();
        }

        public async Task<bool> IsExistAsync(string entity, string key, object value)
        {
            var uri = _settings.HostAddress + "/modules/LorbelioVT/ws/API/V2/vtiger/default/query";
            var request = new RestRequest(uri, Method.GET);
            request.AddParameter("query", $"Select Count(*) from {entity} where {key} = '{EscapeQueryValue(value)}';");
            _client.ApplyAuthenticate();
            var response = await _client.Client.GetAsync<CountOfQueryResult>(request);
            // First throws if the result list is empty; otherwise a count above zero means at
            // least one match.
            if (response.Success)
                return response.Result.First().Count > 0;
            throw new InvalidOperationException();
        }

        public async Task<string> GetIdAsync(string entity, string key, string value)
        {
            var uri = _settings.HostAddress + "/modules/LorbelioVT/ws/API/V2/vtiger/default/query";
            var request = new RestRequest(uri, Method.GET);
            request.AddParameter("query", $"Select id from {entity} where {key} = '{EscapeQueryValue(value)}';");
            _client.ApplyAuthenticate();
            var response = await _client.Client.GetAsync<PersonCrmObjectResponse>(request);

            if (response.Success)
            {
                // Exactly one matching row is required, so missing and ambiguous lookups both
                // throw.
                if (response.Result.Count == 0 || response.Result.Count > 1)
                    throw new InvalidOperationException();
                return response.Result.First().Id;
            }

            throw new InvalidOperationException();
        }

        private static string EscapeQueryValue(object value)
        {
            // Doubles single quotes, e.g. O'Hara becomes O''Hara; a null value yields null, which
            // the interpolation renders as an empty string.
            return value?.ToString()?.Replace("'", "''");
        }
    }
}
