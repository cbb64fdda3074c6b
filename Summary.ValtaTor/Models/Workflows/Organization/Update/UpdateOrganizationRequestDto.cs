using Summary.ValtaTor.Models.Workflows.Organization.Create;

namespace Summary.ValtaTor.Models.Workflows.Organization.Update
{
    /// <summary>
    /// The details of an organization to update; Key is its number without the module prefix.
    /// </summary>
    public class UpdateOrganizationRequestDto : CreateOrganizationRequestDto
    {
        public string Key { get; set; }
    }
}
