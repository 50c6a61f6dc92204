/*
 * Extends OBRecipient so that four ids can arrive from JSON as strings. Each of UserIDVM,
 * ContactIDVM, TransactIDVM and AddressIDVM keeps the raw text and writes Convert.ToInt64 of it
 * into the matching inherited long property. Cat, Id, NotifyListVM and EncryptStatus are plain
 * JSON-bound values with no link to the base class.
 */
using FENNOLIN.Entity.Msg;
using Newtonsoft.Json;
using System;

namespace FENNOLIN.SL.Common
{
    /// <summary>
    /// OBRecpientVM class
    /// </summary>
    public class OBRecipientVM : OBRecipient
    {
        /// <summary>
        /// UserID VM
        /// </summary>
        [JsonProperty("UserIDVM")]
        public string UserIDVM
        {
            get
            {
                return _UserIDVM;
            }
            set
            {
                _UserIDVM = value;
                // The same rule holds for all four id setters here: null gives 0, text such as
                // "abc" throws FormatException, and a value past the long range throws
                // OverflowException. In each failing case the raw string has already been stored
                // and the base id keeps its old value.
                var userID = Convert.ToInt64(value);
                this.UserID = userID;
            }
        }

        /// <summary>
        /// ContactID VM
        /// </summary>
        [JsonProperty("ContactIDVM")]
        public string ContactIDVM
        {
            get
            {
                return _ContactIDVM;
            }
            set
            {
                _ContactIDVM = value;
                var contactID = Convert.ToInt64(value);
                this.ContactID = contactID;
            }
        }

        [JsonProperty("TransactIDVM")]
        public string TransactIDVM
        {
            get
            {
                return _TransactIDVM;
            }
            set
            {
                _TransactIDVM = value;
                var transactID = Convert.ToInt64(value);
                this.TransactID = transactID;
            }
        }

        [JsonProperty("AddressIDVM")]
        public string AddressIDVM
        {
            get
            {
                return _AddressIDVM;
            }
            set
            {
                _AddressIDVM = value;
                var addressID = Convert.ToInt64(value);
                this.AddressID = addressID;
            }
        }

        /// <summary>
        /// Cat, Id and NotifyListVM are stored as given; nothing in this class parses them or
        /// copies them to the base.
        /// </summary>
        [JsonProperty("Cat")]
        public string Cat { get; set; }

        [JsonProperty("Id")]
        public string Id { get; set; }

        [JsonProperty("NotifyListVM")]
        public string NotifyListVM { get; set; }


        /// <summary>
        /// Encrypt status
        /// </summary>
        [JsonProperty("EncryptStatus")]
        public EncryptStatus EncryptStatus { get; set; }

        /// <summary>
        /// The getters return these "0" defaults before any set. The defaults are not pushed into
        /// UserID, ContactID, TransactID or AddressID, because only the setters do that.
        /// </summary>
        private string _UserIDVM = "0";
        private string _ContactIDVM = "0";
        private string _TransactIDVM = "0";
        private string _AddressIDVM = "0";
    }
}
