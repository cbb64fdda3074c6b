/*
 * Checks for, looks up, creates and updates Contacts records on the CRM web service, following the
 * same flow as the account service. Queries and updates set basic authentication on the shared
 * RestClient, while CreateAsync fetches a session token and passes it in the query string. Both
 * CreateAsync and UpdateAsync fold the caller's ExProperties into what they send, but in different
 * ways. Create writes the named fields into ExProperties and posts that collection as it is.
 * Update copies ExProperties into its own dictionary after the named fields.
 */
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using RestSharp;
using Summary.ValtaTor.Models.ValtaTorModelResponse;
using Summary.ValtaTor.Models.Workflows.Person.Create;
using Summary.ValtaTor.Models.Workflows.Person.Update;
using Summary.ValtaTor.Settings;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Summary.ValtaTor.Services
{
    public class PersonService : IPersonService
    {
        private readonly IValtaTorClient _client;
        private readonly ValtaTorSettings _settings;

        public PersonService(IValtaTorClient valtaTorClient, IOptions<ValtaTorSettings> options)
        {
            _client = valtaTorClient;
            _settings = options.Value;
        }

        public async Task<bool> IsExistAsync(string key, string value)
        {
            var request = new RestRequest($"{_settings.HostAddress}/modules/LorbelioVT/ws/API/V2/vtiger/default/query", Method.GET);
            // The field name is reduced to letters, digits and underscores and the value is
            // escaped, so key email with value a'b gives Select Count(*) from Contacts where email
            // = 'a\'b';.
            request.AddParameter("query", "Select Count(*) from Contacts where " + SanitizeFieldName(key) + " = '" + EscapeQueryValue(value) + "';");
            // Sets the authenticator on the shared RestClient before the query is sent.
            _client.ApplyAuthenticate();
            var response = await _client.Client.GetAsync<CountOfQueryResult>(request);
            if (response.Success)
            {
                // The first row carries the count, and any count above zero returns true.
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
            request.AddParameter("query", "Select id from Contacts where " + SanitizeFieldName(field) + " = '" + EscapeQueryValue(value) + "';");
            _client.ApplyAuthenticate();
            var response = await _client.Client.GetAsync<PersonCrmObjectResponse>(request);
            if (response.Success)
            {
                // The lookup needs exactly one contact; both zero and several matches throw.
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

        public async Task<string> CreateAsync(CreatePersonRequestDto model)
        {
            // The token is fetched first and goes in the query string; no basic authentication is
            // set for this request.
            var token = await _client.GetTokenAsync();

            var request = new RestRequest($"{_settings.HostAddress}/modules/LorbelioVT/ws/index.php", Method.POST, DataFormat.Json);

            request.AddQueryParameter("module", "Contacts");
            request.AddQueryParameter("token", token);


            // The named fields are added into the caller's ExProperties, and that collection is
            // the whole body, posted without the element wrapper that UpdateAsync uses.
            model.ExProperties.Add("firstname", model.FirstName);
            model.ExProperties.Add("lastname", model.LastName);
            model.ExProperties.Add("mobile", model.Mobile);
            model.ExProperties.Add("phone", model.Phone);
            model.ExProperties.Add("fax", model.Fax);
            model.ExProperties.Add("email", model.Email);
            model.ExProperties.Add("mailingstreet", model.MailingStreet);
            model.ExProperties.Add("mailingcity", model.MailingCity);
            model.ExProperties.Add("mailingstate", model.MailingState);
            model.ExProperties.Add("mailingzip", model.MailingZip);
            model.ExProperties.Add("mailingcountry", model.MailingCountry);
            model.ExProperties.Add("mailingpobox", model.MailingPoBox);
            model.ExProperties.Add("description", model.Description);


            request.AddJsonBody(model.ExProperties);
        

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

        public async Task UpdateAsync(UpdatePersonRequestDto dto)
        {
            var request = new RestRequest($"{_settings.HostAddress}/modules/LorbelioVT/ws/API/V2/vtiger/default/revise", Method.POST);

            // The last name and the mailing address are always sent, null or not. 12x is put in
            // front of Key, so key 8 is sent as 12x8.
            var parameter = new Dictionary<string, string>
            {
                { "id", $"12x{dto.Key}" },
                { "lastname",dto.LastName },
                { "mailingstreet", dto.MailingStreet},
                { "mailingcity",  dto.MailingCity},
                { "mailingstate", dto.MailingState },
                { "mailingzip", dto.MailingZip },
                { "mailingcountry", dto.MailingCountry },
         
            };

            // The first name and the fields after it are sent only when non-null; an empty string
            // still goes out.
            if (dto.FirstName != null)
                parameter.Add("firstname", dto.FirstName);

            if (dto.Mobile != null)
                parameter.Add("mobile", dto.Mobile);

            if (dto.Phone != null)
                parameter.Add("phone", dto.Phone);

            if (dto.Fax != null)
                parameter.Add("fax", dto.Fax);

            if (dto.Email != null)
                parameter.Add("email", dto.Email);

            if (dto.MailingPoBox != null)
                parameter.Add("mailingpobox", dto.MailingPoBox);

            if (dto.Description != null)
                parameter.Add("description", dto.Description);

            // Extra properties are merged last with Add, which throws ArgumentException when a key
            // is already present. An extra property named lastname, or email when Email is set,
            // therefore makes the update fail.
            foreach (var item in dto.ExProperties)
            {
                parameter.Add(item.Key, item.Value);
            }


            // The body is wrapped as element and serialized to a JSON string before AddJsonBody.
            request.AddJsonBody(JsonConvert.SerializeObject(new { element = parameter }));

            _client.ApplyAuthenticate();


            var response = await _client.Client.PostAsync<ValtaTorBaseResponse>(request);

            // A missing response and an unsuccessful one both throw; only the first carries a
            // message.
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
            // Null becomes an empty string and every other character is dropped, so "first name"
            // becomes firstname.
            return new string((field ?? "").Where(ch => char.IsLetterOrDigit(ch) || ch == '_').ToArray());
        }

        private static string EscapeQueryValue(string value)
        {
            // Backslashes are doubled before quotes are escaped, so the backslash added for a
            // quote is not doubled again; null stays null.
            return value?.Replace("\\", "\\\\").Replace("'", "\\'");
        }
     }
}
