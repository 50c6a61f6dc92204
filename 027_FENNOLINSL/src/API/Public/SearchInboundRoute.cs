/*
 * Searches inbound route rules through the SDK manager and returns them as API response models.
 * The handler passes the request's Input unchanged to SearchIBRouteRules and copies seven fields
 * of each returned rule into a new InboundRouteRuleResponseModel, in the manager's order. It then
 * marks the response as successful. Any exception becomes status "error": known GARTEVIOException
 * codes map to fixed tokens, and other errors carry their own text.
 */
#region Using
using FENNOLIN.Entity.Api;
using FENNOLIN;
using FENNOLIN.Log;
using log4net;
using MediatR;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
#endregion
namespace FENNOLIN.SL.API.Public
{
    /// <summary>
    /// MediatR handler for route searches. Data is assigned only on success, so callers should
    /// check Status before reading it.
    /// </summary>
    public sealed class SearchInboundRoute : IRequestHandler<SearchInboundRouteRequestModel, ResponseModel<List<InboundRouteRuleResponseModel>>>
    {
        #region Private Member Declaration
        private static readonly ILog _log = LogManager.GetLogger(typeof(SearchInboundRoute));
        private readonly BP.IF.ISDKManager _manager;
        #endregion

        #region Constructor
        public SearchInboundRoute(BP.IF.ISDKManager manager)
        {
            _manager = manager;
        }
        #endregion

        #region Implementation
        public async Task<ResponseModel<List<InboundRouteRuleResponseModel>>>
                Handle(SearchInboundRouteRequestModel request, CancellationToken cancellationToken)
        {
            var vResponse = new ResponseModel<List<InboundRouteRuleResponseModel>>();
            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);
                // Input is handed to the manager without any checks or trimming in this handler.
                var vResult = _manager.SearchIBRouteRules(request.Input);
                var vIBRouteRules = new List<InboundRouteRuleResponseModel>();

                // An empty rule collection yields an empty list with status "success", not an
                // error.
                foreach (var rule in vResult.IBRouteRules)
                {
                    var vIBRouteRule = new InboundRouteRuleResponseModel
                    {
                        ForwardAddress = rule.ForwardAddress,
                        IsActive = rule.IsActive,
                        IsLoopBack = rule.IsLoopBack,
                        IsTimeBasedRouting = rule.IsTimeBasedRouting,
                        Priority = rule.Priority,
                        RouteByString = rule.RouteByString,
                        RouteID = rule.RouteID
                    };
                    vIBRouteRules.Add(vIBRouteRule);
                }

                vResponse.Status = "success";
                vResponse.Data = vIBRouteRules;
                vResponse.Message = "Search inbound route rule successful.";
            }
            catch (FENNOLIN.GARTEVIOException exp)
            {
                _log.ErrorFormat("Error: {0}", exp);
                // Logged under the API group, unlike CreateUser, which uses DirCore.
                LoggerManager.LogError(exp, ErrorGroup.API, ErrorLevel.Second);
                vResponse.Status = "error";

                // Uses the same mapping as CreateUser plus three route codes. For example, 5002002
                // gives "ROUTE_NOT_FOUND" and 5003002 gives "INVALID_FORWARD_TO_USER". Unlisted
                // codes return the exception's Description.
                switch (exp.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        vResponse.Message = "INVALID_USER";
                        break;
                    case 2000002:
                        vResponse.Message = "NON_ADMIN_ROLE";
                        break;
                    case 2012006:
                        vResponse.Message = "INVALID_DOMAIN";
                        break;
                    case 5000002:
                        vResponse.Message = "INVALID_ADMIN";
                        break;
                    case 5000003:
                        vResponse.Message = "ADMIN_NOT_ALLOW";
                        break;
                    case 5000005:
                        vResponse.Message = "INVALID_DOMAIN_NAME";
                        break;
                    case 5002001:
                        vResponse.Message = "NO_ROUTE_STRING";
                        break;
                    case 5002002:
                        vResponse.Message = "ROUTE_NOT_FOUND";
                        break;
                    case 5003002:
                        vResponse.Message = "INVALID_FORWARD_TO_USER";
                        break;
                    case 9000002:
                        vResponse.Message = "USER_NOT_FOUND";
                        break;
                    default:
                        vResponse.Message = exp.Description;
                        break;
                }
            }
            catch (System.Exception exp)
            {
                // Catches any non-GARTEVIO failure, such as one thrown while copying rules, and
                // returns its raw message.
                _log.ErrorFormat("Error: {0}", exp);
                LoggerManager.LogError(exp, ErrorGroup.API, ErrorLevel.Second);
                vResponse.Status = "error";
                vResponse.Message = exp.Message;
            }
            return vResponse;
        }
        #endregion
    }
}
