/*
 * Editor form model for the create-quote task. The quote fields and both streets are marked
 * Required, while the inherited connection fields and ExProperties carry no validation attribute
 * here.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Summary.ValtaTor.Workflows.Task.Quote.Create
{
    public class CreateQuoteInValtaTorTaskViewModel : BaseViewModel
    {
        [Required]
        public string Subject { get; set; }

        [Required]
        public string QuoteStage { get; set; }

        [Required]
        public string AccountId { get; set; }

        [Required]
        public string AssignedUserId { get; set; }

        [Required]
        public string BillStreet { get; set; }

        [Required]
        public string ShipStreet { get; set; }
        public Dictionary<string, string> ExProperties { get; set; }
    }
}
