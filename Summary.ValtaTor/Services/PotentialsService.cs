/*
 * Creates and revises sales-opportunity records in the CRM through its web-service API. Both
 * public methods fill a blank host, user name or key from settings, validate them with the
 * base-class checks and build a Basic token. They then add the four standard opportunity fields to
 * the caller's ExProperties and POST them. UpdateAsync first reads the stored record through
 * GetDetailsByIdAsync with the same token, so fields left blank are sent again with their current
 * values. A null or unsuccessful reply throws instead of returning.
 */
using Microsoft.Extensions.Options;
using OrchardCore.Data;
using OrchardCore.Workflows;
using Summary.ValtaTor.Models.ValtaTorModelResponse;
using Summary.ValtaTor.Settings;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Summary.ValtaTor.Services
{
    /// <summary>
    /// Creates and updates CRM sales opportunities; update sends "13x"-prefixed ids and keeps
    /// stored values for blank fields.
    /// </summary>
    public class PotentialsService : BaseService, IPotentialsService
    {
        private readonly HttpRequestClient _client;
        private readonly IDbConnectionAccessor _db;
        private readonly ValtaTorSettings _options;

        /// <summary>
        /// Settings are read once here, so later changes to the options are not seen by this
        /// instance.
        /// </summary>
        public PotentialsService(HttpRequestClient client, IDbConnectionAccessor db,
            IOptions<ValtaTorSettings> options)
        {
            _client = client;
            _db = db;
            _options = options.Value;
        }

        public async Task CreateAsync(CreatePotentialsRequestInfo model)
        {
            // Whitespace-only counts as blank, so a host of " " falls back to the configured host.
            model.HostAddress = string.IsNullOrWhiteSpace(model.HostAddress) ? _options.HostAddress : model.HostAddress;
            model.UserName = string.IsNullOrWhiteSpace(model.UserName) ? _options.UserName : model.UserName;
            model.UserKey = string.IsNullOrWhiteSpace(model.UserKey) ? _options.UserKey : model.UserKey;

            ThrowExceptionIfHostAddressIsNull(model.HostAddress);
            ThrowExceptionIfAuthenticateIsNull(model.UserName, model.UserKey);

            // The token goes into the Authorization header as a Basic credential on every request
            // this method sends.
            string token = GenerateToken(model.UserName, model.UserKey);

            // Missing values go as empty strings, so each key is always present in the body.
            model.ExProperties.Add("potentialname", model.PotentialName ?? "");
            model.ExProperties.Add("closingdate", model.ClosingDate ?? "");
            model.ExProperties.Add("sales_stage", model.Sales_Stage ?? "");
            model.ExProperties.Add("assigned_user_id", model.Assigned_User_Id ?? "");

            var body = new
            {
                elementType = "Potentials",
                element = model.ExProperties
            };

            // Only the Success flag of the reply is read, so any record id the server returns is
            // discarded.
            var response = await _client.SendPostRequestAsync<ValtaTorBaseResponse>($"{model.HostAddress}/modules/LorbelioVT/ws/API/V2/vtiger/default/create", body, new KeyValuePair<string, string>("Authorization", $"Basic {token}"), "application/json");

            // Both a missing reply and a reply with Success false throw, so the caller learns of
            // failure only through the exception.
            if (response == null || !response.Success)
                throw new System.NotImplementedException();
        }

        public async Task UpdateAsync(UpdatePotentialsRequestInfo model)
        {
            // The same fallback and validation as in CreateAsync must run first, because the
            // retrieve call below needs the resolved host and token.
            model.HostAddress = string.IsNullOrWhiteSpace(model.HostAddress) ? _options.HostAddress : model.HostAddress;
            model.UserName = string.IsNullOrWhiteSpace(model.UserName) ? _options.UserName : model.UserName;
            model.UserKey = string.IsNullOrWhiteSpace(model.UserKey) ? _options.UserKey : model.UserKey;

            ThrowExceptionIfHostAddressIsNull(model.HostAddress);
            ThrowExceptionIfAuthenticateIsNull(model.UserName, model.UserKey);

            string token = GenerateToken(model.UserName, model.UserKey);

            // The current record supplies the values for any field left blank, so it must be read
            // before the fallbacks below.
            var oldDetails = await GetDetailsByIdAsync(model.HostAddress, token, model.Id);

            // A blank name keeps the stored one: sending " " with a stored name of "Renewal"
            // resends "Renewal".
            if (string.IsNullOrWhiteSpace(model.PotentialName))
                model.PotentialName = oldDetails.PotentialName;

            if (string.IsNullOrWhiteSpace(model.ClosingDate))
                model.ClosingDate = oldDetails.ClosingDate;

            if (string.IsNullOrWhiteSpace(model.Sales_Stage))
                model.Sales_Stage = oldDetails.Sales_Stage;

            if (string.IsNullOrWhiteSpace(model.Assigned_User_Id))
                model.Assigned_User_Id = oldDetails.Assigned_User_Id;

            // "13x" matches the prefix used by GetDetailsByIdAsync, so id 40 becomes "13x40".
            model.ExProperties.Add("id", $"13x{model.Id}");
            // The "?? ''" guards still matter here, because a value copied from the stored record
            // can itself be null.
            model.ExProperties.Add("potentialname", model.PotentialName ?? "");
            model.ExProperties.Add("closingdate", model.ClosingDate ?? "");
            model.ExProperties.Add("sales_stage", model.Sales_Stage ?? "");
            model.ExProperties.Add("assigned_user_id", model.Assigned_User_Id ?? "");

            // Unlike create, this body sets no elementType; the existing record is identified only
            // by the "id" inside element.
            var body = new
            {
                element = model.ExProperties
            };

            // The revise endpoint receives the whole merged field set, including the unchanged
            // values filled in above.
            var response = await _client.SendPostRequestAsync<ValtaTorBaseResponse>($"{model.HostAddress}/modules/LorbelioVT/ws/API/V2/vtiger/default/revise", body, new KeyValuePair<string, string>("Authorization", $"Basic {token}"), "application/json");

            if (response == null || !response.Success)
                throw new System.NotImplementedException();
        }


        /// <summary>
        /// Throws NotFoundException when nothing is deserialized, and returns null when the reply
        /// holds no record.
        /// </summary>
        private async Task<PotentialsModel> GetDetailsByIdAsync(string hostAddress, string token, string id)
        {
            // The id is appended to the query string as given, and the request body is an empty
            // string.
            var response = await _client.SendPostRequestAsync<PotentialsResponseModel>($"{hostAddress}/modules/LorbelioVT/ws/API/V2/vtiger/default/retrieve?id=13x{id}", "", new KeyValuePair<string, string>("Authorization", $"Basic {token}"), "application/json");

            if (response == null)
                throw new NotFoundException("Invoice Not Found");

            // A null Result comes back unchanged, so the caller gets null when the reply holds no
            // record.
            return response.Result;
        }

    }
}
