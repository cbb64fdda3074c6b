/*
 * Editor view model for a product-update task. Id is required to pick the record, while
 * ProductName, AssignedUser and the extra properties are optional.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Models;
using OrchardCore.Workflows.Services;
using Summary.ValtaTor.Services;

namespace Summary.ValtaTor.Workflows.Task.Product.Update
{
    public class UpdateProductInValtaTorTaskViewModel : BaseViewModel
    {
        [Required] public string Id { get; set; }
        public string ProductName { get; set; }
        public string AssignedUser { get; set; }

        /// <summary>
        /// Extra field-name to value pairs beyond the fixed fields.
        /// </summary>
        public Dictionary<string, string> ExProperties { get; set; }
    }
}
