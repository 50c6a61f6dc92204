/*
 * Sends selected messages to a network printer. The command handler applies an optional delegator
 * and profile to the user manager and reads the printer id from the selected printer string. It
 * then prints one item as a message or transaction with optional deselected pages, or any other
 * count as a message list. Only the list path fills Response.Result, with its return code as text.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MediatR;

using WelsaRix.Web.Localization;
using FENNOLIN.BL.UT;
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using FENNOLIN.DL.DC;
using FENNOLIN.SL.User.Messages;
using FENNOLIN.Entity.Msg;

namespace FENNOLIN.SL.Common
{
    public class PrintNetworkAction
    {
        #region Response
        public class Response : IRequest
        {
            public string Result { get; set; }
        }
        #endregion

        #region Model
        public class Model : IRequest<Response>
        {
            public Messages.PrintNetwork PrintNetwork { get; set; }
            public Transact[] SelectedMsg { get; set; }
            public string DelegatorID { get; set; }
            public string DelgProID { get; set; }
        }
        #endregion Model

        #region CommandHandler
        public sealed class CommandHandler : IRequestHandler<Model, Response>
        {
            private readonly IUserManager _userManager;
            private readonly IAuthUserContext _authUserContext;

            public CommandHandler(IAuthUserContext authUserContext, IUserManager userManager)
            {
                _authUserContext = authUserContext;
                _userManager = userManager;
            }

            #region IRequestHandler
            public async Task<Response> Handle(Model model, System.Threading.CancellationToken cancellationToken)
            {
                var objPrinter = model.PrintNetwork;
                var selectedMsg = model.SelectedMsg;

                // Delegator and profile arrive as strings, and empty values leave the parsed ids
                // at 0.
                string delegatorID = model.DelegatorID;
                string delgProID = model.DelgProID;

                try
                {
                    var result = new Response();
                    long usrID = 0;
                    int usrProfID = 0;

                    if (!string.IsNullOrEmpty(delegatorID))
                    {
                        usrID = delegatorID.ConvertToLong();
                    }

                    if (!string.IsNullOrEmpty(delgProID))
                    {
                        usrProfID = delgProID.ConvertToInt();
                    }

                    // Delegation is applied only for a positive delegator id, so a profile id on
                    // its own is never set.
                    if (usrID > 0)
                    {
                        _userManager.DelegatorID = usrID;
                        _userManager.DelgProfileID = usrProfID;
                    }

                    // The printer id is the part after the first '|'; for example, "Office|12"
                    // gives 12. A value without '|' throws IndexOutOfRangeException.
                    var printerID = Convert.ToInt32(objPrinter.SelectedNetPrinter.Trim().Split('|')[1]);

                    if (selectedMsg.Length == 1)
                    {
                        bool isMsgBox = true;
                        if (!string.IsNullOrEmpty(objPrinter.IsMsg))
                        {
                            // This flag is compared with "true" case-insensitively after trimming.
                            // Any other non-empty text selects the transaction path.
                            isMsgBox = objPrinter.IsMsg.Trim().ToLowerInvariant().Equals("true") ? true : false;
                        }

                        string deselectPages = string.Empty;
                        if (!string.IsNullOrEmpty(objPrinter.Des))
                        {
                            deselectPages = objPrinter.Des.Trim();
                        }
                        var lstDeselectPagesNo = GetDeselectPageList(deselectPages);

                        if (isMsgBox)
                        {
                            // BannerPg must be integer text. "0" gives false and any other integer
                            // gives true through Convert.ToBoolean(int).
                            _userManager.PrintMsgNetwork(selectedMsg[0].MessageID, printerID, objPrinter.PaperSize.Trim(), Convert.ToBoolean(int.Parse(objPrinter.BannerPg.Trim())), lstDeselectPagesNo);
                        }
                        else
                        {
                            // The transaction path sends the selected item's TransactID, not its
                            // MessageID.
                            _userManager.PrintXsactNetwork(selectedMsg[0].TransactID, printerID, objPrinter.PaperSize.Trim(), Convert.ToBoolean(int.Parse(objPrinter.BannerPg.Trim())), lstDeselectPagesNo);
                        }
                    }
                    else
                    {
                        // When the selection is not exactly one item, only MessageIDs are
                        // collected and no deselected pages are sent, so Des and IsMsg have no
                        // effect.
                        var lstMsgID = new List<long>();
                        foreach (var msg in selectedMsg)
                        {
                            lstMsgID.Add(msg.MessageID);
                        }
                        var rtnCode = _userManager.PrintMsgListNetwork(lstMsgID, printerID, objPrinter.PaperSize.Trim(), Convert.ToBoolean(int.Parse(objPrinter.BannerPg.Trim())));
                        // The single-item calls return nothing that is kept, so Result stays null
                        // on that path.
                        result.Result = rtnCode.ToString();
                    }
                    return result;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            #endregion IRequestHandler

            #region Methods
            /// <summary>
            /// Splits on ';' and skips blank pieces; for example, "3;;8" yields [3, 8]. A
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
            #endregion
        }
        #endregion CommandHandler
    }
}
