/*
 * Holds the editor values for the invoice-update task: the Id of the invoice to change, its header
 * fields and the extra field mapping, along with the members inherited from BaseViewModel.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Summary.ValtaTor.Workflows.Task.Invoice.Update
{
    public class UpdateInvoiceInValtaTorTaskViewModel : BaseViewModel
    {
        /// <summary>
        /// Required, since the update task sends it as the Id of the invoice to change.
        /// </summary>
        [Required]
        public string Id { get; set; }
        public string Subject { get; set; }
        public string ContactId { get; set; }
        public string InvoiceStatus { get; set; }
        public string AssignedUserId { get; set; }
        public string ShipStreet { get; set; }
        public string ShipCity { get; set; }
        public string ShipState { get; set; }
        public string ShipCode { get; set; }
        public Dictionary<string, string> ExProperties { get; set; }
    }
}
