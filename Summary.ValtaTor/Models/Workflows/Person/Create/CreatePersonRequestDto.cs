/*
 * Carries a new person's fields from the create-person workflow task to
 * IPersonService.CreateAsync. Every property is a plain settable value with no checks, and stays
 * null when not set.
 */
using System.Collections.Generic;

namespace Summary.ValtaTor.Models.Workflows.Person.Create
{
    /// <summary>
    /// The details of a new person; ExProperties holds further CRM fields by name.
    /// </summary>
    public class CreatePersonRequestDto
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Mobile { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string MailingStreet { get; set; }
        public string MailingCity { get; set; }
        public string MailingState { get; set; }
        public string MailingZip { get; set; }
        public string MailingCountry { get; set; }
        public string MailingPoBox { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// The task always fills this with a new dictionary, empty when no extra fields are
        /// configured. It is never null when it comes from the task.
        /// </summary>
        public Dictionary<string, string> ExProperties { get; set; }
    }
}
