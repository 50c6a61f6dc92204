/*
 * Registers the channels of one module on a fax agent by passing AgentId, Module and Channels to
 * IFAManager.RegisterChannels. Nothing is returned, and failures are logged under API/BUS and
 * rethrown.
 */
using System;
using System.Threading.Tasks;
using MediatR;
using FENNOLIN.Log;
using FENNOLIN.Entity.Api;
using FENNOLIN;
using FENNOLIN.BP.IF.Fax;

namespace FENNOLIN.SL.API.FaxAgent
{
    public sealed class RegisterFaxChannel : RequestHandler<RegisterFaxChannelRequestModel>
    {
        private readonly IFAManager _manager;

        public RegisterFaxChannel(IFAManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// Register fax channels
        /// </summary>
        protected override void HandleCore(RegisterFaxChannelRequestModel model)
        {
            try
            {
                // HandleCore blocks until RegisterChannels finishes, so the mediator call
                // completes only after the registration or an error.
                Parallel.Invoke(
                    () => _manager.RegisterChannels(model.AgentId, model.Module, model.Channels)
                );
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(ex, ErrorGroup.API, ErrorLevel.BUS);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(ex, ErrorGroup.API, ErrorLevel.BUS);
                throw;
            }
           
        }
    }
}
