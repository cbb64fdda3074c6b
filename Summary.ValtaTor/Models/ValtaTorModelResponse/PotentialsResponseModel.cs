using System.Collections.Generic;

namespace Summary.ValtaTor.Models.ValtaTorModelResponse
{
    /// <summary>
    /// Reply holding a single sales opportunity.
    /// </summary>
    public class PotentialsResponseModel : ValtaTorBaseResponse
    {
        public PotentialsModel Result { get; set; }
    }
}
