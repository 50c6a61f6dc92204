/*
 * Looks up the configuration of one fax channel for an agent and returns it in a response model.
 * The channel key handed to the fax manager is "M" followed by the module and the channel, joined
 * by a comma. A null result is not treated as an error: Data stays null and Message tells the
 * caller that the agent, module and channel did not match. Any failure is logged under the fax
 * group at diagnostic level and rethrown.
 */
using WelsaRix.Web.Localization.Global;
using FENNOLIN.BP.IF.Fax;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Fax;
using FENNOLIN;
using FENNOLIN.Log;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.FaxAgent
{
    public sealed class GetChannelConfig : IRequestHandler<GetChannelConfigRequestModel, ResponseModel<FaxChannel>>
    {
        private readonly IFAManager _manager;

        public GetChannelConfig(IFAManager manager)
        {
            _manager = manager;
        }

        public async Task<ResponseModel<FaxChannel>> Handle(GetChannelConfigRequestModel request, CancellationToken cancellationToken)
        {
            var response = new ResponseModel<FaxChannel>();

            try
            {
                System.Threading.Tasks.Parallel.Invoke(() =>
                {
                    // Example: Module 2 and Channel 5 give the key "M2,5".
                    response.Data = _manager.GetChannelConfig(request.AgentId, string.Format("M{0},{1}", request.Module, request.Channel));

                    if (response.Data == null)
                    {
                        response.Message = ErrorMessage.InvalidAgentModuleChannel;
                    }
                });
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(ex, ErrorGroup.Fax, ErrorLevel.Diagnostic);
                throw;
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(ex, ErrorGroup.Fax, ErrorLevel.Diagnostic);
                throw;
            }

            return response;
        }
    }
}
