/*
 * Plain data classes for messaging views. NewMessageModel carries new-message form fields,
 * dropdown configs with their rendered HTML, notification flags, and the recipient and document
 * lists. AddressVM, MessageRecord and ConfigAttributeModel hold address, message-list and
 * configuration values, mostly as strings. Apart from property defaults and one computed property,
 * none of these classes has any behaviour.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using FENNOLIN.SL.Account;
using FENNOLIN.SL.Extension;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.SL.User.Messages;
using Newtonsoft.Json;

namespace FENNOLIN.SL.Common
{
    /// <summary>
    /// Form values such as TxtSubject or DtpDelay are held as raw strings. Nothing here validates
    /// or parses them.
    /// </summary>
    public class NewMessageModel
    {
        public string HfMSF { set; get; }

        public string HfMSS { set; get; }

        public string HfMSB { set; get; }

        public string TxtFrom { set; get; }

        public string TxtCompany { set; get; }

        public string TxtSubject { set; get; }

        public string TxtNotes { set; get; }

        public string TxtBillingCode { set; get; }

        public string TxtApprovalReq { set; get; }

        public string DtpDelay { set; get; }

        /// <summary>
        /// Each ConfigType dropdown property starts as a new empty instance, so a freshly built
        /// model never returns null for these four.
        /// </summary>
        public ConfigType<string, IEnumerable<SelectListItem>> DdlRecpAddrType { set; get; } = new ConfigType<string, IEnumerable<SelectListItem>>();

        public ConfigType<string, IEnumerable<SelectListItem>> DdlPrinter { set; get; } = new ConfigType<string, IEnumerable<SelectListItem>>();

        public ConfigType<string, IEnumerable<SelectListItem>> DdlPriority { set; get; } = new ConfigType<string, IEnumerable<SelectListItem>>();

        public ConfigType<string, IEnumerable<SelectListItem>> DdlAddToAddrBk { set; get; } = new ConfigType<string, IEnumerable<SelectListItem>>();

        public string Recipient_faxNumber { set; get; }

        /// <summary>
        /// Both preferred formats default to PDF.
        /// </summary>
        public ConversionUtils.FormatFile UserPreferPrintSaveFormat { set; get; } = ConversionUtils.FormatFile.PDF;

        public ConversionUtils.FormatFile UserPreferFileFormat { set; get; } = ConversionUtils.FormatFile.PDF;

        public string DdlRecpAddrTypeHtml { set; get; }

        public string DdlPrinterHtml { set; get; }

        public string DdlPriorityHtml { set; get; }

        public string DdlAddToAddrBkHtml { set; get; }

        /// <summary>
        /// This is a stored string set to "PDF" at construction. It does not follow later changes
        /// to UserPreferPrintSaveFormat, unlike UserPreferFileFormatHtml below.
        /// </summary>
        public string UserPreferPrintSaveFormatHtml { set; get; } = ConversionUtils.FormatFile.PDF.ToString();

        /// <summary>
        /// This property is read-only and computed on each read, so it always matches
        /// UserPreferFileFormat's current value.
        /// </summary>
        public string UserPreferFileFormatHtml { 
            get
            {
                return UserPreferFileFormat.ToString();
            }
        }

        
        /// <summary>
        /// The delay time and date are kept as separate strings. Nothing in this class combines
        /// them with each other or with DtpDelay.
        /// </summary>
        public string DelayTimeString { get; set; }

        public string DelayDateString { get; set; }
        

        /// <summary>
        /// The notification, hold and delay flags default to false until set.
        /// </summary>
        public bool ChkNotifyFailed { get; set; }
        
        public bool ChkNotifySuccess { get; set; }

        public bool ChkNotifyBatch { get; set; }
                
        public bool ChkHold { set; get; }

        public bool ChkDelay { get; set; }

        public TrackingKey Tracking { get; set; }

        /// <summary>
        /// Reciptient info list
        /// </summary>
        public List<OBRecipientVM> RecpList { set; get; } = new List<OBRecipientVM>();

        /// <summary>
        /// Document info list
        /// </summary>
        public List<OBDocumentVM> DocList { set; get; } = new List<OBDocumentVM>();

        /// <summary>
        /// Delegation info
        /// </summary>
        public string DelgInfo { set; get; }

    }


    /// <summary>
    /// All ids here are kept as strings. Unlike OBRecipientVM, nothing in this class converts them
    /// to numbers.
    /// </summary>
    public class AddressVM
    {      
        public EncryptStatus EncryptStatus { get; set; }

        public string Id { get; set; }

        public string Cat { get; set; }

        public string AddrBookID { get; set; }
       
        public string SelectableContact { get; set; }

        public string AddressID { get; set; }

        public string Address { get; set; }

        public string Seq { get; set; }

        public string AddressTypeID { get; set; }
       
        public string CompanyName { get; set; }

        public string DisplayName { get; set; }

        public string CanonicalAddress { get; set; }

        public string DisplayAddress { get; set; }

        /// <summary>
        /// The two receipt flags are plain bools that default to false.
        /// </summary>
        public bool IsRRSOn { get; set; }

        public bool IsRRFOn { get; set; }

        public string ContactTypeID { get; set; }

        public string NotifyAddress { get; set; }

        public string ContactID { get; set; }
    }


    /// <summary>
    /// Every field except MsgType is a string, so row numbers, dates and yes/no values are held
    /// exactly as supplied and are never parsed here.
    /// </summary>
    public class MessageRecord
    {
        public string RowNum { get; set; }

        public string Id { get; set; }

        public string UserMsgID { get; set; }
        
        public string MID { get; set; }

        public string CreatedDate { get; set; }

        public string CompleteDate { get; set; }

        public string MsgNo { get; set; }

        public string From { get; set; }

        public string Pages { get; set; }

        public string Tracking { get; set; }

        public string Status { get; set; }

        public string CallerId { get; set; }

        public string Recipient { get; set; }

        public string Subject { get; set; }
        
        public string RoutingInfo { get; set; }

        public string FullPath { get; set; }

        public string ProcessSignID { get; set; }

        public string IsRead { get; set; }

        public string MsgStatusID { get; set; }

        public string MsgStatusErrInfo { get; set; }

        public string IsPrinted { get; set; }

        public string IsSave { get; set; }

        public string IsForwarded { get; set; }

        public string WithNotification { get; set; }

        public string ApprovalReqID { get; set; }

        /// <summary>
        /// MsgType is the only numeric field. MsgTypeLabel is a separate string and is not derived
        /// from MsgType here.
        /// </summary>
        public int MsgType { get; set; }

        public string MsgTypeLabel { get; set; }

        public string CalledNumber { get; set; }
    
    }

    public class ConfigAttributeModel
    {
        public string ConfigId { get; set; }

        /// <summary>
        /// Value is typed as object, so it can hold any value and readers must cast it to use it.
        /// </summary>
        public Object Value { get; set; }

        public Entity.Xml.XmlItems XmlItems { get; set; }
    
    }
}
