/*
 * Runs IPurger.PurgeErrorLogs on request and returns its boolean result. No field of the request
 * reaches the purger.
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
    public sealed class PurgeErrorLogs : IRequestHandler<PurgeErrorLogsRequestModel, ResponseModel<bool>>
    {

        private readonly IPurger _purger;

        public PurgeErrorLogs(IPurger purger)
        {

            _purger = purger;

        }


        public async Task<ResponseModel<bool>> Handle(PurgeErrorLogsRequestModel request, CancellationToken cancellationToken)
        {

            // Data keeps the bool default of false until the purge returns, and an error skips the
            // return entirely.
            var response = new ResponseModel<bool>();

            try
            {
                Parallel.Invoke(
                    () => response.Data = _purger.PurgeErrorLogs()
                    );
            }
            catch (GARTEVIOException ex)
            {
                // Both branches log under DISPATCH/BUS and then rethrow, so a failure is never
                // hidden behind a false result.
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
