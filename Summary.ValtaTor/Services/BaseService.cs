/*
 * Abstract base giving derived services a Base64 credential token builder and guards that reject
 * blank host, user name or key arguments.
 */
using System;
using System.Text;

namespace Summary.ValtaTor.Services
{
    public abstract class BaseService
    {
        protected string GenerateToken(string userName, string userKey)
        {
            // Joins name and key with a colon before encoding, e.g. "ann" and "k1" give "ann:k1",
            // then "YW5uOmsx".
            var token = Encoding.ASCII.GetBytes($"{userName}:{userKey}");
            return Convert.ToBase64String(token);
        }

        protected void ThrowExceptionIfHostAddressIsNull(string Host)
        {
            if (string.IsNullOrWhiteSpace(Host))
                throw new ArgumentNullException(nameof(Host));
        }

        protected void ThrowExceptionIfAuthenticateIsNull(string userName, string userKey)
        {
            if (string.IsNullOrWhiteSpace(userName))
                throw new ArgumentNullException(nameof(userName));
            if (string.IsNullOrWhiteSpace(userKey))
                throw new ArgumentNullException(nameof(userKey));
        }
    }
}
