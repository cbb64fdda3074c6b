/*
 * Reply listing person records as Result beside the inherited Success flag.
 */
using System.Collections.Generic;

namespace Summary.ValtaTor.Models.ValtaTorModelResponse
{
    public class PersonCrmObjectResponse : ValtaTorBaseResponse
    {
        public IList<PersonCrmObjectModel> Result { get; set; }
    }
}
