/*
 * Collects the attempt details of a transaction for the message viewer. QueryHandler wraps the
 * TransactionID in a DetailsQuery and hands it to the static GetNotificationDetails. That method
 * reads tree nodes through Helper.GetTvNode, keeps those whose Category is "2", and asks
 * Helper.GetDetails for one Record per such node. The result is a flat list inside Model, and it
 * is empty when no node matches.
 */
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Entity.Uti;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FENNOLIN.SL.User.Messages
{
    /// <summary>
    /// View Transaction
    /// </summary>
    public class Attempt
    {
        public class Model : IRequest
        {
            public Model()
            {
                // Starts as an empty sequence, so callers can enumerate Records without a null
                // check even when nothing was found.
                Records = Enumerable.Empty<Record>();
            }

            public IEnumerable<Record> Records { get; set; }
        }

        /// <summary>
        /// Inherits MessageViewer.AdditionalInfo so the object from Helper.GetDetails can be cast
        /// to this type.
        /// </summary>
        public class Record : MessageViewer.AdditionalInfo
        {
            public string TxtAgentID { get; set; }

            public string TxtAgentName { get; set; }

            public string TxtAttemptNo { get; set; }

            public string TxtBoardID { get; set; }

            public string TxtCallDuration { get; set; }

            public string TxtCalledNo { get; set; }

            public string TxtCallingNo { get; set; }

            public string TxtCompMode { get; set; }

            public string TxtErrID { get; set; }

            public MsgErrorInfo MsgErrorInfo { get; set; }

            public string TxtErrInfo { get; set; }

            public string TxtMaxAttemptNo { get; set; }

            public string TxtPortNo { get; set; }

            public string TxtProtocol { get; set; }

            public string TxtResolution { get; set; }

            public string TxtRouteInfo { get; set; }

            public string TxtServerIP { get; set; }

            public string TxtStartPageNo { get; set; }

            public string TxtTranmissionID { get; set; }

            public string TxtTranmissionStat { get; set; }

            public string TxtTransmissionStatDef { get; set; }

            public string TxtTrSpeed { get; set; }
        }

        public class Query : IRequest<Model>
        {
            public string TransactionID { get; set; }
        }

        


        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAuthUserContext _authUserContext;
            public QueryHandler(IAuthUserContext authUserContext, IObjRetrieval objRetrieval)
            {
                this._authUserContext = authUserContext;
                this._objRetrieval = objRetrieval;
            }

            public async Task<Model> Handle(Query request, System.Threading.CancellationToken cancellationToken)
            {
                var model = new Model();
                var xsactId = request.TransactionID.ConvertToInt64();
                // The id is converted to a number and back to text, then queried with the
                // Transaction node type and false as the boolean argument.
                var notificationDatail = GetNotificationDetails(new MessageViewer.DetailsQuery(xsactId.ToString(),false,MessageViewer.MVNodesType.Transaction), _objRetrieval, _authUserContext);
                model.Records = notificationDatail;
                return model;
            }
        }

        public static List<Record> GetNotificationDetails(MessageViewer.DetailsQuery request, IObjRetrieval objRetrieval, IAuthUserContext authUserContext)
        {
            string id = request.Id;
            // The category enum goes to Helper.GetTvNode as its numeric value in text form, e.g.
            // an underlying value of 3 becomes "3".
            string catg = ((int)request.Category).ToString();
            List<Record> mdl = new List<Record>();

            List<TvNode> listNodes = Helper.GetTvNode(id, catg, MessageViewer.MVNodesType.Message);

            if (listNodes.Any())
            {
                int attemptcat = 2;
                // Only nodes with Category "2" are treated as attempts; all other nodes are
                // skipped.
                var attempts = listNodes.Where(a => a.Category.Equals(attemptcat.ToString()));
                if (attempts.Any())
                {
                    foreach (var attempt in attempts)
                    {
                        // Each attempt node carries its address type and info as attributes;
                        // together with its Value they form the details query.
                        string addrType = attempt.Attributes["AddrType"];
                        string info = attempt.Attributes["Info"];
                        MessageViewer.DetailsQuery dq = new MessageViewer.DetailsQuery(attempt.Value, addrType, info);
                        // Helper.GetDetails must return an Attempt.Record here; any other
                        // reference type makes this cast throw InvalidCastException.
                        Record details = (Record)Helper.GetDetails(dq, objRetrieval, authUserContext);
                        mdl.Add(details);
                    }
                }
            }

            return mdl;
        }


    }
}
