/*
 * Editor form for the quote task; the quote id is required, while the extended key/value map may
 * be left out.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Summary.ValtaTor.Workflows.Quote.Update
{
    public class UpdateQuoteTaskViewModel
    {
        [Required]
        public string QuoteId { get; set; }
        public Dictionary<string, string> ExtendedValues { get; set; }
    }
}
