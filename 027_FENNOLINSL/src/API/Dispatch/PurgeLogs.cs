/*
 * Calls IPurger.PurgeActionTrails and returns its boolean result. The request's contents are not
 * read, and errors are logged and rethrown.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using FENNOLIN.BP.IF.Msg;
using FENNOLIN.Entity.Api;
using FENNOLIN;
using System;
using FENNOLIN.Log;

namespace FENNOLIN.SL.API.Dispatch
{
    public sealed class PurgeLogs : IRequestHandler<PurgeLogsRequestModel, ResponseModel<bool>>
    {

        private readonly IPurger _purger;

        public PurgeLogs(IPurger purger)
        {

            _purger = purger;

        }


        public async Task<ResponseModel<bool>> Handle(PurgeLogsRequestModel request, CancellationToken cancellationToken)
        {

            var response = new ResponseModel<bool>();

            try
            {
                // The call blocks until the purge finishes, so Data holds its result by the time
                // the response is returned.
                Parallel.Invoke(
                    () => response.Data = _purger.PurgeActionTrails()
                    );
            }
            catch (GARTEVIOException ex)
            {
                // Both branches log under DISPATCH/BUS and rethrow, so an error never comes back
                // as a false reply.
                LoggerManager.LogError(ex, ErrorGroup.DISPATCH, ErrorLevel.BUS);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(ex, ErrorGroup.DISPATCH, ErrorLevel.BUS);
                throw;
            }

            return response;

        }

    }

}
