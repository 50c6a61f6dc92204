/*
 * Produces one message or transaction file for download as TIFF or PDF. The handler reads the user
 * id and picks the format from the request or the user's stored preference. It applies a positive
 * delegator id to the user manager and checks the download permission. It then takes the message
 * id from Data and requests the file with any deselected pages. When bytes come back, Model also
 * gets a content type and a file name built from the id and format.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MediatR;

using WelsaRix.Web.Localization;
using Global = WelsaRix.Web.Localization.Global;
using FENNOLIN.BL.UT;
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using FENNOLIN.DL.DC;
using FENNOLIN.SL.User.Messages;
using FENNOLIN.BP.IF.Retr;

namespace FENNOLIN.SL.Common
{
    public class SaveImageAs
    {
        #region Model
        public class Model : IRequest
        {
            public byte[] FileByte { get; set; }
            public string FileName { get; set; }
            public string ContentType { get; set; }
        }
        #endregion Model

        #region Query
        public class Query : IRequest<Model>
        {
            public string Data { get; set; }
            public string IsMsg { get; set; }
            public string Type { get; set; }
            public string Des { get; set; }
            public string Delg { get; set; }
            public string Pro { get; set; }
        }
        #endregion Query

        #region Handler
        public sealed class CommandHandler : IRequestHandler<Query, Model>
        {
            private readonly IUserManager _userManager;
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAuthUserContext _authUserContext;

            /// <summary>
            /// Parsed delegation values. They stay 0 without Delg and are passed to the preference
            /// lookup either way.
            /// </summary>
            private long delegatorID = 0;
            private int delgProID = 0;
            private long _authUserId;

            public CommandHandler(IAuthUserContext authUserContext, IUserManager userManager, IObjRetrieval objRetrieval)
            {
                _authUserContext = authUserContext;
                _userManager = userManager;
                _objRetrieval = objRetrieval;
            }

            #region IRequestHandler 
            public async Task<Model> Handle(Query request, System.Threading.CancellationToken cancellationToken)
            {
                _authUserId = _authUserContext["FxUserID"].ConvertToLong();

                var model = new Model();

                #region parameter
                DownloadFileType downloadType = DownloadFileType.TIF;

                if (request.Type == null)
                {
                    downloadType = _objRetrieval.GetConfigValue(_authUserId, "USER.PREFER.PRINT.SAVE.FORMAT").Trim().ToUpperInvariant().Equals("PDF") ? DownloadFileType.PDF : DownloadFileType.TIF;
                }
                else
                {
                    // Type is upper-cased without trimming, so "pdf" selects PDF but " pdf" falls
                    // back to TIF.
                    downloadType = request.Type.ToUpperInvariant().Equals("PDF") ? DownloadFileType.PDF : DownloadFileType.TIF;
                }
                if (!string.IsNullOrEmpty(request.Delg))
                {
                    delegatorID = request.Delg.ConvertToLong();
                    delgProID = request.Pro.ConvertToInt();
                }
                #endregion parameter

                string contentType = (downloadType == DownloadFileType.TIF) ? "image/tiff" : "application/pdf";

                try
                {
                    // Delegation is applied only when the parsed delegator id is positive, not
                    // merely when Delg is non-empty.
                    if (delegatorID > 0)
                    {
                        _userManager.DelegatorID = delegatorID;
                        _userManager.DelgProfileID = delgProID;
                    }

                    var userPreference = _objRetrieval.GetUserPreference(delegatorID, delgProID);

                    // Saving needs AllowDownload rather than the print permission. Without it, a
                    // localized error is thrown before any file is built.
                    if (!userPreference.AllowDownload)
                    {
                        throw new Exception(Global.Common.NoPermissionSave);
                    }

                    var selectedMsg = request.Data;

                    byte[] outByte = null;
                    string deselectPages = string.Empty;
                    bool isMsgBox = true;

                    if (!string.IsNullOrEmpty(request.IsMsg))
                    {
                        // Only an exact "1", with no trimming, keeps the message path. Other
                        // non-empty values select the transaction path.
                        isMsgBox = request.IsMsg.Equals("1") ? true : false;
                    }
                    if (!string.IsNullOrEmpty(request.Des))
                    {
                        deselectPages = request.Des;
                    }

                    var lstDeselectPagesNo = GetDeselectPageList(deselectPages);
                    // Data is read as a single item, and the id is the text before the first '|';
                    // for example, "345|x" gives 345.
                    long msgId = Convert.ToInt64(selectedMsg.Split('|')[0].Trim());

                    if (isMsgBox)
                    {
                        outByte = _userManager.SaveMsgFile(msgId, downloadType, lstDeselectPagesNo, false);
                    }
                    else
                    {
                        // On the transaction path, the same parsed id is passed as the transaction
                        // identifier.
                        outByte = _userManager.SaveXsactFile(msgId, downloadType, lstDeselectPagesNo, false);
                    }
                    if (outByte != null)
                    {
                        model.FileByte = outByte;
                        model.ContentType = contentType;

                        // For example, id 345 gives "FaxDelivery_345.pdf" for PDF and
                        // "FaxDelivery_345.tif" for TIF.
                        var fileName = string.Format("FaxDelivery_{0}.{1}", msgId, downloadType == DownloadFileType.PDF ? "pdf" : "tif");
                        model.FileName = fileName;
                    }
                }
                catch (GARTEVIOException)
                {
                    throw;
                }
                catch (Exception)
                {
                    throw;
                }
                // When the file call returns null, the model comes back with all three properties
                // null.
                return model;
            }
            #endregion IRequestHandler

            /// <summary>
            /// Splits on ';' and skips blank pieces; for example, "1; 4" yields [1, 4]. A
            /// non-numeric page throws.
            /// </summary>
            private List<int> GetDeselectPageList(string deselectPages)
            {
                var lstDeselectPagesNo = new List<int>();
                foreach (var pg in deselectPages.Split(';'))
                {
                    if (!string.IsNullOrWhiteSpace(pg.Trim()))
                    {
                        lstDeselectPagesNo.Add(Convert.ToInt32(pg.Trim()));
                    }
                }
                return lstDeselectPagesNo;
            }
        }
        #endregion Handler
    }
}
