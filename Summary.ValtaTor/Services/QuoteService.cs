/*
 * Reads and writes quotes on the CRM web service. UpdateAsync and ExtractDetailsAsync use the
 * shared IValtaTorClient after ApplyAuthenticate and always target the settings host. CreateAsync
 * fills blank connection values from settings and sends its own Basic header through
 * HttpRequestClient. Updates copy the caller's values and add the quote id with a 4x prefix, while
 * create folds the named fields into ExProperties and posts them to createinventory. Missing or
 * unsuccessful replies throw.
 */
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using OrchardCore.Workflows;
using RestSharp;
using Summary.ValtaTor.Models.ValtaTorModelResponse;
using Summary.ValtaTor.Settings;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Summary.ValtaTor.Services
{
    public class QuoteService : BaseService, IQuoteService
    {
        #region Attributes

        private readonly IValtaTorClient _lorbelioVtClient;
        private readonly ValtaTorSettings _settings;
        private readonly HttpRequestClient _client;

        #endregion

        #region Constructors

        public QuoteService(IValtaTorClient valtaTorClient,
                            HttpRequestClient client,
         IOptions<ValtaTorSettings> options)
        {
            _client = client;
            _lorbelioVtClient = valtaTorClient;
            _settings = options.Value;
        }

        #endregion

        #region Implementations

        /// <summary>
        /// Revises one quote with the given field values; quoteId is the bare id.
        /// </summary>
        public async Task UpdateAsync(string quoteId, Dictionary<string, string> extendedValues)
        {
            var request = new RestRequest($"{_settings.HostAddress}/modules/LorbelioVT/ws/API/V2/vtiger/default/revise", Method.POST);

            // The new dictionary copies the caller's map, so adding id leaves extendedValues
            // untouched. If the map already contains a key named id, Add throws.
            Dictionary<string, string> parameter = new Dictionary<string, string>(extendedValues);
            // quoteId 12 is sent as 4x12.
            parameter.Add("id", $"4x{quoteId}");

            // The payload shape is { element: { ...fields, id } }.
            Dictionary<string, object> data = new Dictionary<string, object>()
            {
                { "element" , parameter }
            };

            // Newtonsoft serializes the map to a JSON string before AddJsonBody receives it.
            request.AddJsonBody(JsonConvert.SerializeObject(data));

            _lorbelioVtClient.ApplyAuthenticate();

            var response = await _lorbelioVtClient.Client.PostAsync<ValtaTorBaseResponse>(request);

            // A null reply throws with its own 404 message, separately from a reply whose Success
            // is false.
            if (response == null)
            {
                throw new System.NotImplementedException("Bad Request 404.");
            }

            if (response != null && !response.Success)
            {
                throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Creates a quote; a blank host, user name or key on the model is replaced from settings
        /// in place.
        /// </summary>
        public async Task CreateAsync(CreateQuoteRequestInfo model)
        {
            model.HostAddress = string.IsNullOrWhiteSpace(model.HostAddress) ? _settings.HostAddress : model.HostAddress;
            model.UserName = string.IsNullOrWhiteSpace(model.UserName) ? _settings.UserName : model.UserName;
            model.UserKey = string.IsNullOrWhiteSpace(model.UserKey) ? _settings.UserKey : model.UserKey;

            ThrowExceptionIfHostAddressIsNull(model.HostAddress);
            ThrowExceptionIfAuthenticateIsNull(model.UserName, model.UserKey);

            var token = GenerateToken(model.UserName, model.UserKey);

            // Add throws on a duplicate key, so ExProperties must be non-null and must not already
            // hold any of these six keys. A null field goes out as an empty string.
            model.ExProperties.Add("subject", model.Subject ?? "");
            model.ExProperties.Add("account_id", model.AccountId ?? "");
            model.ExProperties.Add("quotestage", model.QuoteStage ?? "");
            model.ExProperties.Add("assigned_user_id", model.Assigned_User_Id ?? "");
            model.ExProperties.Add("bill_street", model.Bill_Street ?? "");
            model.ExProperties.Add("ship_street", model.Ship_Street ?? "");
            // The body names the module in element and nests the field map under details, unlike
            // revise, which nests fields under element.
            var body = new
            {
                element = "Quotes",
                details = model.ExProperties
            };

            // A missing reply or one with Success false throws, so a refused create is not taken
            // for a created quote.
            var response = await _client.SendPostRequestAsync<ValtaTorBaseResponse>(
                model.HostAddress + "/modules/LorbelioVT/ws/API/V2/vtiger/extended/createinventory",
                body,
                new KeyValuePair<string, string>("Authorization", "Basic " + token),
                "application/json");

            if (response == null || !response.Success)
            {
                throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Returns every field of one quote as a key–value map, queried by its 4x-prefixed id on
        /// the settings host.
        /// </summary>
        public async Task<Dictionary<string, object>> ExtractDetailsAsync(string quoteId)
        {
            var request = new RestRequest($"{_settings.HostAddress}/modules/LorbelioVT/ws/API/V2/vtiger/default/query", Method.GET);
            // quoteId loses quotes and backslashes, so 12 queries id = '4x12'.
            request.AddParameter("query", $"Select * from Quotes where id = '4x{SanitizeQueryValue(quoteId)}';");

            _lorbelioVtClient.ApplyAuthenticate();
            var response = await _lorbelioVtClient.Client.GetAsync<CrmObjectResponse>(request);

            // A null reply falls through to the final throw, just as Success false does.
            if (response != null && response.Success)
            {
                // Zero rows or more than one row throws; exactly one row is returned as is.
                if (response.Result.Count == 0 || response.Result.Count > 1)
                {
                    throw new System.NotImplementedException();
                }

                return response.Result.First();
            }

            throw new System.NotImplementedException();
        }

        #endregion

        /// <summary>
        /// Removes single quotes and backslashes as ProductService does; null stays null.
        /// </summary>
        private static string SanitizeQueryValue(string value)
        {
            return value?.Replace("'", string.Empty).Replace("\\", string.Empty);
        }
    }
}
