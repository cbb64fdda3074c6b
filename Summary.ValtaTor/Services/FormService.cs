/*
 * Creates a record of a caller-chosen element type on the CRM web service and returns the new
 * record's id. CreateAsync fills a blank host, user name and user key from the configured settings
 * and runs the base-class checks on the merged values. It then builds a Basic authorization token
 * from the user name and key. Finally it posts the element type, with the caller's extra
 * properties as the element.
 */
using Microsoft.Extensions.Options;
using OrchardCore.Data;
using OrchardCore.Workflows;
using Summary.ValtaTor.Models.ValtaTorModelResponse;
using Summary.ValtaTor.Settings;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Summary.ValtaTor.Services
{
    public class FormService : BaseService, IFormService
    {
        private readonly HttpRequestClient _client;
        private readonly IDbConnectionAccessor _db;
        private readonly ValtaTorSettings _options;

        public FormService(HttpRequestClient client, IDbConnectionAccessor db,
            IOptions<ValtaTorSettings> options)
        {
            _client = client;
            _db = db;
            _options = options.Value;
        }

        public async Task<string> CreateAsync(CreateFormRequestInfo model)
        {
            // Whitespace counts as blank, so a value made only of spaces falls back to the
            // setting; the model itself is changed in place.
            model.HostAddress = string.IsNullOrWhiteSpace(model.HostAddress) ? _options.HostAddress : model.HostAddress;
            model.UserName = string.IsNullOrWhiteSpace(model.UserName) ? _options.UserName : model.UserName;
            model.UserKey = string.IsNullOrWhiteSpace(model.UserKey) ? _options.UserKey : model.UserKey;

            ThrowExceptionIfHostAddressIsNull(model.HostAddress);
            ThrowExceptionIfAuthenticateIsNull(model.UserName, model.UserKey);

            string token = GenerateToken(model.UserName, model.UserKey);

            var body = new
            {
                elementType = model.ElementType,
                element = model.ExProperties
            };

            var response = await _client.SendPostRequestAsync<CreateFormResponseModel>($"{model.HostAddress}/modules/LorbelioVT/ws/API/V2/vtiger/default/create", body, new KeyValuePair<string, string>("Authorization", $"Basic {token}"), "application/json");

            return response.Result.Id;
        }
    }
}
