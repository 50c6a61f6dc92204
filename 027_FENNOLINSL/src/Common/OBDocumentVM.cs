/*
 * Extends OBDocument with JSON-bound fields in which the document id arrives as a string. Setting
 * DocumentIDVM keeps the raw text and writes its Convert.ToInt64 value into the inherited
 * DocumentID, so the numeric id follows each string set.
 */
using FENNOLIN.Entity.Msg;
using Newtonsoft.Json;
using System;

namespace FENNOLIN.SL.Common
{
    /// <summary>
    /// OBDocumentVM class
    /// </summary>
    public class OBDocumentVM : OBDocument
    {
        /// <summary>
        /// DocumentID VM
        /// </summary>
        [JsonProperty("DocumentIDVM")]
        public string DocumentIDVM
        {
            get
            {
                return _DocumentIDVM;
            }
            set
            {
                _DocumentIDVM = value;
                // Convert.ToInt64 gives 0 for null, throws FormatException for text such as "12a"
                // and throws OverflowException past the long range. The raw string is already
                // stored by then, so a failed set leaves _DocumentIDVM changed and DocumentID as
                // it was.
                var documentID = Convert.ToInt64(value);
                this.DocumentID = documentID;
            }
        }

        /// <summary>
        /// Drive Access Type
        /// </summary>
        [JsonProperty("DriveAccessType")]
        public DriveAccessType DriveAccessType
        {
            get
            {
                return _DriveAccessType;
            }
            set
            {
                _DriveAccessType = value;
            }
        }

        [JsonProperty("DocUid")]
        public string DocUid { get; set; }

        [JsonProperty("EncryptedFilePath")]
        public string EncryptedFilePath { get; set; }

        [JsonProperty("IsAnnotated")]
        public bool IsAnnotated { get; set; }

        /// <summary>
        /// The getter returns "0" until the setter first runs; this initial value never passes
        /// through the setter, so it does not touch DocumentID.
        /// </summary>
        private string _DocumentIDVM = "0";
        private DriveAccessType _DriveAccessType;

    }
}
