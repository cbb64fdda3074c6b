/*
 * Internal reply holding Success and a string Result, visible only inside this assembly.
 */
namespace Summary.ValtaTor.Models.ValtaTorModelResponse
{
    internal class ValtaTorToken
    {
        public bool Success { get; set; }
        public string Result { get; set; }
    }
}
