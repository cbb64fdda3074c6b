/*
 * Form model holding the raw Field, Value and Key texts for the editor.
 */
namespace Summary.ValtaTor.Workflows.Person.ExtractCrmId
{
    public class ExtractPersonCrmIdTaskViewModel
    {
        public string Field { get; set; }
        public string Value { get; set; }
        public string Key { get; set; }
    }
}
