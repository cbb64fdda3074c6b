using System.Collections.Generic;

namespace Summary.ValtaTor.Models.ValtaTorModelResponse
{
    /// <summary>
    /// Query reply that lists sales opportunities.
    /// </summary>
    public class PotentialsResponseModel : ValtaTorBaseResponse
    {
        public IList<PotentialsModel> Result { get; set; }
    }
}
