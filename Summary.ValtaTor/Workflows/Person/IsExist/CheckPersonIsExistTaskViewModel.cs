/*
 * Editor form model with the raw Key and Value texts.
 */
namespace Summary.ValtaTor.Workflows.Person.IsExist
{
    public class CheckPersonIsExistTaskViewModel
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
