/*
 * Serves one page of notification rows for a single transaction of a message through a MediatR
 * query and handler. The handler skips NotifPage × NotifSize rows, fetches NotifSize rows and a
 * separate total count, and maps each row with Helper.InitNotificationTransactionDetails. It
 * raises HasFailedNotification if any mapped row has TxtStatus "1". The model it returns carries
 * the page number to request next.
 */
using FENNOLIN.BL.IF.Data;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.Entity.Msg;
using FENNOLIN.SL.Context;
using MediatR;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using static FENNOLIN.SL.Extension.ConversionUtils;

namespace FENNOLIN.SL.User.Messages
{
    public class MessageViewerNotificationPage
    {
        public MessageViewerNotificationPage() { }

        public class Query : IRequest<Notification.Model>
        {
            public string TransactionID { get; set; }

            public string MessageID { get; set; }

            /// <summary>
            /// Zero-based page index. The skip count is NotifPage × NotifSize, so page 2 with size
            /// 10 skips 20 rows.
            /// </summary>
            public int NotifPage { get; set; }
            public int NotifSize { get; set; } = 10;
        }
        public sealed class QueryHandler : IRequestHandler<Query, Notification.Model>
        {
            private readonly IAuthUserContext _authUserContext;
            private readonly IMsgRetrieval _msgRetrieval;

            public QueryHandler(IAuthUserContext authUserContext,
                IMsgRetrieval msgRetrieval
                )
            {
                this._authUserContext = authUserContext;
                _msgRetrieval = msgRetrieval;
            }

            public async Task<Notification.Model> Handle(Query request, CancellationToken cancellationToken)
            {
                Notification.Model model = new Notification.Model();
                List<Notification.Record> listRecords = new List<Notification.Record>();
                // If either id is null or empty, no retrieval runs: Records comes back empty, the
                // total keeps its default, and the page number still advances.
                if (!string.IsNullOrEmpty(request.TransactionID) && !string.IsNullOrEmpty(request.MessageID))
                {
                    List<XsactDetails> massMailXsactDetails = _msgRetrieval.GetNotifyDetailsListByParent(request.TransactionID.ConvertToInt64(), request.MessageID.ConvertToInt64(), request.NotifPage * request.NotifSize, request.NotifSize);
                    model.TotalNotifyTransactionDetailsList = _msgRetrieval.CountNotifyDetailsListByParent(request.TransactionID.ConvertToInt64(), request.MessageID.ConvertToInt64());
                    if (massMailXsactDetails != null && massMailXsactDetails.Count > 0)
                    {
                        foreach (XsactDetails xsactDetail in massMailXsactDetails)
                        {
                            Notification.Record modelRow = Helper.InitNotificationTransactionDetails(xsactDetail, _authUserContext);
                            // The flag is OR-ed across rows, so once any row's TxtStatus equals
                            // "1" it stays true for the rest of the loop.
                            model.HasFailedNotification = model.HasFailedNotification || (modelRow.GetType().GetProperty("TxtStatus").GetValue(modelRow).Equals("1") == true);
                            listRecords.Add(modelRow);
                        }
                    }
                }

                model.Records = listRecords;
                // Pre-increments request.NotifPage so the caller gets the next page to ask for; a
                // request for page 0 returns NotifPage 1.
                model.NotifPage = model.NotifPage = ++request.NotifPage;
                model.NotifSize = request.NotifSize;
                return model;
            }

        }
    }
}
