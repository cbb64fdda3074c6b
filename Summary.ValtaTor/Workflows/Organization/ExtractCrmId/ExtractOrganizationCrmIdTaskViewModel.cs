/*
 * Editor form model holding the raw expression text for Field, Value and Key.
 */
namespace Summary.ValtaTor.Workflows.Organization.ExtractCrmId
{
    public class ExtractOrganizationCrmIdTaskViewModel
    {
        public string Field { get; set; }
        public string Value { get; set; }
        public string Key { get; set; }
    }
}
