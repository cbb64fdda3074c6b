/*
 * Reply that adds a FormModel as Result to the inherited Success flag.
 */
namespace Summary.ValtaTor.Models.ValtaTorModelResponse
{
    public class CreateFormResponseModel : ValtaTorBaseResponse
    {
        public FormModel Result { get; set; }
    }
}
