// Stand-in for the CRM's LorbelioVT web service, written for this module's tests and example.
using System.Text.Json.Nodes;

namespace CrmServer
{
    /// <summary>
    /// The in-memory records of every module and the issued session tokens. A record is a field map
    /// of JSON values (strings stay strings, numbers, arrays and objects stay JSON) whose field names
    /// compare case-insensitively; it also holds its full id, e.g. "12x5", under "id". Every method
    /// hands out copies, so callers cannot change stored records by accident.
    /// </summary>
    public class CrmStore
    {
        private static readonly JsonNodeOptions _fieldOptions = new JsonNodeOptions { PropertyNameCaseInsensitive = true };

        private static readonly Dictionary<string, (string Field, string Prefix)> _recordNumbers =
            new Dictionary<string, (string Field, string Prefix)>(StringComparer.OrdinalIgnoreCase)
            {
                { "Invoice", ("invoice_no", "INV") },
                { "Cashflow4You", ("cashflow4you_no", "CF") },
                { "Products", ("product_no", "PRO") }
            };

        private readonly object _lock = new object();
        private readonly Dictionary<string, int> _prefixes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "Quotes", 4 },
            { "Invoice", 7 },
            { "Accounts", 11 },
            { "Contacts", 12 },
            { "Potentials", 13 },
            { "Products", 14 }
        };
        private readonly Dictionary<string, List<JsonObject>> _records = new Dictionary<string, List<JsonObject>>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, JsonObject> _byId = new Dictionary<string, JsonObject>(StringComparer.Ordinal);
        private readonly HashSet<string> _tokens = new HashSet<string>(StringComparer.Ordinal);
        private int _nextPrefix = 20;
        private int _lastId;

        /// <summary>
        /// Creates a record of the module from the given fields (an "id" among them is ignored) and
        /// returns it. A module seen for the first time gets the next free id prefix.
        /// </summary>
        public JsonObject Create(string module, JsonObject fields)
        {
            lock (_lock)
            {
                if (!_prefixes.TryGetValue(module, out var prefix))
                {
                    prefix = _nextPrefix++;
                    _prefixes[module] = prefix;
                }

                if (!_records.TryGetValue(module, out var list))
                {
                    list = new List<JsonObject>();
                    _records[module] = list;
                }

                var record = new JsonObject(_fieldOptions);
                Assign(record, fields);
                var id = $"{prefix}x{++_lastId}";
                record["id"] = id;
                if (_recordNumbers.TryGetValue(module, out var number))
                {
                    record[number.Field] = number.Prefix + (list.Count + 1);
                }

                list.Add(record);
                _byId[id] = record;
                return (JsonObject)record.DeepClone();
            }
        }

        /// <summary>
        /// Sets just the given fields on the record with this full id and returns the whole record,
        /// or null when there is no such record.
        /// </summary>
        public JsonObject Revise(string id, JsonObject fields)
        {
            lock (_lock)
            {
                if (id == null || !_byId.TryGetValue(id, out var record))
                {
                    return null;
                }

                Assign(record, fields);
                return (JsonObject)record.DeepClone();
            }
        }

        /// <summary>
        /// Returns the record with this full id, e.g. "7x3", or null.
        /// </summary>
        public JsonObject Retrieve(string id)
        {
            lock (_lock)
            {
                return id != null && _byId.TryGetValue(id, out var record) ? (JsonObject)record.DeepClone() : null;
            }
        }

        /// <summary>
        /// Returns every record of the module in creation order (an empty list for an unknown module).
        /// Read a field with e.g. <c>CrmStore.TextOf(records[0]["accountname"])</c>.
        /// </summary>
        public IReadOnlyList<JsonObject> Records(string module)
        {
            return Find(module, null, null);
        }

        /// <summary>
        /// Returns the records of the module whose field, read as text, equals the value; a null
        /// field returns all of them. A missing field reads as empty text.
        /// </summary>
        public IReadOnlyList<JsonObject> Find(string module, string field, string value)
        {
            lock (_lock)
            {
                if (!_records.TryGetValue(module, out var list))
                {
                    return Array.Empty<JsonObject>();
                }

                return list
                    .Where(r => field == null || TextOf(r[field]) == value)
                    .Select(r => (JsonObject)r.DeepClone())
                    .ToList();
            }
        }

        /// <summary>
        /// Returns the id prefix of the module, e.g. 12 for Contacts, or null before its first record.
        /// </summary>
        public int? PrefixOf(string module)
        {
            lock (_lock)
            {
                return _prefixes.TryGetValue(module, out var prefix) ? prefix : null;
            }
        }

        public string IssueToken()
        {
            var token = Guid.NewGuid().ToString("N");
            lock (_lock)
            {
                _tokens.Add(token);
            }

            return token;
        }

        public bool IsToken(string token)
        {
            lock (_lock)
            {
                return token != null && _tokens.Contains(token);
            }
        }

        /// <summary>
        /// A field value as text: a string's plain text, any other JSON value's JSON text, and an
        /// empty string for null or a missing field.
        /// </summary>
        public static string TextOf(JsonNode node)
        {
            if (node == null)
            {
                return string.Empty;
            }

            return node is JsonValue value && value.TryGetValue<string>(out var text) ? text : node.ToJsonString();
        }

        private static void Assign(JsonObject record, JsonObject fields)
        {
            foreach (var field in fields)
            {
                if (!field.Key.Equals("id", StringComparison.OrdinalIgnoreCase))
                {
                    record[field.Key] = field.Value?.DeepClone();
                }
            }
        }
    }
}
