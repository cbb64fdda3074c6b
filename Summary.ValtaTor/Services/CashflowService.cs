/*
 * Creates a Cashflow4You record in the CRM by posting JSON to its create endpoint. CreateAsync
 * takes the host and credentials from the arguments or from settings, validates them with the
 * base-class checks, maps each argument to the CRM's field name, and sends the request with a
 * Basic auth header built from the user name and user key.
 */
using OrchardCore.Data;
using Summary.ValtaTor.Settings;
using System;
using System.Collections.Generic;
using OrchardCore.Workflows;
using Microsoft.Extensions.Options;
using System.Threading.Tasks;
using System.Net.Http;

namespace Summary.ValtaTor.Services
{
    public class CashflowService : BaseService,ICashflowService
    {
        private readonly HttpRequestClient _client;
        private readonly IDbConnectionAccessor _db;
        private readonly ValtaTorSettings _options;

        public CashflowService(
            HttpRequestClient client,
            IDbConnectionAccessor db,
            IOptions<ValtaTorSettings> options
            )
        {
            _client = client;
            _db = db;
            // The settings value is read once here and kept for the life of this instance.
            _options = options.Value;
        }

        /// <summary>
        /// Creates a Cashflow4You record; blank host, user name or user key fall back to the
        /// configured settings, and password is never used.
        /// </summary>
        public async Task<CashflowInfo> CreateAsync(
          string hostAddress,
          string userName,
          string userKey,
          string password,
          string documentName,
          DateTime paymentDate,
          string amount,
          string payType,
          string cashType,
          string assignedUserId,
          string invoiceId,
          string transaction,
          string currencyType,
          string status,
          string contactId,
          string relation,
          string source
          )
        {
            // A whitespace-only argument also counts as blank, so passing "  " uses the configured
            // value.
            hostAddress = string.IsNullOrWhiteSpace(hostAddress) ? _options.HostAddress : hostAddress;
            userName = string.IsNullOrWhiteSpace(userName) ? _options.UserName : userName;
            userKey = string.IsNullOrWhiteSpace(userKey) ? _options.UserKey : userKey;

            // The checks run after the fallbacks, so they throw only when both the argument and
            // the setting are blank.
            ThrowExceptionIfHostAddressIsNull(hostAddress);
            ThrowExceptionIfAuthenticateIsNull(userName, userKey);

            // Keys are the CRM's field names, so invoiceId is sent as relationid. The payment date
            // is formatted as a four-digit year, two-digit month and two-digit day, and any time
            // part is dropped.
            var properties = new Dictionary<string, object>
            {
                { "cashflow4youname",documentName },
                { "paymentdate",paymentDate.ToString("yyyy-MM-dd") },
                { "paymentamount",amount },
                { "cashflow4you_paytype",payType },
                { "cashflow4you_cash",cashType },
                { "assigned_user_id",assignedUserId },
                { "relationid",invoiceId },
                { "transactionid",transaction },
                { "currency_id",currencyType },
                { "cashflow4you_status",status },
                { "contactid",contactId },
                { "relations",relation },
                { "source",source }
            };

            // The fields are nested under "element", and elementType names the target module.
            var body = new
            {
                elementType = "Cashflow4You",
                element = properties
            };

            // Basic auth uses the user key, not the password, as the secret.
            var token = GenerateToken(userName, userKey);

            // The host is joined to the path as it is, so a host ending in a slash gives a double
            // slash in the URL.
            var response = await _client.SendPostRequestAsync<CreateCashflowResponseModel>(
                hostAddress + "/modules/LorbelioVT/ws/API/V2/vtiger/default/create",
                body, new KeyValuePair<string, string>("Authorization", "Basic " + token), "application/json");

            // Only the Result part of the deserialized response is returned to the caller.
            return response.Result;
        }
    }
}
