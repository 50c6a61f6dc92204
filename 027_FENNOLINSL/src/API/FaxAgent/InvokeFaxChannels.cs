/*
 * Calls IFAManager.InvokeChannel for one agent id and returns the string it gives back. Failures
 * are logged under API/BUS and rethrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using FENNOLIN.Log;
using FENNOLIN.Entity.Api;
using FENNOLIN;
using FENNOLIN.BP.IF.Fax;

namespace FENNOLIN.SL.API.FaxAgent
{
    public sealed class InvokeFaxChannels : IRequestHandler<InvokeFaxChannelRequestModel, ResponseModel<string>>
    {
        private readonly IFAManager _manager;

        public InvokeFaxChannels(IFAManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// Invoke all fax channels
        /// </summary>
        public async Task<ResponseModel<string>> Handle(InvokeFaxChannelRequestModel request, CancellationToken cancellationToken)
        {
            // Data is left null until InvokeChannel returns, so a null reply comes only from the
            // manager itself.
            ResponseModel<string> response = new ResponseModel<string>();
           
            try
            {
                Parallel.Invoke(
                    () => response.Data = _manager.InvokeChannel(request.AgentId)
                    );
            }
            catch (GARTEVIOException ex)
            {
                // Both branches log under API/BUS and rethrow, so a failure never comes back as a
                // null string.
                LoggerManager.LogError(ex, ErrorGroup.API, ErrorLevel.BUS);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(ex, ErrorGroup.API, ErrorLevel.BUS);
                throw;
            }
          
            return response;
            
        }
    }
}
