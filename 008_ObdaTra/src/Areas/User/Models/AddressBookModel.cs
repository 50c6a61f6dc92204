/*
 * Holds an address book entry's identifier and display name as plain strings.
 */
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using WelsaRix.Web.Localization.User.AddressBook;

namespace ObdaTra.Areas.User.Models
{
    public class AddressBookModel 
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
