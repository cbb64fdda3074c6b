namespace Summary.ValtaTor.Models.ValtaTorModelResponse
{
    /// <summary>
    /// Reply holding a single product.
    /// </summary>
    public class ProductDetailsResponseModel : ValtaTorBaseResponse
    {
        public ProductModel Result { get; set; }
    }
}
