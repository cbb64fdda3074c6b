/*
 * Editor form for the form-creation task, built on BaseViewModel; only the element type is marked
 * required, while the prefix and the extra properties may be left out.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Summary.ValtaTor.Workflows.Task.Cashflow.Create;

namespace Summary.ValtaTor.Workflows.Task.Form.Create
{
    public class CreateFormInValtaTorTaskViewModel : BaseViewModel
    {
        [Required]
        public string ElementType { get; set; }

        public string Prefix { get; set; }

        public Dictionary<string, string> ExProperties { get; set; }
    }
}
