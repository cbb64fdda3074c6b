/*
 * Editor form for the cashflow task; the connection fields come from BaseViewModel. Subject, date,
 * amount, pay type, cash type and assigned user are marked required, and the rest may be left
 * blank.
 */
using System.ComponentModel.DataAnnotations;

namespace Summary.ValtaTor.Workflows.Task.Cashflow.Create
{
    public class CreateCashflowInValtaTorTaskViewModel : BaseViewModel
    {
        [Required]
        public string Subject { get; set; }

        [Required]
        public string PaymentDate { get; set; }

        [Required]
        public string Amount { get; set; }

        [Required]
        public PayType PayType { get; set; }

        [Required]
        public string CashType { get; set; }

        [Required]
        public string AssignedUserId { get; set; }

        public string InvoiceId { get; set; }

        public string Transaction { get; set; }

        public string CurrencyType { get; set; }

        public string Status { get; set; }

        public string ContactId { get; set; }

        public string Relation { get; set; }

        public string Source { get; set; }

        /// <summary>
        /// Names the key prefix under which the task publishes the new record's id and number.
        /// </summary>
        public string Output { get; set; }
    }
}
