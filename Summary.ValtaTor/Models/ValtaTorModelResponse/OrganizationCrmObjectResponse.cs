/*
 * Reply listing organization records as Result beside the inherited Success flag.
 */
using System.Collections.Generic;

namespace Summary.ValtaTor.Models.ValtaTorModelResponse
{
    public class OrganizationCrmObjectResponse : ValtaTorBaseResponse
    {
        public IList<OrganizationCrmObjectModel> Result { get; set; }
    }
}
