/*
 * Editor form model holding the raw Key and Value expression text.
 */
namespace Summary.ValtaTor.Workflows.Organization.IsExist
{
    public class CheckOrganizationIsExistTaskViewModel
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
