/*
 * Reply listing ProductModel rows; GetIdAsync accepts exactly one.
 */
using System.Collections.Generic;

namespace Summary.ValtaTor.Models.ValtaTorModelResponse
{
    public class ProductResponseModel : ValtaTorBaseResponse
    {
        public IList<ProductModel> Result { get; set; }
    }
}
