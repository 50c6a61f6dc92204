/*
 * Purges items for the request Id through IPurger.PurgeItems, forwarding the Debug flag, and
 * returns the ArrayList it yields. Errors are logged and rethrown.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using FENNOLIN.BP.IF.Msg;
using FENNOLIN.Entity.Api;
using FENNOLIN;
using System;
using System.Collections;
using FENNOLIN.Log;

namespace FENNOLIN.SL.API.Dispatch
{
    public sealed class PurgeItems : IRequestHandler<PurgeItemsRequestModel, ResponseModel<ArrayList>>
    {

        private readonly IPurger _purger;

        public PurgeItems(IPurger purger)
        {

            _purger = purger;

        }


        public async Task<ResponseModel<ArrayList>> Handle(PurgeItemsRequestModel request, CancellationToken cancellationToken)
        {

            // Data is null until PurgeItems returns. It stays null in the response only if the
            // purger itself yields null.
            var response = new ResponseModel<ArrayList>() { Data = null };

            try
            {
                Parallel.Invoke(
                    () => response.Data = _purger.PurgeItems(request.Id, request.Debug)
                    );
            }
            catch (GARTEVIOException ex)
            {
                // Both branches log under DISPATCH/BUS and rethrow, so the caller never receives a
                // null list as a disguised failure.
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
