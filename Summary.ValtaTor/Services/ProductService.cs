/*
 * Creates, updates, counts and looks up products on the CRM web service. Create and the count
 * query use the shared IValtaTorClient, with a token in the URL or ApplyAuthenticate, and always
 * target the settings host. Update, the details read and the id lookup use HttpRequestClient with
 * a Basic Authorization header. Update reads the stored product first, so a blank name or owner
 * takes the stored value before the merged map goes to revise. Values placed inside query text
 * pass through the Sanitize helpers, and failed replies throw.
 */
using Microsoft.Extensions.Options;
using OrchardCore.Mvc.Utilities;
using OrchardCore.Workflows;
using RestSharp;
using Summary.ValtaTor.Models.ValtaTorModelResponse;
using Summary.ValtaTor.Models.Workflows.Product.Create;
using Summary.ValtaTor.Models.Workflows.Product.Get;
using Summary.ValtaTor.Models.Workflows.Product.Update;
using Summary.ValtaTor.Settings;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Summary.ValtaTor.Services
{
    public class ProductService : BaseService, IProductService
    {
        #region Attributes

        /// <summary>
        /// Supplies a blank host, user name and key, and is the only host source for CreateAsync
        /// and IsExistAsync.
        /// </summary>
        private readonly ValtaTorSettings _settings;
        private readonly IValtaTorClient _lorbelioVTClient;
        private readonly HttpRequestClient _client;

        #endregion

        #region Constructors

        public ProductService(IOptions<ValtaTorSettings> options, IValtaTorClient valtaTorClient, HttpRequestClient client)
        {
            _settings = options.Value;
            _lorbelioVTClient = valtaTorClient;
            _client = client;
        }

        #endregion

        public async Task CreateAsync(CreateProductRequestInfo model)
        {
            var token = await _lorbelioVTClient.GetTokenAsync();

            // The host always comes from settings, and the token travels in the query string.
            var request = new RestRequest(_settings.HostAddress + "/modules/LorbelioVT/ws/index.php?module=Products&token=" + token, Method.POST, DataFormat.Json);

            // Anonymous member names become the JSON field names, so renaming one renames the
            // field the server receives.
            request.AddJsonBody(new
            {
                productname = model.Name,
                productcode = model.Code,
                usageunit = model.UsageUnit,
                unit_price = model.UnitPrice,

                //Gets is isactive value -- active value is one otherwise is 0
                discontinued = model.IsActive ? 1 : 0,

                qtyinstock = model.Stock,
                description = model.Description
            });

            // Only Success is read from the CreateCrmObject reply, and false throws.
            var response = await _lorbelioVTClient.Client.PostAsync<CreateCrmObject>(request);

            if (!response.Success)
            {
                throw new System.NotImplementedException("Exception when creating a product.");
            }
        }

        /// <summary>
        /// Fills blank connection values from settings, reads the current product, writes the id,
        /// name and assigned user into ExProperties, and sends them to the revise endpoint.
        /// </summary>
        public async Task UpdateAsync(UpdateProductRequestInfo model)
        {
            // Null, empty or whitespace values fall back to settings and are written back onto the
            // caller's model; Password is left alone.
            model.HostAddress = string.IsNullOrWhiteSpace(model.HostAddress) ? _settings.HostAddress : model.HostAddress;
            model.UserName = string.IsNullOrWhiteSpace(model.UserName) ? _settings.UserName : model.UserName;
            model.UserKey = string.IsNullOrWhiteSpace(model.UserKey) ? _settings.UserKey : model.UserKey;

            ThrowExceptionIfHostAddressIsNull(model.HostAddress);
            ThrowExceptionIfAuthenticateIsNull(model.UserName, model.UserKey);

            // Basic credentials are the UTF-8 bytes of user:key in Base64, built inline here
            // rather than through GenerateToken.
            string auth = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(model.UserName + ":" + model.UserKey));

            // The stored product is read first, so a blank name or owner can keep its stored
            // value.
            var oldDetails = await GetProductDetailsByIdAsync(new GetProductRequestInfo { HostAddress = model.HostAddress, UserName = model.UserName, UserKey = model.UserKey, ProductId = model.Id });

            if (string.IsNullOrWhiteSpace(model.ProductName)) { model.ProductName = oldDetails.ProductName; }
            if (string.IsNullOrWhiteSpace(model.Assigned_User_Id)) { model.Assigned_User_Id = oldDetails.Assigned_User_Id; }

            // Dictionary.Add throws on an existing key, so ExProperties must be non-null and must
            // not already hold id, productname or assigned_user_id. Id 25 goes out as 14x25.
            model.ExProperties.Add("id", $"14x{model.Id}");
            model.ExProperties.Add("productname", model.ProductName ?? "");
            model.ExProperties.Add("assigned_user_id", model.Assigned_User_Id ?? "");

            // The whole map, including any extras from the caller, is posted under element to
            // revise as JSON.
            var response = await _client.SendPostRequestAsync<ValtaTorBaseResponse>(model.HostAddress + "/modules/LorbelioVT/ws/API/V2/vtiger/default/revise", new { element = model.ExProperties }, new KeyValuePair<string, string>("Authorization", "Basic " + auth), "application/json");

            if (response == null || !response.Success)
            {
                throw new System.NotImplementedException("Exception when updating a product.");
            }
        }

        /// <summary>
        /// Fills and checks the connection values on its own model as UpdateAsync does, then reads
        /// one product by its bare id.
        /// </summary>
        private async Task<ProductModel> GetProductDetailsByIdAsync(GetProductRequestInfo model)
        {
            model.HostAddress = string.IsNullOrWhiteSpace(model.HostAddress) ? _settings.HostAddress : model.HostAddress;
            model.UserName = string.IsNullOrWhiteSpace(model.UserName) ? _settings.UserName : model.UserName;
            model.UserKey = string.IsNullOrWhiteSpace(model.UserKey) ? _settings.UserKey : model.UserKey;

            ThrowExceptionIfHostAddressIsNull(model.HostAddress);
            ThrowExceptionIfAuthenticateIsNull(model.UserName, model.UserKey);

            string token = GenerateToken(model.UserName, model.UserKey);

            // ProductId 25 becomes id=14x25 in the URL; the header value comes from GenerateToken.
            var response = await _client.SendPostRequestAsync<ProductDetailsResponseModel>(
                                                                            model.HostAddress + "/modules/LorbelioVT/ws/API/V2/vtiger/default/retrieve?id=14x" + model.ProductId,
                                                                            new KeyValuePair<string, string>("Authorization", "Basic " + token)
                                                                            );

            return response.Result;
        }
        public async Task<bool> IsExistAsync(string filter)
        {
            var request = new RestRequest(_settings.HostAddress + "/modules/LorbelioVT/ws/API/V2/vtiger/default/query", Method.GET);
            // Single quotes and backslashes are stripped, so ab'c is matched as abc; a null filter
            // yields productcode = ''.
            request.AddParameter("query", $"Select Count(*) from Products where productcode = '{SanitizeQueryValue(filter)}';");

            // Authentication is applied to the shared client right before this GET.
            _lorbelioVTClient.ApplyAuthenticate();
            var response = await _lorbelioVTClient.Client.GetAsync<CountOfQueryResult>(request);

            if (response.Success)
            {
                // Only the first row's Count matters: 0 gives false and 2 gives true.
                return response.Result.First().Count > 0;
            }

            // Success false throws rather than returning false.
            throw new System.NotImplementedException();
        }
        /// <summary>
        /// Resolves a blank host or blank credentials from settings, then fetches the single
        /// product whose field equals value.
        /// </summary>
        public async Task<long> GetIdAsync(string field, string value, string host, string username, string userKey)
        {
            host = string.IsNullOrWhiteSpace(host) ? _settings.HostAddress : host;
            username = string.IsNullOrWhiteSpace(username) ? _settings.UserName : username;
            userKey = string.IsNullOrWhiteSpace(userKey) ? _settings.UserKey : userKey;

            // The field name cannot be quoted, so it is filtered down to letters, digits and
            // underscores. For example, "product code;" becomes "productcode". The query text is
            // URL-encoded, so a value holding &, # or + reaches the server whole.
            var url = $"{host}/modules/LorbelioVT/ws/API/V2/vtiger/default/query?query={System.Uri.EscapeDataString($"select * from Products where {SanitizeQueryField(field)} = '{SanitizeQueryValue(value)}';")}";
            var headers = new KeyValuePair<string, string>("Authorization", "Basic " + GenerateToken(username, userKey));

            var response = await _client.SendGetRequestAsync<ProductResponseModel>(url, headers);

            if (response.Success)
            {
                // No match and several matches both throw, so only an unambiguous product yields
                // an id.
                if (response.Result.Count == 0 || response.Result.Count > 1) throw new System.NotImplementedException();

                // ProductModel has already cut the prefix, so a server id of 14x25 arrives as 25
                // and converts to 25.
                return response.Result.First().Id.ConvertTo<long>().Value;
            }

            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Removes every single quote and backslash, so a'b\c becomes abc; null stays null.
        /// </summary>
        private static string SanitizeQueryValue(string value)
        {
            return value?.Replace("'", string.Empty).Replace("\\", string.Empty);
        }

        /// <summary>
        /// Keeps letters, digits and underscores: unit_price is unchanged and a-b becomes ab.
        /// char.IsLetterOrDigit also admits non-ASCII letters.
        /// </summary>
        private static string SanitizeQueryField(string field)
        {
            return field == null ? null : new string(field.Where(c => char.IsLetterOrDigit(c) || c == '_').ToArray());
        }
    }
}
