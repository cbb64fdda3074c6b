/*
 * Shape of a count query reply: a Success flag plus rows that each carry one Count.
 */
using System.Collections.Generic;

namespace Summary.ValtaTor.Models.ValtaTorModelResponse
{
    public class CountOfQueryResult
    {
        public bool Success { get; set; }
        public IList<CountOfQuery> Result { get; set; }
    }

    public class CountOfQuery
    {
        public int Count { get; set; }
    }
}
