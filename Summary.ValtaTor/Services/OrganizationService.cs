/*
 * Checks for, looks up, creates and updates Accounts records on the CRM web service through the
 * shared IValtaTorClient. The two query methods build a select over Accounts from a stripped field
 * name and an escaped value, set basic authentication on the shared RestClient, and read the
 * result. CreateAsync instead fetches a session token and passes it as a query parameter.
 * UpdateAsync sends a revise request with basic authentication. A response whose Success is false
 * always ends in a NotImplementedException.
 */
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using RestSharp;
using Summary.ValtaTor.Models.ValtaTorModelResponse;
using Summary.ValtaTor.Models.Workflows.Organization.Create;
using Summary.ValtaTor.Models.Workflows.Organization.Update;
using Summary.ValtaTor.Settings;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Summary.ValtaTor.Services
{
    public class OrganizationService : IOrganizationService
    {
        private readonly IValtaTorClient _client;
        private readonly ValtaTorSettings _settings;

        public OrganizationService(IValtaTorClient valtaTorClient, IOptions<ValtaTorSettings> options)
        {
            _client = valtaTorClient;
            _settings = options.Value;
        }

        public async Task<bool> IsExistAsync(string key, string value)
        {
            var request = new RestRequest($"{_settings.HostAddress}/modules/LorbelioVT/ws/API/V2/vtiger/default/query", Method.GET);
            // Only the field name is stripped and only the value is quoted: key email1 with value
            // O'Hara gives Select Count(*) from Accounts where email1 = 'O\'Hara';.
            request.AddParameter("query", "Select Count(*) from Accounts where " + SanitizeFieldName(key) + " = '" + EscapeQueryValue(value) + "';");
            // This sets the authenticator on the RestClient that every user of the client shares,
            // so it has to run before the request is sent.
            _client.ApplyAuthenticate();
            var response = await _client.Client.GetAsync<CountOfQueryResult>(request);
            if (response.Success)
            {
                return response.Result.First().Count > 0;
            }
            else
            {
                throw new System.NotImplementedException();
            }
        }

        public async Task<string> GetIdAsync(string field, string value)
        {
            var request = new RestRequest($"{_settings.HostAddress}/modules/LorbelioVT/ws/API/V2/vtiger/default/query", Method.GET);
            request.AddParameter("query", "Select id from Accounts where " + SanitizeFieldName(field) + " = '" + EscapeQueryValue(value) + "';");
            _client.ApplyAuthenticate();
            var response = await _client.Client.GetAsync<OrganizationCrmObjectResponse>(request);
            if (response.Success)
            {
                // Exactly one match is required, and both no match and several matches throw, so a
                // field that is not unique across accounts cannot be used for lookup.
                if (response.Result.Count == 0 || response.Result.Count > 1)
                {
                    throw new System.NotImplementedException();
                }

                return response.Result.First().Id;
            }
            else
            {
                throw new System.NotImplementedException();
            }
        }

        public async Task<string> CreateAsync(CreateOrganizationRequestDto model)
        {
            var token = await _client.GetTokenAsync();

            var request = new RestRequest($"{_settings.HostAddress}/modules/LorbelioVT/ws/index.php", Method.POST, DataFormat.Json);

            request.AddQueryParameter("module", "Accounts");
            request.AddQueryParameter("token", token);

            // The anonymous object takes the model's property names, so its keys go out as
            // AccountName, Phone and so on, not the lower-case names that UpdateAsync uses.
            request.AddJsonBody(new
            {
                model.AccountName,
                model.Phone,
                model.SICCode,
                model.WebSite,
                model.Fax,
                model.TickerSymbol,
                model.OtherPhone,
                model.Email1,
                model.Email2,
                model.BillStreet,
                model.BillCity,
                model.BillState,
                model.BillCode,
                model.BillCountry,
                model.BillPoBox,
                model.Description
            });
          
            var response = await _client.Client.PostAsync<CreateCrmObjectWithResponseKey>(request);

            if (response.Success)
            {
                return response.Result;
            }
            else
            {
                throw new System.NotImplementedException();
            }
        }

        public async Task UpdateAsync(UpdateOrganizationRequestDto dto)
        {
            var request = new RestRequest($"{_settings.HostAddress}/modules/LorbelioVT/ws/API/V2/vtiger/default/revise", Method.POST);

            // These eight entries are always sent, even when their values are null. 11x is put in
            // front of Key, so key 5 is sent as 11x5.
            var parameter = new Dictionary<string, string>
            {
                { "id", $"11x{dto.Key}" },
                { "accountname",dto.AccountName },
                { "siccode", dto.SICCode },
                { "bill_street",  dto.BillStreet},
                { "bill_city", dto.BillCity},
                { "bill_state", dto.BillState },
                { "bill_code", dto.BillCode },
                { "bill_country", dto.BillCountry }
            };

            // Each optional field below is added only when it is non-null, so a null optional
            // field is left out of the request while an empty string is still sent.
            if (dto.Phone != null)
                parameter.Add("phone", dto.Phone);

            if (dto.WebSite != null)
                parameter.Add("website", dto.WebSite);

            if (dto.Fax != null)
                parameter.Add("fax", dto.Fax);

            if (dto.TickerSymbol != null)
                parameter.Add("tickersymbol", dto.TickerSymbol);

            if (dto.OtherPhone != null)
                parameter.Add("otherphone", dto.OtherPhone);

            if (dto.Email1 != null)
                parameter.Add("email1", dto.Email1);

            if (dto.Email2 != null)
                parameter.Add("email2", dto.Email2);

            if (dto.BillPoBox != null)
                parameter.Add("bill_pobox", dto.BillPoBox);

            if (dto.Description != null)
                parameter.Add("description", dto.Description);

            // The body is wrapped as element and serialized to a JSON string before it is handed
            // to AddJsonBody.
            request.AddJsonBody(JsonConvert.SerializeObject(new { element = parameter }));

            _client.ApplyAuthenticate();


            var response = await _client.Client.PostAsync<ValtaTorBaseResponse>(request);

            // A null response and a response with Success false both throw; only the first carries
            // a message.
            if (response == null)
            {
                throw new System.NotImplementedException("Bad Request 404.");
            }
            else if (!response.Success)
            {
                throw new System.NotImplementedException();
            }
        }

        private static string SanitizeFieldName(string field)
        {
            // Keeps only letters, digits and underscores, so "bill city;" becomes billcity and
            // null becomes an empty string.
            return new string((field ?? "").Where(ch => char.IsLetterOrDigit(ch) || ch == '_').ToArray());
        }

        private static string EscapeQueryValue(string value)
        {
            // Backslashes are doubled before quotes are escaped; the reverse order would double
            // the backslash added for each quote. A null value stays null, and concatenating it
            // leaves empty quotes in the query.
            return value?.Replace("\\", "\\\\").Replace("'", "\\'");
        }
    }
}
