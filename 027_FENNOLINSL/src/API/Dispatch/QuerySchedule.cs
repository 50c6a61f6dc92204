/*
 * Handle runs IMsgManager.Schedule and tells subscribers which agents have updates. It turns each
 * returned row into a pipe-separated line and publishes it through the injected NetMQ
 * PublisherSocket under the topic "FaxAgent". Publishing errors are logged and swallowed one
 * message at a time, while errors in scheduling or in reading rows are logged and rethrown. The
 * response text is Global.Common.Done whenever no exception escapes.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using FENNOLIN.BP.IF.Msg;
using FENNOLIN.Entity.Api;
using System;
using FENNOLIN.Log;
using WelsaRix.Web.Localization;
using Global = WelsaRix.Web.Localization.Global;
using System.Collections.Generic;
using FENNOLIN.Broadcast;
using NetMQ.Sockets;
using NetMQ;

namespace FENNOLIN.SL.API.Dispatch
{
    public sealed class QuerySchedule : IRequestHandler<QueryScheduleRequestModel, ResponseModel<string>>
    {
        private readonly IMsgManager _msgManager;
        private readonly UdpBroadcaster _udpBroadcaster;
        private readonly PublisherSocket _publisher;

        public QuerySchedule(IMsgManager msgManager, UdpBroadcaster udpBroadcaster, PublisherSocket publisher)
        {
            _msgManager = msgManager;
            _udpBroadcaster = udpBroadcaster;
            _publisher = publisher;
        }

        /// <summary>
        /// Sends a two-frame message, the topic frame first and then the body, so subscribers
        /// filtering on the topic receive the body. A null message goes out as an empty frame.
        /// </summary>
        public void TriggerSubscribers(string message)
        {

            try
            {
                var topic = "FaxAgent";
                _publisher
                    .SendMoreFrame(topic) // Topic
                    .SendFrame(message ?? "");

                Console.WriteLine(@"[PubSubSocketPublisher] Published : Topic {0} with Message {1}", topic, message);
            }
            catch (System.Exception ex)
            {
                // Errors are written to the console and logged at CIL level but not rethrown, so
                // one failed publish does not stop the loop in Handle.
                Console.WriteLine(@"[PubSubSocketPublisher] Error: {0}", ex.Message);
                LoggerManager.LogError(ex, ErrorGroup.DISPATCH, ErrorLevel.CIL);
            }
        }

        /// <summary>
        /// Check agent updates
        /// </summary>
        public async Task<ResponseModel<string>> Handle(QueryScheduleRequestModel request,
            CancellationToken cancellationToken)
        {

            var response = new ResponseModel<string>() { Data = Global.Common.Done};

            try
            {
                Parallel.Invoke(
                    () =>
                    {
                        var agentUpdates = _msgManager.Schedule();
                        //Trigger
                        if (agentUpdates != null)
                        {
                            foreach (var agent in agentUpdates)
                            {
                                // Each row must act as an IDictionary<string,object> holding the
                                // four keys below. A missing key or a null value throws, which
                                // ends the whole batch through the outer catch.
                                var updateMsg = (IDictionary<string,object>)agent;
                                var xAgentID = updateMsg["xAgentID"].ToString();
                                var xServerIP = updateMsg["xServerIP"].ToString();
                                var xBoardID = updateMsg["xBoardID"].ToString();
                                var xPortNo = updateMsg["xPortNo"].ToString();

                                // For example, agent 7 with server text S, board 1 and port 3
                                // yields "7|S|1|3".
                                var message = string.Format(@"{0}|{1}|{2}|{3}", xAgentID, xServerIP, xBoardID, xPortNo);
                                TriggerSubscribers(message);
                            }
                        }
                    });
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(ex, ErrorGroup.DISPATCH, ErrorLevel.CIL);
                throw;
            }

            return response;

        }

    }

}
