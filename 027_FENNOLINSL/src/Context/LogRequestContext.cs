/*
 * Supplies the current user name and client IP for logging by resolving IAuthUserContext and
 * HttpContextBase from the MVC dependency resolver on every property read, so each value reflects
 * the request in progress.
 */
using FENNOLIN.Log;
using System.Web;
using System.Web.Mvc;

namespace FENNOLIN.SL.Context
{
    public sealed class LogRequestContext : ILogRequestContext
    {
        public string Username
        {
            get { return GetUsername(); }
        }

        public string RequestIp
        {
            get { return GetRequestIp(); }
        }

        private string GetUsername()
        {
            return DependencyResolver.Current.GetService<IAuthUserContext>().Username;
        }
        private string GetRequestIp()
        {
            return DependencyResolver.Current.GetService<HttpContextBase>().Request.UserHostAddress;
        }
    }
}
