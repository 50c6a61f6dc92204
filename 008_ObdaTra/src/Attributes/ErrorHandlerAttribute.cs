/*
 * Logs every exception that reaches this MVC filter, then chooses the message to report. A
 * GARTEVIOException without an ErrorType gets its message from the ActionError or GeneralError
 * resources, keyed by ErrorCodeRef. One with an ErrorType sets the HTTP status to that value and
 * produces no body. For AJAX requests otherwise, the response becomes a JSON AjaxResponse carrying
 * the message and user message. The base HandleErrorAttribute runs last in every case.
 */
using System;
using System.Web.Mvc;
using WelsaRix.Web.Localization.Global;
using FENNOLIN;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.SL.Services;

namespace ObdaTra.Attributes
{
    /// <summary>
    /// Provides a standard Handled Error routine for FENNOLIN Projects
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class ErrorHandlerAttribute : HandleErrorAttribute
    {
        /// <summary>
        /// On Exception raised within the application
        /// </summary>
        /// <param name="filterContext"></param>
        public override void OnException(ExceptionContext filterContext)
        {
            //Log the error
            DependencyResolver.Current.GetService<ILoggingService>().Log(filterContext.Exception);

            // Marked handled up front for AJAX requests so the base filter and the framework do not
            // treat it as unhandled; the JSON branch below relies on this.
            filterContext.ExceptionHandled = filterContext.HttpContext.Request.IsAjaxRequest();
            // By default the message is the exception's own text, and userMessage stays empty
            // unless a branch below fills it.
            var message = filterContext.Exception.Message;
            var userMessage = string.Empty;
            var processNormal = true;
            var gartevioException = filterContext.Exception as GARTEVIOException;
            if (gartevioException != null)
            {
                if (!gartevioException.ErrorType.HasValue)
                {
                    //Search/Find the error base on the error constant value
                    var resourceManager = gartevioException.IsActionError ? new System.Resources.ResourceManager(typeof(ActionError)) :
                        new System.Resources.ResourceManager(typeof(GeneralError));
                    // Any failure in the lookup or in formatting is swallowed here, such as a
                    // FormatException when the resource has more placeholders than Args. The
                    // message then keeps whatever was assigned before the throw.
                    try
                    {
                        // GetString returns null when ErrorCodeRef has no matching resource.
                        var resourceValue = resourceManager.GetString(gartevioException.ErrorCodeRef);

                        // When the resource is missing, only the message is set: the Description,
                        // prefixed by Data["UserMessage"] when present; userMessage stays empty.
                        if (resourceValue == null) //Not Found
                        {
                            message = gartevioException.Description;
                            if (gartevioException.Data.Contains("UserMessage"))
                                message = string.Join(" ", gartevioException.Data["UserMessage"].ToString(), gartevioException.Description);
                        }
                        else if (gartevioException.Args != null && gartevioException.Args.Length > 0)
                        {
                            // Example: a resource "File {0} too large" with Args ["a.pdf"] gives
                            // "File a.pdf too large" as the message. It is also the userMessage
                            // unless a UserMessage entry overrides it.
                            resourceValue = string.Format(resourceValue, gartevioException.Args);
                            message = resourceValue;
                            if (gartevioException.Data.Contains("UserMessage"))
                                userMessage = string.Join(" ", gartevioException.Data["UserMessage"].ToString(), gartevioException.Description);
                            else
                                userMessage = resourceValue;
                        }
                        else
                        {
                            // When the resource is found but there are no Args, the message is the
                            // Description, while the resource text becomes userMessage.
                            message = gartevioException.Description;
                            if (gartevioException.Data.Contains("UserMessage"))
                                userMessage = string.Join(" ", gartevioException.Data["UserMessage"].ToString(), gartevioException.Description);
                            else
                                userMessage = resourceValue;
                        }
                    }
                    catch
                    {
                        // normal error, will be shown to the user
                    }

                }
                else
                {
                    // This also bypasses the JSON branch. Because ExceptionHandled is set, the
                    // base filter returns early, so the response carries only the status code.
                    processNormal = false;
                    filterContext.ExceptionHandled = true;
                    filterContext.HttpContext.Response.StatusCode = (int)gartevioException.ErrorType.Value;
                }
            }
            else if (filterContext.Exception.Data.Contains("UserMessage"))
            {
                // For any other exception, a Data["UserMessage"] entry replaces the message; a
                // null entry makes the message null.
                message = filterContext.Exception.Data["UserMessage"]?.ToString();
            }

            if (processNormal && filterContext.HttpContext.Request.IsAjaxRequest())
            {
                // Clear discards any output already buffered. TrySkipIisCustomErrors keeps IIS
                // from substituting its own error page for the JSON.
                filterContext.HttpContext.Response.Clear();
                filterContext.HttpContext.Response.TrySkipIisCustomErrors = true;
                filterContext.Result = new JsonResult()
                {
                    Data = new AjaxResponse<string>(message, userMessage) { TypeName = "ServerError" },
                    ContentType = null,
                    ContentEncoding = null,
                    JsonRequestBehavior = JsonRequestBehavior.AllowGet
                };
            }

            // On AJAX and ErrorType paths ExceptionHandled is already true, so the base returns
            // early. Otherwise it may render its error view, depending on the custom errors
            // setting.
            base.OnException(filterContext);
        }
    }
}
