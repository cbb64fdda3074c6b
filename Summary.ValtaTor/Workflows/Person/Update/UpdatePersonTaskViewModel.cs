/*
 * Editor form model for UpdatePersonTask. Every fixed field holds raw expression text.
 * ExProperties holds name/value pairs and may arrive null when none are posted, a case that
 * UpdatePersonTaskDisplay replaces with an empty dictionary.
 */
using System.Collections.Generic;

namespace Summary.ValtaTor.Workflows.Person.Update
{
    public class UpdatePersonTaskViewModel
    {
        public string Key { get; set; }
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
        public Dictionary<string, string> ExProperties { get; set; }
    }
}
