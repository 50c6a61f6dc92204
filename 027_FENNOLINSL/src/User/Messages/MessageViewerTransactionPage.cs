/*
 * Returns one page of a message's transactions prepared for the viewer. The handler skips
 * TransPage × TransSize rows and reports the next page number. It reformats each row's created and
 * completed dates from the user's culture pattern into the user's time zone. It attaches error
 * information looked up from the row's error fields and asks the retrieval layer whether the
 * transaction has failed notifications. The retrieved TransactionDetails objects are changed in
 * place and wrapped, not copied.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.SL.Context;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Extension;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Entity.Sdk;
using FENNOLIN.BL.Data;
using System;


namespace FENNOLIN.SL.User.Messages
{
    public class MessageViewerTransactionPage
    {
        public MessageViewerTransactionPage() { }

        public class Query : IRequest<Response>
        {
            /// <summary>
            /// Zero-based page index; the skip count is TransSize × TransPage.
            /// </summary>
            public int TransPage { get; set; }

            public string MessageId { get; set; }
            public int TransSize { get; set; } = 10;
        }

        public class Response
        {
            public int TransPage { get; set; }
            public int TransSize { get; set; }
            public IList<MessageViewer.TransactionDetailsCustom> TransactionDetails { get; set; }
        }
        public sealed class CommandHandler : IRequestHandler<Query, Response>
        {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IMsgRetrieval _msgRetrieval;

            public CommandHandler(IMsgRetrieval msgRetrieval,
                IObjRetrieval objRetrieval,
                IAuthUserContext authUserContext)
            {
                _msgRetrieval = msgRetrieval;
                _objRetrieval = objRetrieval;
                _authUserContext = authUserContext;
            }

            public async Task<Response> Handle(Query request, CancellationToken cancellationToken)
            {
                Response response = new Response()
                { TransactionDetails = new List<MessageViewer.TransactionDetailsCustom>() };

                // long.Parse throws on a null or non-numeric MessageId, so a bad id fails before
                // any retrieval.
                long MessageID = long.Parse(request.MessageId);

                long uid = _authUserContext["FxUserID"].ConvertToLong();

                // Joins the culture's date and time patterns with a space, for example
                // "dd/MM/yyyy" and "HH:mm" give "dd/MM/yyyy HH:mm". Stored date strings must match
                // this pattern exactly, or ParseExact throws FormatException.
                string _customDateFormat = _authUserContext["CULTURE.DATE.FORMAT"] + " " + _authUserContext["CULTURE.TIME.FORMAT"];

                List<TransactionDetails> xsactDetailsList = _msgRetrieval.GetXsactDetailsListByMsgPage(MessageID, request.TransSize * request.TransPage, request.TransSize);
                // Pre-increments so the response names the next page, for example 0 becomes 1.
                response.TransPage = ++request.TransPage;
                response.TransSize = request.TransSize;


                foreach (TransactionDetails transactionDetails in xsactDetailsList)
                {
                    MessageViewer.TransactionDetailsCustom detailViewModel = new MessageViewer.TransactionDetailsCustom();
                    detailViewModel.TransactionDetails = transactionDetails;

                    // Empty dates are left as they are; a non-empty date is overwritten with its
                    // time-zone-converted text.
                    if (!string.IsNullOrEmpty(detailViewModel.TransactionDetails.CreatedDate))
                    {
                        DateTime dt = DateTime.ParseExact
                            (detailViewModel.TransactionDetails.CreatedDate, _customDateFormat, _authUserContext.CurrentCulture);
                        detailViewModel.TransactionDetails.CreatedDate = ConversionUtils.DateTimeToString(dt, _authUserContext["CULTURE.TIME.ZONE"]);
                    }
                    if (!string.IsNullOrEmpty(detailViewModel.TransactionDetails.CompleteDate))
                    {
                        DateTime dt = DateTime.ParseExact
                            (detailViewModel.TransactionDetails.CompleteDate, _customDateFormat, _authUserContext.CurrentCulture);
                        detailViewModel.TransactionDetails.CompleteDate = ConversionUtils.DateTimeToString(dt, _authUserContext["CULTURE.TIME.ZONE"]);
                    }


                    // Looks up by TransmitErrorID first, then falls back to TransmitErrorInfo. If
                    // both lookups return null it uses an empty MsgErrorInfo, so the view always
                    // gets an object.
                    MsgErrorInfo _errorInfo = DataRetrieval.GetMsgErrorInfo(transactionDetails.TransmitErrorID);
                    if (_errorInfo == null)
                        _errorInfo = DataRetrieval.GetMsgErrorInfo(transactionDetails.TransmitErrorInfo);
                    detailViewModel.MsgErrorInfo = _errorInfo ?? new MsgErrorInfo();

                    string xsactId = transactionDetails.TransactionID;
                    // Makes one extra retrieval call per row, keyed by the transaction id and the
                    // parent message id.
                    detailViewModel.TransactionDetails.IsFailedNotification = _msgRetrieval.IsFailedNotifyListByParent(xsactId.ConvertToInt64(), MessageID);

                    response.TransactionDetails.Add(detailViewModel);

                }
                return response;
            }
        }
    }
}
