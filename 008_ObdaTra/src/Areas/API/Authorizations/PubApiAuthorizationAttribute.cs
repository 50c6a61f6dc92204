/*
 * Web API authorization attribute that keeps the base AuthorizeAttribute checks but, when they
 * fail, replaces the response with a 401 carrying a fixed reason phrase.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Controllers;

namespace ObdaTra.Areas.API.Authorizations {
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class PubApiAuthorizationAttribute : AuthorizeAttribute {
        protected override void HandleUnauthorizedRequest(HttpActionContext actionContext) {
            actionContext.Response = new HttpResponseMessage(HttpStatusCode.Unauthorized) { ReasonPhrase = "Unauthorized user to access this API." };
        }
    }
}
