/*
 * Proxies report requests to an external report API whose base URL comes from the "reportapi:url"
 * app setting. Read forwards a GET and returns the raw response body as a JSON string,
 * substituting a serialized failed status on error. ServerExport makes the same call and formats
 * the requested date range in the caller's culture. It then copies the returned file data onto the
 * query and passes it to the mediator for export. SetRequestParams is the shared step that turns
 * the client's parameters into query-string values.
 */
using FENNOLIN.Entity.Api;
using ObdaTra.Attributes;
using FENNOLIN.Permissions.Filters;
using FENNOLIN.SL;
using static FENNOLIN.SL.Admin.Utilities.Report;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;

using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;

namespace ObdaTra.Areas.Admin.Api.Utilities
{
    [RouteArea("Admin"), RoutePrefix("Report")]
    [Route("{action}")]
    public class ReportController : Controller
    {
        private readonly IMediator _mediator;
        private readonly ILog _log;
        private readonly IAuthUserContext _authUserContext;
        public ReportController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
            _log = LogManager.GetLogger(typeof(ReportController));
        }

        [HttpPost]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "AUR22", CanWrite = true)]
        public async Task<JsonResult> Read(ExportQuery querymodel)
        {
            // Each call builds a new client. querymodel.ApiUrl is the resource path appended to
            // the configured base URL, and AuthorizeId is passed through as a header.
            var client = new RestClient(System.Configuration.ConfigurationManager.AppSettings.Get("reportapi:url"));
            var request = new RestRequest(querymodel.ApiUrl, Method.GET);
            request.AddHeader("content-type", "application/json");
            request.AddHeader("AuthorizeId", querymodel.AuthorizeId);
            SetRequestParams(ref request, querymodel.RequestParams);

            _log.Info("Request Data...");
            // Execute is the synchronous RestSharp call, and the two log entries bracket it, so a
            // missing second entry points to a call that threw.
            var response = client.Execute(request);
            _log.Info("Request Data Success...");

            var result = string.Empty;
            // A null or unsuccessful response, meaning a transport error or a non-2xx status,
            // yields a serialized ResponseModel with Status "Failed" instead. This way the client
            // always receives JSON text.
            if (response != null && response.IsSuccessful)
            {
                result = response.Content;
            }
            else
            {

                result = JsonConvert.SerializeObject(
                new ResponseModel<string>
                {
                    Status = Status.Failed.ToString()
                });
            }

            // The result is already JSON text, so Json wraps it as a JSON string literal that the
            // client must parse a second time.
            var json = Json(result, JsonRequestBehavior.AllowGet);
            // Report bodies can exceed the serializer's default length limit, so the cap is raised
            // to int.MaxValue.
            json.MaxJsonLength = int.MaxValue;


            return json;
        }


        [HttpPost]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "AUR22", CanWrite = true)]
        public async Task<JsonResult> ServerExport(ExportQuery querymodel)
        {

            var client = new RestClient(System.Configuration.ConfigurationManager.AppSettings.Get("reportapi:url"));
            var request = new RestRequest(querymodel.ApiUrl, Method.GET);
            request.AddHeader("content-type", "application/json");
            request.AddHeader("AuthorizeId", querymodel.AuthorizeId);
            SetRequestParams(ref request, querymodel.RequestParams);

            // StartDate and EndDate are read from the request parameters. If either is absent,
            // FirstOrDefault yields null and DateTime.Parse throws.
            var startDate = DateTime.Parse(querymodel.RequestParams.Where(a => a.Name.Equals("StartDate")).Select(a => a.Value).FirstOrDefault());
            var endDate = DateTime.Parse(querymodel.RequestParams.Where(a => a.Name.Equals("EndDate")).Select(a => a.Value).FirstOrDefault());

            // For example, the formats "dd/MM/yyyy" and "HH:mm" give the pattern "dd/MM/yyyy
            // HH:mm". Both dates are rendered with that pattern and joined with "|" into
            // DateRange.
            var formatDateTime = _authUserContext["CULTURE.DATE.FORMAT"] + " " + _authUserContext["CULTURE.TIME.FORMAT"];
            var fromDate = FENNOLIN.SL.Extension.ConversionUtils.FormatDateTimeToString(startDate, formatDateTime);
            var toDate = FENNOLIN.SL.Extension.ConversionUtils.FormatDateTimeToString(endDate, formatDateTime);

            querymodel.DateRange = string.Concat(fromDate, "|", toDate);

            _log.Info("Request Data...");
            var response = client.Execute(request);
            _log.Info("Request Data Success...");

            // The body is deserialized as a paged result. File data is copied only when result,
            // Data and FileData are all present; otherwise querymodel.Data keeps its bound value.
            var result = JsonConvert.DeserializeObject<ResponseModel<Pagination>>(response.Content);
            if (result != null && result.Data != null && result.Data.FileData != null)
            {
                querymodel.Data = result.Data.FileData.Data;
            }

            // The handler receives the query carrying the formatted range and the fetched file
            // data, and its result is returned as JSON.
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Does nothing for a null or empty list. Otherwise each parameter is added to the query
        /// string in list order, so repeated names are all sent.
        /// </summary>
        private void SetRequestParams(ref RestRequest request, IEnumerable<RequestParameter> RequestParams)
        {
            if (RequestParams != null && RequestParams.Any())
            {
                foreach (var param in RequestParams)
                {
                    request.AddParameter(param.Name, param.Value, ParameterType.QueryString);
                }
            }
        }
    }
}
