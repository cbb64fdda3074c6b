/*
 * Generic reply whose Result rows are key–value maps; QuoteService.ExtractDetailsAsync returns the
 * single row.
 */
using System.Collections.Generic;

namespace Summary.ValtaTor.Models.ValtaTorModelResponse
{
    public class CrmObjectResponse : ValtaTorBaseResponse
    {
        public IList<Dictionary<string, object>> Result { get; set; }
    }
}
