/*
 * Builds an admin view of one user's permission and control settings by handling a MediatR query.
 * Handle turns the string user id into a long, fetches that user's config list through
 * IObjRetrieval, and hands it, with a map from each Model property name to a config identifier, to
 * ConversionUtils.MapConfigType, which returns the filled Model. Three map entries also carry
 * XmlItems option lists: the folder level list read from the XML file named in the query, and one
 * size list parsed from a localized XML string. Those three properties are typed with
 * IEnumerable<SelectListItem> as their second type argument. ManageUserPermissionHelper returns
 * the same keys and ConfigIds with no XmlItems, so it needs no file path; the two maps are written
 * out separately and must be edited together to stay alike.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.DL.XML;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Xml;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Extension;
using MediatR;
using System.Web.Mvc;
using FENNOLIN.Entity.ViewModels;

namespace FENNOLIN.SL.Admin.DomainManagement.Manage {
    
    /// <summary>
    /// Container for the request, response and handler types of this feature; it holds no state of
    /// its own, so all behaviour sits in the nested types.
    /// </summary>
    public sealed class ManageUserPermission
    {
        /// <summary>
        /// Empty constructor; nothing is initialised here because the class has no fields.
        /// </summary>
        public ManageUserPermission() {
        }

        /// <summary>
        /// Response of Query, one property per setting; it also implements IRequest with no
        /// response type, so it can be sent through MediatR as a request in its own right.
        /// </summary>
        public class Model : IRequest {
            /// <summary>
            /// Each property name matches a key in the config maps below exactly, and that key is
            /// how its ConfigId is tied to it, so renaming a property without renaming the key
            /// breaks the link.
            /// </summary>
            public ConfigType<string,string> UsrAutoLogon { get; set; }
            public ConfigType<string,string> UsrMsgAssign { get; set; }
            public ConfigType<string,string> UsrMsgDeletePermanentAllow { get; set; }
            public ConfigType<string,string> UsrBroadcastAllow { get; set; }
            public ConfigType<string,string> UsrDelegationAllow { get; set; }
            public ConfigType<string,string> UsrMsgAutoResumeOn { get; set; }
            public ConfigType<string,string> UsrMsgHistoryViewAllow { get; set; }
            public ConfigType<string,string> UsrMsgDownload { get; set; }
            public ConfigType<string,string> UsrMsgPrint { get; set; }
            public ConfigType<string,string> UsrAddrBookEdit { get; set; }
            /// <summary>
            /// One of the three properties whose second type argument is a SelectListItem sequence;
            /// its map entry carries the folder level list read from the query's XML file.
            /// </summary>
            public ConfigType<string,IEnumerable<SelectListItem>> UsrPFolderLevelAllow { get; set; }
            /// <summary>
            /// The receive and send success and fail flags follow the same plain string pattern as
            /// the flags above, mapped to ConfigIds ending in RECEIVE or SEND plus SUCCESS or FAIL.
            /// </summary>
            public ConfigType<string,string> UsrMsgRecvSuccess { get; set; }
            public ConfigType<string,string> UsrMsgRecvFail { get; set; }
            public ConfigType<string,string> UsrMsgSendSuccess { get; set; }
            public ConfigType<string,string> UsrMsgSendFail { get; set; }
            public ConfigType<string,string> UsrMsgSendBatch { get; set; }
            /// <summary>
            /// Start of the receive control group; its map entries use ConfigIds under
            /// RECV.CTRL.USER.FORWARD, most of them told apart only by a numeric suffix.
            /// </summary>
            public ConfigType<string, string> RecvCtrlUsrFwdOn { get; set; }
            public ConfigType<string,string> RecvCtrlUsrFwdFax { get; set; }
            public ConfigType<string,string> RecvCtrlUsrFwdFaxRaw { get; set; }
            public ConfigType<string,string> RecvCtrlUsrFwdEmail { get; set; }
            public ConfigType<string,string> RecvCtrlUsrFwdAttachEmail { get; set; }
            /// <summary>
            /// Shares the same size option list object as the send attachment size and the upload
            /// quota properties.
            /// </summary>
            public ConfigType<string,IEnumerable<SelectListItem>> RecvCtrlUsrFwdAttachSizeEmail { get; set; }
            public ConfigType<string,string> RecvCtrlUsrFwdHttp { get; set; }
            public ConfigType<string,string> RecvCtrlUsrFwdFtp { get; set; }
            public ConfigType<string,string> RecvCtrlUsrFwdFile { get; set; }
            public ConfigType<string,string> RecvCtrlUsrFwdPrinter { get; set; }
            /// <summary>
            /// Start of the send control group; its map entries use ConfigIds under SEND.CTRL.USER,
            /// mostly distinguished by a numeric suffix, with INTL and COLOR added to one suffix
            /// for the two fax variants.
            /// </summary>
            public ConfigType<string, string> SendCtrlUsrOn { get; set; }
            public ConfigType<string,string> SendCtrlUsrFax { get; set; }
            public ConfigType<string,string> SendCtrlUsrFaxIntl { get; set; }
            public ConfigType<string,string> SendCtrlUsrFaxColor { get; set; }
            public ConfigType<string,string> SendCtrlUsrFaxRaw { get; set; }
            public ConfigType<string,string> SendCtrlUsrEmail { get; set; }
            public ConfigType<string,string> SendCtrlUsrAttachEmail { get; set; }
            /// <summary>
            /// Gets its options from the same size list as the receive attachment size, so both
            /// dropdowns offer identical choices.
            /// </summary>
            public ConfigType<string,IEnumerable<SelectListItem>> SendCtrlUsrAttachSizeEmail { get; set; }
            public ConfigType<string,string> SendCtrlUsrHttp { get; set; }
            public ConfigType<string,string> SendCtrlUsrFtp { get; set; }
            public ConfigType<string,string> SendCtrlUsrFile { get; set; }
            public ConfigType<string,string> SendCtrlUsrPrinter { get; set; }
            /// <summary>
            /// Single forward control switch, mapped to FORWARD.CTRL.USER.ON.
            /// </summary>
            public ConfigType<string,string> FwdCtrlUsrOn { get; set; }
            /// <summary>
            /// Start of the document control pair, mapped under DOC.CTRL.USER.
            /// </summary>
            public ConfigType<string,string> DocCtrlUsrUploadAllow { get; set; }
            /// <summary>
            /// Upload quota is offered from the size list rather than as free text, like both
            /// attachment size properties.
            /// </summary>
            public ConfigType<string,IEnumerable<SelectListItem>> DocCtrlUsrUploadQuota { get; set; }
        }

        /// <summary>
        /// Input to the handler; both values must be set before sending, since the id selects whose
        /// configs are loaded and the path is read while building the map.
        /// </summary>
        public class Query : IRequest<Model> {
            /// <summary>
            /// Kept as a string and converted with ConvertToLong in Handle, so the caller may pass
            /// it straight from a form or route value.
            /// </summary>
            public string UserId { get; set; }
            /// <summary>
            /// Path of the XML file that GenerateConfigMap searches for the FolderLevel list; it is
            /// read on every query.
            /// </summary>
            public string XmlDefaultFilePath { get; set; }
        }

        /// <summary>
        /// Answers Query with a Model by combining the stored user configs with a freshly built
        /// property-to-ConfigId map.
        /// </summary>
        public sealed class QueryHandler : IRequestHandler<Query, Model> {
            /// <summary>
            /// Retrieval service given by the caller of the constructor; it is the only source of
            /// the user's stored settings.
            /// </summary>
            private readonly IObjRetrieval _objRetrieval;
            /// <summary>
            /// Overwritten at the start of each Handle call and read only by the retrieval call
            /// that follows it.
            /// </summary>
            private long _userId;

            /// <summary>
            /// Takes the retrieval service as its one dependency, so tests can pass a stub in place
            /// of the real store.
            /// </summary>
            public QueryHandler(IObjRetrieval objRetrieval) {
                _objRetrieval = objRetrieval;
            }

            /// <summary>
            /// Does all its work synchronously and wraps the finished Model in a completed task, so
            /// the await returns at once without yielding.
            /// </summary>
            public async Task<Model> Handle(Query request, CancellationToken cancellationToken) {
                // The conversion must come first because GetUserConfigList takes a long; how a
                // non-numeric id is treated depends on ConvertToLong.
                _userId = request.UserId.ConvertToLong();
                // Loads every config row for the user; selecting the wanted rows is left to
                // MapConfigType through the ConfigIds in the map.
                var userConfigs = _objRetrieval.GetUserConfigList(_userId);
                // GenerateConfigMap runs here, after the configs are loaded, and its map is built
                // anew per request because the folder list comes from the request's file path. For
                // example the entry keyed UsrAutoLogon carries ConfigId USER.AUTO.LOGON, so the
                // value for that id ends up in Model.UsrAutoLogon.
                var result = ConversionUtils.MapConfigType<Model>(GenerateConfigMap(request), userConfigs);

                // Task.FromResult produces an already completed task, so this line only satisfies
                // the async signature.
                return await Task.FromResult(result);
            }
            
            /// <summary>
            /// Returns a fresh map with one entry per Model property, 41 in all, keyed by the exact
            /// property name; only three entries set XmlItems.
            /// </summary>
            private Dictionary<string, ConfigAttributeModel> GenerateConfigMap(Query request) {
                // Reads the list named FolderLevel out of the file at the query's path; it is
                // attached only to the UsrPFolderLevelAllow entry.
                var list = ConversionUtils.GetXmlByName(request.XmlDefaultFilePath, "FolderLevel");
                // Parses the localized size XML once per call; the single resulting object is
                // assigned to all three size-related entries, so they share one instance.
                var sizeList = XMLString.Load<XmlItems>(Localize.SizeXml());
                
                // Keys must be unique and must spell Model property names; a repeated key makes
                // the collection initializer throw when Add is called twice with the same key, and
                // a misspelled key leaves its property unfilled by this map.
                return new Dictionary<string, ConfigAttributeModel> {
                    {
                        "UsrAutoLogon", new ConfigAttributeModel() {
                            ConfigId = "USER.AUTO.LOGON"
                        }
                    },

                    {
                        "UsrMsgAssign", new ConfigAttributeModel() {
                            ConfigId = "USER.MSG.ASSIGN"
                        }
                    },
                    {
                        "UsrMsgDeletePermanentAllow", new ConfigAttributeModel() {
                            ConfigId = "USER.MSG.DELETE.PERMANENT.ALLOW"
                        }
                    },
                    {
                        "UsrBroadcastAllow", new ConfigAttributeModel() {
                            ConfigId = "USER.BROADCAST.ALLOW"
                        }
                    },
                    {
                        "UsrDelegationAllow", new ConfigAttributeModel() {
                            ConfigId = "USER.DELEGATION.ALLOW"
                        }
                    },
                    {
                        "UsrMsgAutoResumeOn", new ConfigAttributeModel() {
                            ConfigId = "USER.MSG.AUTO.RESUME.ON"
                        }
                    },
                    {
                        "UsrMsgHistoryViewAllow", new ConfigAttributeModel() {
                            ConfigId = "USER.MSG.HISTORY.VIEW.ALLOW"
                        }
                    },
                    {
                        "UsrMsgDownload", new ConfigAttributeModel() {
                            ConfigId = "USER.MSG.DOWNLOAD"
                        }
                    },
                    {
                        "UsrMsgPrint", new ConfigAttributeModel() {
                            ConfigId = "USER.MSG.PRINT"
                        }
                    },
                    {
                        "UsrAddrBookEdit", new ConfigAttributeModel() {
                            ConfigId = "USER.ADDRBOOK.EDIT"
                        }
                    },
                    {
                        "UsrPFolderLevelAllow", new ConfigAttributeModel() {
                            ConfigId = "USER.P.FOLDER.LEVEL.ALLOW", XmlItems = list
                        }
                    },
                    {
                        "UsrMsgRecvSuccess", new ConfigAttributeModel() {
                            ConfigId = "USER.MSG.RECEIVE.SUCCESS"
                        }
                    },
                    {
                        "UsrMsgRecvFail", new ConfigAttributeModel() {
                            ConfigId = "USER.MSG.RECEIVE.FAIL"
                        }
                    },
                    {
                        "UsrMsgSendSuccess", new ConfigAttributeModel() {
                            ConfigId = "USER.MSG.SEND.SUCCESS"
                        }
                    },
                    {
                        "UsrMsgSendFail", new ConfigAttributeModel() {
                            ConfigId = "USER.MSG.SEND.FAIL"
                        }
                    },
                    {
                        "UsrMsgSendBatch", new ConfigAttributeModel() {
                            ConfigId = "USER.MSG.SEND.BATCH"
                        }
                    },
                    {
                        "RecvCtrlUsrFwdOn", new ConfigAttributeModel() {
                            ConfigId = "RECV.CTRL.USER.FORWARD.ON"
                        }
                    },
                    {
                        "RecvCtrlUsrFwdFax", new ConfigAttributeModel() {
                            ConfigId = "RECV.CTRL.USER.FORWARD_2"
                        }
                    },
                    {
                        "RecvCtrlUsrFwdFaxRaw", new ConfigAttributeModel() {
                            ConfigId = "RECV.CTRL.USER.FORWARD_9"
                        }
                    },
                    {
                        "RecvCtrlUsrFwdEmail", new ConfigAttributeModel() {
                            ConfigId = "RECV.CTRL.USER.FORWARD_1"
                        }
                    },
                    {
                        "RecvCtrlUsrFwdAttachEmail", new ConfigAttributeModel() {
                            ConfigId = "RECV.CTRL.USER.FORWARD.ATTACH_1"
                        }
                    },
                    {
                        "RecvCtrlUsrFwdAttachSizeEmail", new ConfigAttributeModel() {
                            ConfigId = "RECV.CTRL.USER.FORWARD.ATTACH.MAXBYTES_1", XmlItems = sizeList
                        }
                    },
                    {
                        "RecvCtrlUsrFwdHttp", new ConfigAttributeModel() {
                            ConfigId = "RECV.CTRL.USER.FORWARD_3"
                        }
                    },
                    {
                        "RecvCtrlUsrFwdFtp", new ConfigAttributeModel() {
                            ConfigId = "RECV.CTRL.USER.FORWARD_4"
                        }
                    },
                    {
                        "RecvCtrlUsrFwdFile", new ConfigAttributeModel() {
                            ConfigId = "RECV.CTRL.USER.FORWARD_5"
                        }
                    },
                    {
                        "RecvCtrlUsrFwdPrinter", new ConfigAttributeModel() {
                            ConfigId = "RECV.CTRL.USER.FORWARD_6"
                        }
                    },
                    {
                        "SendCtrlUsrOn", new ConfigAttributeModel() {
                            ConfigId = "SEND.CTRL.USER.ON"
                        }
                    },
                    {
                        "SendCtrlUsrFax", new ConfigAttributeModel() {
                            ConfigId = "SEND.CTRL.USER_2"
                        }
                    },
                    {
                        "SendCtrlUsrFaxIntl", new ConfigAttributeModel() {
                            ConfigId = "SEND.CTRL.USER_2.INTL"
                        }
                    },
                    {
                        "SendCtrlUsrFaxColor", new ConfigAttributeModel() {
                            ConfigId = "SEND.CTRL.USER_2.COLOR"
                        }
                    },
                    {
                        "SendCtrlUsrFaxRaw", new ConfigAttributeModel() {
                            ConfigId = "SEND.CTRL.USER_9"
                        }
                    },
                    {
                        "SendCtrlUsrEmail", new ConfigAttributeModel() {
                            ConfigId = "SEND.CTRL.USER_1"
                        }
                    },
                    {
                        "SendCtrlUsrAttachEmail", new ConfigAttributeModel() {
                            ConfigId = "SEND.CTRL.USER.ATTACH_1"
                        }
                    },
                    {    "SendCtrlUsrAttachSizeEmail", new ConfigAttributeModel() {
                            ConfigId = "SEND.CTRL.USER.ATTACH.MAXBYTES_1", XmlItems = sizeList
                        }
                    },
                    {
                        "SendCtrlUsrHttp", new ConfigAttributeModel() {
                            ConfigId = "SEND.CTRL.USER_3"
                        }
                    },
                    {
                        "SendCtrlUsrFtp", new ConfigAttributeModel() {
                            ConfigId = "SEND.CTRL.USER_4"
                        }
                    },
                    {
                        "SendCtrlUsrFile", new ConfigAttributeModel() {
                            ConfigId = "SEND.CTRL.USER_5"
                        }
                    },
                    {
                        "SendCtrlUsrPrinter", new ConfigAttributeModel() {
                            ConfigId = "SEND.CTRL.USER_6"
                        }
                    },
                    {
                        "FwdCtrlUsrOn", new ConfigAttributeModel() {
                            ConfigId = "FORWARD.CTRL.USER.ON"
                        }
                    },
                    {
                        "DocCtrlUsrUploadAllow", new ConfigAttributeModel() {
                            ConfigId = "DOC.CTRL.USER.UPLOAD.ALLOW"
                        }
                    },
                    {
                        "DocCtrlUsrUploadQuota", new ConfigAttributeModel() {
                            ConfigId = "DOC.CTRL.USER.UPLOAD.QUOTA", XmlItems = sizeList
                        }
                    }
                };
            }
        }
    }

    /// <summary>
    /// Static, stateless access to the property-to-ConfigId map for code that has no Query and no
    /// XML file path at hand.
    /// </summary>
    public static class ManageUserPermissionHelper
    {
        /// <summary>
        /// Gives the same 41 keys and ConfigIds as QueryHandler.GenerateConfigMap but sets no
        /// XmlItems, so entries that carry option lists there carry none here; a ConfigId changed
        /// in one map has to be changed in the other.
        /// </summary>
        public static Dictionary<string, ConfigAttributeModel> GenerateConfigMap() {
            // A new dictionary is built on every call, so a caller that adds, removes or alters
            // entries affects only its own copy.
            return new Dictionary<string, ConfigAttributeModel> {
                {
                    "UsrAutoLogon", new ConfigAttributeModel() {
                        ConfigId = "USER.AUTO.LOGON"
                    }
                },

                {
                    "UsrMsgAssign", new ConfigAttributeModel() {
                        ConfigId = "USER.MSG.ASSIGN"
                    }
                },
                {
                    "UsrMsgDeletePermanentAllow", new ConfigAttributeModel() {
                        ConfigId = "USER.MSG.DELETE.PERMANENT.ALLOW"
                    }
                },
                {
                    "UsrBroadcastAllow", new ConfigAttributeModel() {
                        ConfigId = "USER.BROADCAST.ALLOW"
                    }
                },
                {
                    "UsrDelegationAllow", new ConfigAttributeModel() {
                        ConfigId = "USER.DELEGATION.ALLOW"
                    }
                },
                {
                    "UsrMsgAutoResumeOn", new ConfigAttributeModel() {
                        ConfigId = "USER.MSG.AUTO.RESUME.ON"
                    }
                },
                {
                    "UsrMsgHistoryViewAllow", new ConfigAttributeModel() {
                        ConfigId = "USER.MSG.HISTORY.VIEW.ALLOW"
                    }
                },
                {
                    "UsrMsgDownload", new ConfigAttributeModel() {
                        ConfigId = "USER.MSG.DOWNLOAD"
                    }
                },
                {
                    "UsrMsgPrint", new ConfigAttributeModel() {
                        ConfigId = "USER.MSG.PRINT"
                    }
                },
                {
                    "UsrAddrBookEdit", new ConfigAttributeModel() {
                        ConfigId = "USER.ADDRBOOK.EDIT"
                    }
                },
                {
                    "UsrPFolderLevelAllow", new ConfigAttributeModel() {
                        ConfigId = "USER.P.FOLDER.LEVEL.ALLOW"
                    }
                },
                {
                    "UsrMsgRecvSuccess", new ConfigAttributeModel() {
                        ConfigId = "USER.MSG.RECEIVE.SUCCESS"
                    }
                },
                {
                    "UsrMsgRecvFail", new ConfigAttributeModel() {
                        ConfigId = "USER.MSG.RECEIVE.FAIL"
                    }
                },
                {
                    "UsrMsgSendSuccess", new ConfigAttributeModel() {
                        ConfigId = "USER.MSG.SEND.SUCCESS"
                    }
                },
                {
                    "UsrMsgSendFail", new ConfigAttributeModel() {
                        ConfigId = "USER.MSG.SEND.FAIL"
                    }
                },
                {
                    "UsrMsgSendBatch", new ConfigAttributeModel() {
                        ConfigId = "USER.MSG.SEND.BATCH"
                    }
                },
                {
                    "RecvCtrlUsrFwdOn", new ConfigAttributeModel() {
                        ConfigId = "RECV.CTRL.USER.FORWARD.ON"
                    }
                },
                {
                    "RecvCtrlUsrFwdFax", new ConfigAttributeModel() {
                        ConfigId = "RECV.CTRL.USER.FORWARD_2"
                    }
                },
                {
                    "RecvCtrlUsrFwdFaxRaw", new ConfigAttributeModel() {
                        ConfigId = "RECV.CTRL.USER.FORWARD_9"
                    }
                },
                {
                    "RecvCtrlUsrFwdEmail", new ConfigAttributeModel() {
                        ConfigId = "RECV.CTRL.USER.FORWARD_1"
                    }
                },
                {
                    "RecvCtrlUsrFwdAttachEmail", new ConfigAttributeModel() {
                        ConfigId = "RECV.CTRL.USER.FORWARD.ATTACH_1"
                    }
                },
                {    "RecvCtrlUsrFwdAttachSizeEmail", new ConfigAttributeModel() {
                        ConfigId = "RECV.CTRL.USER.FORWARD.ATTACH.MAXBYTES_1"
                    }
                },
                {
                    "RecvCtrlUsrFwdHttp", new ConfigAttributeModel() {
                        ConfigId = "RECV.CTRL.USER.FORWARD_3"
                    }
                },
                {
                    "RecvCtrlUsrFwdFtp", new ConfigAttributeModel() {
                        ConfigId = "RECV.CTRL.USER.FORWARD_4"
                    }
                },
                {
                    "RecvCtrlUsrFwdFile", new ConfigAttributeModel() {
                        ConfigId = "RECV.CTRL.USER.FORWARD_5"
                    }
                },
                {
                    "RecvCtrlUsrFwdPrinter", new ConfigAttributeModel() {
                        ConfigId = "RECV.CTRL.USER.FORWARD_6"
                    }
                },
                {
                    "SendCtrlUsrOn", new ConfigAttributeModel() {
                        ConfigId = "SEND.CTRL.USER.ON"
                    }
                },
                {
                    "SendCtrlUsrFax", new ConfigAttributeModel() {
                        ConfigId = "SEND.CTRL.USER_2"
                    }
                },
                {
                    "SendCtrlUsrFaxIntl", new ConfigAttributeModel() {
                        ConfigId = "SEND.CTRL.USER_2.INTL"
                    }
                },
                {
                    "SendCtrlUsrFaxColor", new ConfigAttributeModel() {
                        ConfigId = "SEND.CTRL.USER_2.COLOR"
                    }
                },
                {
                    "SendCtrlUsrFaxRaw", new ConfigAttributeModel() {
                        ConfigId = "SEND.CTRL.USER_9"
                    }
                },
                {
                    "SendCtrlUsrEmail", new ConfigAttributeModel() {
                        ConfigId = "SEND.CTRL.USER_1"
                    }
                },
                {
                    "SendCtrlUsrAttachEmail", new ConfigAttributeModel() {
                        ConfigId = "SEND.CTRL.USER.ATTACH_1"
                    }
                },
                {    "SendCtrlUsrAttachSizeEmail", new ConfigAttributeModel() {
                        ConfigId = "SEND.CTRL.USER.ATTACH.MAXBYTES_1"
                    }
                },
                {
                    "SendCtrlUsrHttp", new ConfigAttributeModel() {
                        ConfigId = "SEND.CTRL.USER_3"
                    }
                },
                {
                    "SendCtrlUsrFtp", new ConfigAttributeModel() {
                        ConfigId = "SEND.CTRL.USER_4"
                    }
                },
                {
                    "SendCtrlUsrFile", new ConfigAttributeModel() {
                        ConfigId = "SEND.CTRL.USER_5"
                    }
                },
                {
                    "SendCtrlUsrPrinter", new ConfigAttributeModel() {
                        ConfigId = "SEND.CTRL.USER_6"
                    }
                },
                {
                    "FwdCtrlUsrOn", new ConfigAttributeModel() {
                        ConfigId = "FORWARD.CTRL.USER.ON"
                    }
                },
                {
                    "DocCtrlUsrUploadAllow", new ConfigAttributeModel() {
                        ConfigId = "DOC.CTRL.USER.UPLOAD.ALLOW"
                    }
                },
                {
                    "DocCtrlUsrUploadQuota", new ConfigAttributeModel() {
                        ConfigId = "DOC.CTRL.USER.UPLOAD.QUOTA"
                    }
                }
            };
        }
    }
}
