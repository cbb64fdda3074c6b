/*
 * Carries the editor values for the invoice-creation task between the display driver and the form.
 * HostAddress, UserName and UserKey, which the driver also reads, come from BaseViewModel.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Summary.ValtaTor.Workflows.Task.Invoice.Create
{
    public class CreateInvoiceInValtaTorTaskViewModel : BaseViewModel
    {
        public string Subject { get; set; }
        public string ContactId { get; set; }
        public string InvoiceStatus { get; set; }
        public string AssignedUserId { get; set; }
        public string ShipStreet { get; set; }
        public string ShipCity { get; set; }
        public string ShipState { get; set; }
        public string ShipCode { get; set; }
        public string DiscountAmount { get; set; }
        public string TransportCost { get; set; }
        public Dictionary<string, string> ExProperties { get; set; }
        /// <summary>
        /// The five item-mapping settings are required because ExecuteAsync builds every line
        /// item's input names from them.
        /// </summary>
        [Required]
        public string InvoiceItemCount { get; set; }
        [Required]
        public string InvoiceItemFormat { get; set; }
        [Required]
        public string ProductFewDetailsInfo { get; set; }
        [Required]
        public string ProductCodeDetailsInfo { get; set; }
        [Required]
        public string ProductPriceDetailsInfo { get; set; }
        public string Output { get; set; }
    }
}
