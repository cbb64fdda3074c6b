using Summary.ValtaTor.Models.Workflows.Person.Create;

namespace Summary.ValtaTor.Models.Workflows.Person.Update
{
    /// <summary>
    /// The details of a person to update; Key is its number without the module prefix.
    /// </summary>
    public class UpdatePersonRequestDto : CreatePersonRequestDto
    {
        public string Key { get; set; }
    }
}
