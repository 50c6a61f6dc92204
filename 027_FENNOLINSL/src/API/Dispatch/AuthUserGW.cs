/*
 * Checks a username and password through ISDKManager.AuthenticateUser and wraps the returned
 * number in a ResponseModel. Errors are logged under DISPATCH with level LDL and reported as -1
 * rather than thrown.
 */
using FENNOLIN.BP.IF;
using FENNOLIN.Entity.Api;
using FENNOLIN.Log;
using MediatR;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Dispatch
{
    public sealed class AuthUserGW : IRequestHandler<AuthUserGWRequestModel, ResponseModel<long>>
    {
        private readonly ISDKManager _sdkManager;

        public AuthUserGW(ISDKManager sdkManager)
        {
            _sdkManager = sdkManager;
        }

        /// <summary>
        /// Handle authenticating of AuthUserGW
        /// </summary>
        public async Task<ResponseModel<long>> Handle(AuthUserGWRequestModel request, 
                                                      CancellationToken cancellationToken)
        {

            var model = new ResponseModel<long>();

            try
            {
                // The handler blocks here until the one action completes, so the assignment to
                // model.Data has finished before model is returned.
                Parallel.Invoke(
                    () => model.Data = _sdkManager.AuthenticateUser(request.Username, request.Password)
                    );
            }
            catch (System.Exception e)
            {

                LoggerManager.LogError(e, ErrorGroup.DISPATCH,ErrorLevel.LDL);

                // -1 replaces any failure, so callers must check the value instead of catching.
                model.Data = -1;
            }

            return model;

        }

    }

}
