/*
 * Person record reduced to its Id, which keeps only the text after the first 'x'.
 */
namespace Summary.ValtaTor.Models.ValtaTorModelResponse
{
    public class PersonCrmObjectModel
    {
        private string _id;
        public string Id
        {
            get => _id;
            set
            {
                // For example "12x9" is stored as "9", and "9" stays "9".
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
