/*
 * Contract for creating a cash-flow record from loose arguments and returning a CashflowInfo.
 */
using System;
using System.Threading.Tasks;

namespace Summary.ValtaTor.Services
{
    public interface ICashflowService
    {
        /// <summary>
        /// Connection values come first, then the record fields. Only paymentDate is typed as a
        /// date, so the amount and every other field arrive as strings the caller has already
        /// formatted.
        /// </summary>
        Task<CashflowInfo> CreateAsync(string hostAddress,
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
                                       string source);
    }
}
