/*
 * Passes an agent's license code, status and evaluation info to IGateway.InvokeGateway under the
 * fixed name "LIC.GATEWAY". It returns no value, and any failure is logged and rethrown.
 */
using System;
using System.Threading.Tasks;
using MediatR;
using FENNOLIN.Log;
using FENNOLIN.Entity.Api;
using FENNOLIN;
using FENNOLIN.BP.IF.Msg;

namespace FENNOLIN.SL.API.Dispatch
{
    public sealed class InvokeGateway : RequestHandler<InvokeGatewayRequestModel>
    {
        private readonly IGateway _gateway;

        public InvokeGateway(IGateway gateway)
        {
            _gateway = gateway;
        }

        /// <summary>
        /// Handle Invoking of Gateway
        /// </summary>
        protected override void HandleCore(InvokeGatewayRequestModel model)
        {
            try
            {
                Parallel.Invoke(
                    () => {
                        // The second argument is always the literal "LIC.GATEWAY", and every other
                        // argument comes straight from the request.
                        _gateway.InvokeGateway(model.AgentId, "LIC.GATEWAY", model.LicenseCode, model.LicenseStatus, model.EvalInfo);
                    }
                    );

            }
            catch (GARTEVIOException ex)
            {
                // Both catch branches log under DISPATCH/BUS and rethrow, so the mediator's caller
                // still sees the error.
                LoggerManager.LogError(ex, ErrorGroup.DISPATCH, ErrorLevel.BUS);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(ex, ErrorGroup.DISPATCH, ErrorLevel.BUS);
                throw;
            }
        }
    }
}
