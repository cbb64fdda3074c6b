/*
 * Creates and updates invoices on the CRM web service through the shared HTTP request client,
 * authenticating each call with a Basic token built from the user name and key. Both public
 * methods first fill a blank host and blank credentials from the configured settings, then run the
 * base-class checks on the merged values. CreateAsync copies the invoice fields into the model's
 * extra properties and posts them as an Invoice element. UpdateAsync first fetches the stored
 * invoice through GetDetailsByIdAsync, keeps its values for every field the caller left blank, and
 * posts the merged set to the inventory update endpoint.
 */
using Microsoft.Extensions.Options;
using OrchardCore.Data;
using OrchardCore.Workflows;
using Summary.ValtaTor.Models.ValtaTorModelResponse;
using Summary.ValtaTor.Models.Workflows.Invoice.Create;
using Summary.ValtaTor.Models.Workflows.Invoice.Update;
using Summary.ValtaTor.Settings;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Summary.ValtaTor.Services
{
    public class InvoiceService : BaseService, IInvoiceService
    {
        private readonly HttpRequestClient _client;
        private readonly IDbConnectionAccessor _db;
        private readonly ValtaTorSettings _options;

        public InvoiceService(HttpRequestClient client, IDbConnectionAccessor db,
            IOptions<ValtaTorSettings> options)
        {
            _client = client;
            _db = db;
            _options = options.Value;
        }

        public async Task<InvoiceModel> CreateAsync(CreateInvoiceRequestInfo model)
        {
            model.HostAddress = string.IsNullOrWhiteSpace(model.HostAddress) ? _options.HostAddress : model.HostAddress;
            model.UserName = string.IsNullOrWhiteSpace(model.UserName) ? _options.UserName : model.UserName;
            model.UserKey = string.IsNullOrWhiteSpace(model.UserKey) ? _options.UserKey : model.UserKey;

            ThrowExceptionIfHostAddressIsNull(model.HostAddress);
            ThrowExceptionIfAuthenticateIsNull(model.UserName, model.UserKey);

            // The named fields are written into the caller's ExProperties, which becomes the
            // element body, so any extra keys the caller already added are sent alongside them.
            model.ExProperties.Add("subject", model.Subject);
            model.ExProperties.Add("contact_id", model.Contact_Id);
            model.ExProperties.Add("invoicestatus", model.InvoiceStatus);
            model.ExProperties.Add("assigned_user_id", model.Assigned_User_Id);
            model.ExProperties.Add("ship_street", model.Ship_Street);
            model.ExProperties.Add("ship_city", model.Ship_City);
            model.ExProperties.Add("ship_state", model.Ship_State);
            model.ExProperties.Add("ship_code", model.Ship_Code);
            model.ExProperties.Add("hdnDiscountAmount", model.HdnDiscountAmount);
            model.ExProperties.Add("hdnS_H_Amount", model.HdnS_H_Amount);
            // Only the first detail line supplies productid, with 14x put in front, so a first
            // productid of 25 is sent as 14x25; First() throws when Details is empty.
            model.ExProperties.Add("productid", $"14x{model.Details.First().productid}");
            model.ExProperties.Add("LineItems", model.Details);

            var body = new
            {
                elementType = "Invoice",
                element = model.ExProperties
            };

            string token = GenerateToken(model.UserName, model.UserKey);

            var response = await _client.SendPostRequestAsync<InvoiceResponseModel>($"{model.HostAddress}/modules/LorbelioVT/ws/API/V2/vtiger/default/create", body, new KeyValuePair<string, string>("Authorization", $"Basic {token}"), "application/json");

            return response.Result;
        }

        public async Task UpdateAsync(UpdateInvoiceRequestInfo model)
        {
            model.HostAddress = string.IsNullOrWhiteSpace(model.HostAddress) ? _options.HostAddress : model.HostAddress;
            model.UserName = string.IsNullOrWhiteSpace(model.UserName) ? _options.UserName : model.UserName;
            model.UserKey = string.IsNullOrWhiteSpace(model.UserKey) ? _options.UserKey : model.UserKey;

            ThrowExceptionIfHostAddressIsNull(model.HostAddress);
            ThrowExceptionIfAuthenticateIsNull(model.UserName, model.UserKey);

            string token = GenerateToken(model.UserName, model.UserKey);

            // The stored record is read before any field is merged, so every update costs one
            // extra request, even when the caller filled every field.
            var oldDetails = await GetDetailsByIdAsync(model.HostAddress, token, model.Id);

            // Blank here means null, empty or whitespace, and such a field takes the stored value,
            // so callers need to send only the fields they want changed. The discount and
            // shipping-and-handling amounts are neither merged nor sent by this method.
            if (string.IsNullOrWhiteSpace(model.Subject))
                model.Subject = oldDetails.Subject;

            if (string.IsNullOrWhiteSpace(model.Contact_Id))
                model.Contact_Id = oldDetails.Contact_Id;

            if (string.IsNullOrWhiteSpace(model.InvoiceStatus))
                model.InvoiceStatus = oldDetails.InvoiceStatus;

            if (string.IsNullOrWhiteSpace(model.Assigned_User_Id))
                model.Assigned_User_Id = oldDetails.Assigned_User_Id;

            if (string.IsNullOrWhiteSpace(model.Ship_Street))
                model.Ship_Street = oldDetails.Ship_Street;

            if (string.IsNullOrWhiteSpace(model.Ship_City))
                model.Ship_City = oldDetails.Ship_City;

            if (string.IsNullOrWhiteSpace(model.Ship_State))
                model.Ship_State = oldDetails.Ship_State;

            if (string.IsNullOrWhiteSpace(model.Ship_Code))
                model.Ship_Code = oldDetails.Ship_Code;

            // The id goes out with 7x in front, the same form the retrieve call uses, so id 42 is
            // sent as 7x42. A field still null after the merge is sent as an empty string rather
            // than left out.
            model.ExProperties.Add("id", $"7x{model.Id}");
            model.ExProperties.Add("subject", model.Subject ?? "");
            model.ExProperties.Add("contact_id", model.Contact_Id ?? "");
            model.ExProperties.Add("invoicestatus", model.InvoiceStatus ?? "");
            model.ExProperties.Add("assigned_user_id", model.Assigned_User_Id ?? "");
            model.ExProperties.Add("ship_street", model.Ship_Street ?? "");
            model.ExProperties.Add("ship_city", model.Ship_City ?? "");
            model.ExProperties.Add("ship_state", model.Ship_State ?? "");
            model.ExProperties.Add("ship_code", model.Ship_Code ?? "");

            var body = new
            {
                elementType = "Invoice",
                element = model.ExProperties
            };

            // The response is read as dynamic and discarded; the method completes once the post
            // does.
            await _client.SendPostRequestAsync<dynamic>($"{model.HostAddress}/modules/LorbelioVT/ws/API/V2/vtiger/extended/updateinventory", body, new KeyValuePair<string, string>("Authorization", $"Basic {token}"), "application/json");
        }

        private async Task<InvoiceModel> GetDetailsByIdAsync(string hostAddress, string token, string id)
        {
            // The lookup is a POST with an empty body and the id in the query string, and the
            // response's Result is returned as the stored invoice.
            var response = await _client.SendPostRequestAsync<InvoiceResponseModel>($"{hostAddress}/modules/LorbelioVT/ws/API/V2/vtiger/default/retrieve?id=7x{id}", "", new KeyValuePair<string, string>("Authorization", $"Basic {token}"), "application/json");

            return response.Result;
        }
    }
}
