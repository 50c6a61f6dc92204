using System.Net;
using System.Net.Http;
using System.Web.Http.Filters;
using FENNOLIN.Entity.Api;

namespace WelsaRix.Internal.Api.Context
{
    /// <summary>
    /// Turns an exception thrown by an action or its handler into a 500 reply carrying an error ResponseModel.
    /// </summary>
    public class ErrorHandlerFilterAttribute : ExceptionFilterAttribute
    {
        public override void OnException(HttpActionExecutedContext context)
        {
            var response = new ResponseModel<object>()
            {
                Status = Status.Error.ToString(),
                Data = null,
                Message = context.Exception.Message
            };

            context.Response = context.Request.CreateResponse(HttpStatusCode.InternalServerError, response);
        }
    }
}
