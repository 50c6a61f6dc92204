/*
 * Passes an agent id, license status, evaluation info and the Plk and Bc values to
 * IFAManager.InvokeFA. No value is returned, and failures are logged under API/BUS and rethrown.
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
    public sealed class InvokeFaxAgents : RequestHandler<InvokeFaxAgentRequestModel>
    {
        private readonly IFAManager _manager;

        public InvokeFaxAgents(IFAManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// Invoke fax
        /// </summary>
        protected override void HandleCore(InvokeFaxAgentRequestModel model)
        {
            try
            {
                // The handler blocks here until InvokeFA returns, so HandleCore finishes only
                // after the invocation is done.
                Parallel.Invoke(
                    () =>
                        _manager.InvokeFA(model.AgentId, model.LicStatus, model.EvalInfo, model.Plk, model.Bc)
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
