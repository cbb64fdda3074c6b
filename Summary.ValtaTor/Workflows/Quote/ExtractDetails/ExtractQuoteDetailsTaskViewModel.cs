/*
 * Editor model for ExtractQuoteDetailsTask, with both QuoteId and Prefix marked Required.
 */
using System.ComponentModel.DataAnnotations;

namespace Summary.ValtaTor.Workflows.Quote.ExtractDetails
{
    public class ExtractQuoteDetailsTaskViewModel
    {
        [Required]
        public string QuoteId { get; set; }
        [Required]
        public string Prefix { get; set; }
    }
}
