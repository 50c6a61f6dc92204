/*
 * Supplies the dropdowns for the message queue admin screens and carries out bulk actions on
 * selected messages. QueryHandler loads three localized XML item lists and turns each into a
 * select-list ConfigType. It filters two action values out of the action list unless Re is exactly
 * "queue". CommandHandler converts the selected IDs to longs and dispatches on ActionType to the
 * matching IAdminManager method. Reschedule and Reset choose the queue or schedule variant from
 * Re; RescheduleRemove and ResetRemove always use the queue variant with its flag set to true.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using FluentValidation;
using System.Threading;
using MediatR;
using FENNOLIN.Entity.ViewModels;
using System.Threading.Tasks;
using FENNOLIN.DL.XML;
using WelsaRix.Web.Localization;
using FENNOLIN.Entity.Xml;
using System.Linq;
using System;
using FENNOLIN.SL.Common;
using FENNOLIN.Entity;
using FENNOLIN.SL.User.Messages;
using FENNOLIN.Entity.Api;
using FENNOLIN.SL.Context;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.SL.Extension;

namespace FENNOLIN.SL.Admin.NetworkSettings
{
    public sealed class MessageQueue
    {
        //grid query
        public class Query : IRequest<Model>
        {
            /// <summary>
            /// The comparison with "queue" is exact and case-sensitive; null, empty or any other
            /// value counts as the non-queue view.
            /// </summary>
            public string Re { get; set; }
        }

        //assign select items
        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IAuthUserContext _authUserContext;

            public QueryHandler(IAuthUserContext authUserContext)
            {
                _authUserContext = authUserContext;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                // Each localized XML string is parsed by XMLString.Load into XmlItems before
                // conversion to select items.
                XmlItems addrTypeItems = XMLString.Load<XmlItems>(Extension.Localize.AddrTypeXml());
                XmlItems actionItems = XMLString.Load<XmlItems>(Extension.Localize.ActionsXml());
                XmlItems refreshInterval = XMLString.Load<XmlItems>(Extension.Localize.RefreshIntervalXml());

                var model = new Model
                {
                    AddrTypeList = addrTypeItems.BuildConfigType(),
                    ActionList = actionItems.BuildConfigType(),
                    RefreshTimeIntervalList = refreshInterval.BuildConfigType(_authUserContext["USER.DEFAULT.GRID.REFRESH.INTERVAL"]) //header is set in view model
                };

                //outside the queue view, hide the queue-only remove actions
                if (string.IsNullOrEmpty(request.Re) || !request.Re.Equals(@"queue"))
                {                    
                    // Values are matched as exact strings. AsEnumerable keeps the Where deferred,
                    // so the filter runs each time Source is enumerated rather than here.
                    var selectList = model.ActionList.Source.Where(a => !a.Value.Equals(@"117") && !a.Value.Equals(@"118")).AsEnumerable();
                    //any other manipulation are available in this selectList
                    model.ActionList.Source = selectList;
                }

                return model;
            }
        }

        //update record
        public class SelectedRecords : IRequest
        {
            /// <summary>
            /// IDs arrive as strings; Handle converts each through ConversionUtils.ConvertToLong
            /// before any manager call.
            /// </summary>
            public string[] Ids { get; set; }
            public string Re { get; set; }
            public int AddrTypeId { get; set; }
            public int ActionType { get; set; }            
        }

        public sealed class CommandHandler : IRequestHandler<SelectedRecords>
        {
            private readonly IAdminManager _adminManager;
           
            public CommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;                
            }

            public async Task Handle(SelectedRecords model, CancellationToken cancellationToken)
            {
                List<long> ids = new List<long>();
                // The conversion runs before the Any check, so a null Ids array throws
                // ArgumentNullException here rather than being skipped.
                ids = model.Ids.Select(a => Extension.ConversionUtils.ConvertToLong(a)).ToList();

                //X Queue
                bool isXQueue = false;

                // Uses the same exact, case-sensitive "queue" test as the query handler to pick
                // between queue and schedule variants.
                if (!string.IsNullOrEmpty(model.Re) && model.Re.Equals(@"queue"))
                {
                    isXQueue = true;
                }

                // An empty selection makes no manager call at all.
                if (model.Ids.Any())
                {
                    switch (model.ActionType)
                    {
                        //Cancel
                        case (int)MessageQueueAction.Cancel:

                            // The result of CancelMessage is passed to
                            // MessagesHelper.CancelFaxAsync. This is the only action that awaits
                            // anything, so Handle completes only after that call finishes.
                            await MessagesHelper.CancelFaxAsync(_adminManager.CancelMessage(ids, model.AddrTypeId));
                            break;

                        //Pause
                        case (int)MessageQueueAction.Pause:

                            _adminManager.PauseMessage(ids, model.AddrTypeId);
                            break;

                        //Resume
                        case (int)MessageQueueAction.Resume:

                            _adminManager.ResumeMessage(ids, model.AddrTypeId);
                            break;

                        case (int)MessageQueueAction.Purge:

                            _adminManager.PurgeMessage(ids, model.AddrTypeId);
                            break;

                        //Reschedule
                        case (int)MessageQueueAction.Reschedule:

                            // The break inside the if leaves the switch, so the schedule variant
                            // below is skipped. With Re "queue", RescheduleQMessage(ids, addrType,
                            // false) is called; with Re null, RescheduleSchMessage(ids, addrType)
                            // is called.
                            if (isXQueue)
                            {
                                _adminManager.RescheduleQMessage(ids, model.AddrTypeId, false);
                                break;
                            }
                            _adminManager.RescheduleSchMessage(ids, model.AddrTypeId);
                            break;

                        //Reset
                        case (int)MessageQueueAction.Reset:

                            // Same branching as Reschedule: the queue view resets with flag false,
                            // and any other view resets schedule messages.
                            if (isXQueue)
                            {
                                _adminManager.ResetQMessage(ids, model.AddrTypeId, false);
                                break;
                            }
                            _adminManager.ResetSchMessage(ids, model.AddrTypeId);
                            break;

                        // The remove variants ignore isXQueue and always call the queue method
                        // with flag true.
                        case (int)MessageQueueAction.RescheduleRemove:

                            _adminManager.RescheduleQMessage(ids, model.AddrTypeId, true);
                            break;

                        case (int)MessageQueueAction.ResetRemove:

                            _adminManager.ResetQMessage(ids, model.AddrTypeId, true);
                            break;

                        // An ActionType that matches no enum case is ignored without error.
                        default:
                            break;
                    }
                }

            }
        }

        //form model
        public class Model : IRequest
        {
            /// <summary>
            /// Each list's Source holds the SelectListItems the view renders; QueryHandler may
            /// narrow ActionList.Source after construction.
            /// </summary>
            public ConfigType<string, IEnumerable<SelectListItem>> AddrTypeList { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> ActionList { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> RefreshTimeIntervalList { get; set; }
        }
       
    }
}
