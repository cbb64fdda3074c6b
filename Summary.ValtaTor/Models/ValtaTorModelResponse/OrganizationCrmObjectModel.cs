/*
 * Organization record reduced to its Id, which keeps only the text after the first 'x'.
 */
namespace Summary.ValtaTor.Models.ValtaTorModelResponse
{
    public class OrganizationCrmObjectModel
    {
        private string _id;
        public string Id
        {
            get => _id;
            set
            {
                // For example "3x40" is stored as "40", and "40" stays "40".
                if (value.Contains("x", System.StringComparison.InvariantCulture))
                {
                    _id = value.Substring(value.IndexOf('x') + 1);
                }
                else
                    _id = value;
            }
        }
    }
}
