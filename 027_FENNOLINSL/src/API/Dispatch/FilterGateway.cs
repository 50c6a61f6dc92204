/*
 * Asks IGateway.Filter about an email for a gateway type and returns the answer as a string. Any
 * failure is logged and answered with the string "false".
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
    public sealed class FilterGateway : IRequestHandler<FilterGatewayRequestModel, ResponseModel<string>>
    {

        private readonly IGateway _gateway;

        public FilterGateway(IGateway gateway)
        {
            _gateway = gateway;
        }

        /// <summary>
        /// Handle filter of gateway
        /// </summary>
        public async Task<ResponseModel<string>> Handle(FilterGatewayRequestModel request, CancellationToken cancellationToken)
        {

            var model = new ResponseModel<string>();

            try
            {
                System.Threading.Tasks.Parallel.Invoke(() =>
                {
                    // Whatever Filter returns is sent as its ToString text, so callers receive a
                    // string and must parse it themselves.
                    model.Data = _gateway.Filter((BP.GatewayType)request.GatewayType, request.Email).ToString();
                });
            }
            catch (System.Exception e)
            {

                LoggerManager.LogError(e, ErrorGroup.DISPATCH, ErrorLevel.BUS);

                // On any error the reply is the text "false" rather than an exception.
                model.Data = "false";
            }

            return model;

        }

    }

}
