/*
 * Returns one page of notification transaction details for a transaction within a message, with
 * the total count and whether any entry failed. QueryHandler calls IMsgRetrieval twice, once for
 * the page and once for the count. It turns each entity into a Record through
 * Helper.InitNotificationTransactionDetails. It also hands back the next page number for the
 * caller's following request.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Entity.Uti;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;

namespace FENNOLIN.SL.User.Messages
{
    public class Notification
    {
        public class Model : IRequest
        {
            public List<Record> Records { get; set; } = new List<Record>();
            public bool HasFailedNotification { get; set; }
            public int NotifPage { get; set; }
            /// <summary>
            /// Defaults to ten items per page, matching the default of Query.NotifSize.
            /// </summary>
            public int NotifSize { get; set; } = 10;
            public int TotalNotifyTransactionDetailsList { get; set; }
        }

        public class Record : MessageViewer.AdditionalInfo
        {
            public string TxtAddrTypeDef { get; set; }
            public string TxtTransactTypeID { get; set; }
            public string TxtTransactTypeDef { get; set; }
            public string TxtTransactSeq { get; set; }
            public string TxtTransmitErrID { get; set; }
            public MsgErrorInfo MsgErrorInfo { get; set; }
            public string TxtRecpName { get; set; }
            public string TxtRecpCompName { get; set; }
            public string TxtMSgDisAddr { get; set; }
            public string TxtLocalCSID { get; set; }
            public string TxtTransmitSpeed { get; set; }
            public string TxtTotalTransmitTime { get; set; }
            public string TxtFaxDialString { get; set; }
            public bool ShowRowParentXsact { get; set; }
            public string TxtParentXsact { get; set; }
            public string TxtStatus { get; set; }
            public string TxtStatusDef { get; set; }
        }

        public class Query : IRequest<Model>
        {
            public int NotifPage { get; set; }
            /// <summary>
            /// NotifPage is zero-based. The handler passes NotifPage * NotifSize as the offset, so
            /// page 2 with size 10 starts at item 20.
            /// </summary>
            public int NotifSize { get; set; } = 10;
            public string TransactionID { get; set; }
            public string MessageID { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IMsgRetrieval _msgRetrieval;
            private readonly IAuthUserContext _authUserContext;

            public QueryHandler(IMsgRetrieval msgRetrieval, IAuthUserContext authUserContext)
            {
                this._msgRetrieval = msgRetrieval;
                this._authUserContext = authUserContext;
            }

            public async Task<Model> Handle(Query request, System.Threading.CancellationToken cancellationToken)
            {
                var model = new Model();
                var records = new List<Record>();
                // Both ids are required. If either is missing, Records stays empty and the count
                // stays 0, but the page number still advances.
                if (!string.IsNullOrEmpty(request.TransactionID) && !string.IsNullOrEmpty(request.MessageID))
                {
                    List<Entity.Msg.XsactDetails> notifyList = _msgRetrieval.GetNotifyDetailsListByParent(request.TransactionID.ConvertToInt64(), request.MessageID.ConvertToInt64(),
                        request.NotifPage * request.NotifSize, request.NotifSize);
                    // The total comes from a separate count call, so it covers every notification
                    // for this transaction and message, not only the current page.
                    model.TotalNotifyTransactionDetailsList = _msgRetrieval.CountNotifyDetailsListByParent(request.TransactionID.ConvertToInt64(), request.MessageID.ConvertToInt64());

                    if (notifyList != null && notifyList.Count > 0)
                    {
                        foreach (var details in notifyList)
                        {
                            var detailModel = Helper.InitNotificationTransactionDetails(details, _authUserContext);
                            // The status is read by reflection from TxtStatus; once any record has
                            // the value "1", the flag stays true for the rest of the loop.
                            model.HasFailedNotification = model.HasFailedNotification || detailModel.GetType().GetProperty("TxtStatus").GetValue(detailModel).Equals("1");
                            records.Add(detailModel);
                        }
                    }
                }
                model.Records = records;
                // The pre-increment returns the next page number and also advances
                // request.NotifPage, e.g. a request for page 0 yields NotifPage 1.
                model.NotifPage = ++request.NotifPage;
                model.NotifSize = request.NotifSize;
                return model;
            }
        }
    }
}
