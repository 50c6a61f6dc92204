/*
 * Serves the signed-in user's billing pages. Index and History each look up the user's row in the
 * extended users table, matching CustomerId against the context's UID. They pass subscription and
 * plan identifiers, the configured API base URL, and the user's date format and time zone to their
 * views through ViewBag. Either one renders the "Invalid" view when no row matches. Prices returns
 * a partial view and can only be rendered as a child action.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Mvc;
using FENNOLIN.DL.DC;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;

namespace ObdaTra.Areas.User.Controllers
{
	/// <summary>
	/// Billing Controller
	/// </summary>
	[Authorize]
	[RouteArea("User")]
	[RoutePrefix("Billing"), Route("{action}")]
	public class BillingController : Controller
	{
		/// <summary>
		/// MediatR pattern for invoke the named handlers
		/// </summary>
		private readonly IMediator _mediator;

		private readonly IAuthUserContext _authUserContext;
		private readonly string _safApiBaseUrl;
		private readonly DbConnectionString _connectionString;

		/// <summary>
		/// Billing Controller Constructor
		/// </summary>
		public BillingController(IMediator mediator, IAuthUserContext authUserContext)
		{
			_mediator = mediator;
			_authUserContext = authUserContext;
			// Read once per controller instance from appSettings; a missing key yields null, which
			// then reaches the views unchanged.
			_safApiBaseUrl = ConfigurationManager.AppSettings.Get("safapi:url");
			_connectionString = new DbConnectionString(true);
		}

        /// <summary> GET: User/Billing/Subscription/ </summary>
        [Route(Name = "BillingGetSubscription")]
        public ActionResult Index() {
            ViewBag.Title = WelsaRix.Web.Localization.User.Billing.Subscription.Title;
            Session["LinkID"] = "BillingGetSubscription";

            // Blocking here does not stall, because FindUserExtendedAsync returns an
            // already-completed task and GetResult returns at once.
            var user = FindUserExtendedAsync(_authUserContext["UID"]).ConfigureAwait(true).GetAwaiter().GetResult();
            // Null means the query returned no row for this UID.
            if (user == null) {
                return View("Invalid");
            }

            ViewBag.SubscriptionId = user["SubscriptionId"];
            ViewBag.PlanId = user["PlanId"];
            ViewBag.BillingFrequency = user["BillingFrequency"];

            ViewBag.SafApiBaseUrl = _safApiBaseUrl;
            
            ViewBag.DateFormat = _authUserContext["CULTURE.DATE.FORMAT"].DateTimeFormatToJs("");
            ViewBag.TimeZoneId = _authUserContext["CULTURE.TIME.ZONE"];

            return View();
        }
        
        /// <summary> GET: User/Billing/History/ </summary>
        [Route("History", Name = "BillingGetHistory")]
        public ActionResult History() 
        {
            ViewBag.Title = WelsaRix.Web.Localization.User.Billing.History.Title;
            Session["LinkID"] = "BillingGetHistory";

            var user = FindUserExtendedAsync(_authUserContext["UID"]).ConfigureAwait(true).GetAwaiter().GetResult();
            if (user == null)
            {
                return View("Invalid");
            }

            // The date format goes to the view as FormatDateTime here, while Index uses the
            // DateFormat key, so the two views read different keys.
            string dateFormatJS = _authUserContext["CULTURE.DATE.FORMAT"].DateTimeFormatToJs("");
            string timezoneCustom = _authUserContext["CULTURE.TIME.ZONE"];

            // Only History passes CustomerId; Index passes BillingFrequency instead.
            ViewBag.CustomerID = user["CustomerId"];
            ViewBag.SubscriptionId = user["SubscriptionId"];
            ViewBag.PlanId = user["PlanId"];
            ViewBag.SafApiBaseUrl = _safApiBaseUrl;
            ViewBag.FormatDateTime = dateFormatJS;
            ViewBag.TimeZoneId = timezoneCustom;
            return View();
        }

        /// <summary> GET: User/Billing/Prices </summary>
        [Route("Prices", Name = "BillingGetPrices")]
        [HttpGet]
        [ChildActionOnly]
        public async Task<PartialViewResult> Prices() 
        {
            // ChildActionOnly means this is reachable only through Html.Action or RenderAction
            // from another view, not by a direct request.
            return PartialView("_PricesContent2");
        }

        private Task<IDictionary<string, object>> FindUserExtendedAsync(string customerId) 
        {
            var sqlCommand = @"Select * from sftb_Users_Extended where CustomerId = @CustomerId";
            var dbParameters = new DataParameterCollection {
                new InputDataParameter("@CustomerId", customerId, DbType.String)
            };

            IEnumerable<dynamic> queryResultSet = DbUtil.Query(sqlCommand, dbParameters, CommandType.Text, _connectionString);
            // Each dynamic row is cast to a column-name dictionary; FirstOrDefault gives null on
            // an empty result, and casting null stays null.
            return Task.FromResult((IDictionary<string, object>)queryResultSet.FirstOrDefault());
        }
	}
}
