/*
 * Builds a downloadable print file for one or more messages, as TIFF or PDF. The handler takes the
 * format from the request or, when Type is null, from the user's stored preference. It then
 * applies any delegator and profile to the user manager, checks the print permission and parses
 * the Data string into message ids. A single id goes to the message or transaction print call with
 * optional deselected pages, and any other count goes to the list print call. The bytes and
 * content type come back in Model, and FileName is not set here.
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
using FENNOLIN.BP.IF.Retr;

namespace FENNOLIN.SL.Common
{
    public class PrintLocal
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
            public string Type { get; set; }
            public string Delg { get; set; }
            public string Pro { get; set; }
            public string Data { get; set; }
            public string Des { get; set; }
            public string IsMsg { get; set; }
        }
        #endregion Query

        #region Handler
        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IAuthUserContext _authUserContext;
            private readonly IUserManager _usrMgr;
            private readonly IObjRetrieval _objRetrieval;

            /// <summary>
            /// Delegation values parsed in Handle. They stay 0 when no Delg is sent, and whatever
            /// they hold is what the preference lookup receives.
            /// </summary>
            private long delegatorID = 0;
            private int delgProID = 0;
            private long userID;

            public QueryHandler(IAuthUserContext authUserContext, IUserManager usrMgr, IObjRetrieval objRetrieval)
            {
                _authUserContext = authUserContext;
                _usrMgr = usrMgr;
                _objRetrieval = objRetrieval;
            }

            #region IRequestHandler
            public async Task<Model> Handle(Query request, System.Threading.CancellationToken cancellationToken)
            {
                var model = new Model();
                var dataUid = _authUserContext["FxUserID"];

                #region init parameters
                userID = dataUid.ConvertToLong();

                DownloadFileType downloadType = DownloadFileType.TIF; 

                if (request.Type == null)
                {
                    // Only a trimmed, upper-cased "PDF" picks PDF. For example, "pdf " becomes
                    // PDF, while "PNG" falls back to TIF.
                    downloadType = _objRetrieval.GetConfigValue(userID, "USER.PREFER.PRINT.SAVE.FORMAT").Trim().ToUpperInvariant().Equals("PDF") ? DownloadFileType.PDF : DownloadFileType.TIF;
                }
                else
                {
                    downloadType = request.Type.Trim().ToUpperInvariant().Equals("PDF") ? DownloadFileType.PDF : DownloadFileType.TIF;
                }

                if (!string.IsNullOrEmpty(request.Delg))
                {
                    delegatorID = request.Delg.Trim().ConvertToLong();
                    // Pro is read only when Delg is present, so a profile id without a delegator
                    // is ignored.
                    delgProID = request.Pro.ConvertToInt();
                }
                #endregion init parameters
                string contentType = (downloadType == DownloadFileType.TIF) ? "image/tiff" : "application/pdf";

                try
                {
                    if (!string.IsNullOrEmpty(request.Delg))
                    {
                        // These are set before the print calls below, which run on the same user
                        // manager instance.
                        _usrMgr.DelegatorID = delegatorID;
                        _usrMgr.DelgProfileID = delgProID;
                    }

                    var userPreference = _objRetrieval.GetUserPreference(delegatorID, delgProID);

                    // Missing print permission stops the request with a localized message before
                    // Data is parsed.
                    if (!userPreference.AllowPrint)
                    {
                        throw new Exception(Global.Common.NoPermissionPrint);
                    }

                    var data = request.Data;

                    var lstMsgID = GetMsgListFrmData(data);
                    byte[] outByte = null;

                    // Exactly one id allows page deselection and the message/transaction choice.
                    // Zero or several ids go to the list call, which receives neither Des nor
                    // IsMsg.
                    if (lstMsgID.Count == 1)
                    {
                        string deselectPages = string.Empty;
                        bool isMsgBox = true;

                        if (!string.IsNullOrEmpty(request.Des))
                        {
                            deselectPages = request.Des.Trim();
                        }
                        if (!string.IsNullOrEmpty(request.IsMsg))
                        {
                            // Only "1" keeps the message path, and any other non-empty value
                            // selects the transaction path. An absent IsMsg also keeps the message
                            // path.
                            isMsgBox = request.IsMsg.Trim().Equals("1") ? true : false;
                        }

                        var lstDeselectPagesNo = GetDeselectPageList(deselectPages);

                        if (isMsgBox)
                        {
                            outByte = _usrMgr.PrintMsgLocal(lstMsgID[0], downloadType, lstDeselectPagesNo, true);
                        }
                        else
                        {
                            outByte = _usrMgr.PrintXsactLocal(lstMsgID[0], downloadType, lstDeselectPagesNo, true);
                        }
                    }
                    else
                    {
                        outByte = _usrMgr.PrintMsgListLocal(lstMsgID, downloadType, true);
                    }

                    // A null result leaves FileByte and ContentType null in the returned model.
                    if (outByte != null)
                    {
                        model.FileByte = outByte;
                        model.ContentType = contentType;
                    }
                    return model;
                }
                catch (GARTEVIOException)
                {
                    throw;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            #endregion IRequestHandler

            /// <summary>
            /// Turns a semicolon list such as "2; 5;;7" into [2, 5, 7]. Blank pieces are skipped,
            /// and a non-numeric piece makes Convert.ToInt32 throw.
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

            /// <summary>
            /// Keeps the text before the first '|' of each semicolon-separated entry, after
            /// stripping leading and trailing slashes. For example, "/101|a;202|b/" yields [101,
            /// 202].
            /// </summary>
            private List<long> GetMsgListFrmData(string data)
            {
                var lstMsgID = new List<long>();
                var lstData = data.Trim('/').Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var item in lstData)
                {
                    if (!string.IsNullOrWhiteSpace(item.Trim()))
                    {
                        var temp = item.Split('|');
                        lstMsgID.Add(Convert.ToInt64(temp[0].Trim()));
                    }
                }
                return lstMsgID;
            }
        }
        #endregion Handler
    }
}
