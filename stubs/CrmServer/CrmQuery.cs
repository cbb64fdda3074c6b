// Stand-in for the CRM's LorbelioVT web service, written for this module's tests and example.
using System.Text;
using System.Text.RegularExpressions;

namespace CrmServer
{
    /// <summary>
    /// What a query selects: a row count, only ids, or whole records.
    /// </summary>
    public enum CrmQueryKind
    {
        Count,
        Id,
        All
    }

    /// <summary>
    /// A parsed query of the form <c>Select Count(*)|id|* from Module [where field = 'value'][;]</c>.
    /// Keywords may be in any case; inside the quoted value <c>\'</c>, <c>\\</c> and a doubled <c>''</c>
    /// are unescaped, and any other backslash is kept as it is.
    /// </summary>
    public class CrmQuery
    {
        private static readonly Regex _pattern = new Regex(
            @"^\s*select\s+(?<what>count\s*\(\s*\*\s*\)|id|\*)\s+from\s+(?<module>\w+)" +
            @"(?:\s+where\s+(?<field>\w+)\s*=\s*'(?<value>(?:[^'\\]|\\.|\\|'')*)')?\s*;?\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);

        public CrmQueryKind Kind { get; private set; }

        public string Module { get; private set; }

        /// <summary>
        /// The field of the where clause, or null when the query has none.
        /// </summary>
        public string Field { get; private set; }

        /// <summary>
        /// The unescaped value of the where clause, or null when the query has none.
        /// </summary>
        public string Value { get; private set; }

        /// <summary>
        /// Returns null when the text is not a query this stand-in understands.
        /// </summary>
        public static CrmQuery Parse(string text)
        {
            var match = _pattern.Match(text ?? string.Empty);
            if (!match.Success)
            {
                return null;
            }

            var what = match.Groups["what"].Value;
            var query = new CrmQuery
            {
                Kind = what == "*" ? CrmQueryKind.All
                    : what.Equals("id", StringComparison.OrdinalIgnoreCase) ? CrmQueryKind.Id
                    : CrmQueryKind.Count,
                Module = match.Groups["module"].Value
            };

            if (match.Groups["field"].Success)
            {
                query.Field = match.Groups["field"].Value;
                query.Value = Unescape(match.Groups["value"].Value);
            }

            return query;
        }

        private static string Unescape(string raw)
        {
            var text = new StringBuilder(raw.Length);
            for (var i = 0; i < raw.Length; i++)
            {
                // "\'", "\\" and "''" stand for their second character; any other backslash is
                // kept, so a value escaped only by doubling quotes keeps its backslashes.
                var escaped = i + 1 < raw.Length
                    && ((raw[i] == '\\' && (raw[i + 1] == '\'' || raw[i + 1] == '\\')) || raw[i] == '\'');
                if (escaped)
                {
                    i++;
                }

                text.Append(raw[i]);
            }

            return text.ToString();
        }
    }
}
