using System.Globalization;
using System.Linq;
using System.Threading;
using System.Web.Mvc;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Services;

namespace ObdaTra.Services
{
    /// <summary>
    /// Before sign-in: the request runs in the browser's first language, when it names a culture.
    /// </summary>
    public class PreAuthLocalizationAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            var languages = filterContext.HttpContext.Request.UserLanguages;
            if (filterContext.HttpContext.User?.Identity?.IsAuthenticated != true && languages != null && languages.Length > 0)
            {
                try
                {
                    var culture = CultureInfo.CreateSpecificCulture(languages.First().Split(';')[0]);
                    Thread.CurrentThread.CurrentCulture = culture;
                    Thread.CurrentThread.CurrentUICulture = culture;
                }
                catch (CultureNotFoundException)
                {
                }
            }
            base.OnActionExecuting(filterContext);
        }
    }

    /// <summary>
    /// After sign-in: the request runs in the user's culture (language, date and time formats of the claims).
    /// </summary>
    public class LocalizationAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (filterContext.HttpContext.User?.Identity?.IsAuthenticated == true)
            {
                var culture = DependencyResolver.Current.GetService<IAuthUserContext>().CurrentCulture;
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = culture;
            }
            base.OnActionExecuting(filterContext);
        }
    }

    /// <summary>
    /// Logs each request's client address, method and address.
    /// </summary>
    public class RequestIpLoggerAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            var request = filterContext.HttpContext.Request;
            DependencyResolver.Current.GetService<ILoggingService>()?.Log(LogType.Info, $"{request.UserHostAddress} {request.HttpMethod} {request.RawUrl}");
            base.OnActionExecuting(filterContext);
        }
    }
}
