/*
 * Authenticates an email against a gateway type through the injected IGateway and returns the
 * resulting number in a ResponseModel. Any failure is logged and turned into -1 instead of an
 * exception.
 */
using MediatR;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.BP.IF.Msg;
using FENNOLIN.Entity.Api;
using System;
using FENNOLIN.Log;

namespace FENNOLIN.SL.API.Dispatch
{
    public sealed class AuthGateway : IRequestHandler<AuthGatewayRequestModel, ResponseModel<long>>
    {

        private readonly IGateway _gateway;

        public AuthGateway(IGateway gateway)
        {
            _gateway = gateway;
        }

        /// <summary>
        /// Handle authenticating of gateway
        /// </summary>
        public async Task<ResponseModel<long>> Handle(AuthGatewayRequestModel request, 
                                                            CancellationToken cancellationToken)
        {

            var model = new ResponseModel<long>();

            try
            {
                // Parallel.Invoke blocks until its single action ends, so model.Data is set before
                // the return. A failure inside the action arrives wrapped in an AggregateException
                // and lands in the catch below.
                System.Threading.Tasks.Parallel.Invoke(() =>
                {
                    model.Data = _gateway.Authenticate((BP.GatewayType)request.GatewayType, request.Email);
                });
            }
            catch (System.Exception e)
            {

                LoggerManager.LogError(e, ErrorGroup.DISPATCH, ErrorLevel.BUS);

                // -1 replaces any failure, so callers must test for it rather than catch an
                // exception.
                model.Data = -1;
            }

            return model;

        }

    }

}
