/*
 * Serves authenticated report requests. Read and ServerExport both stamp the grid query with the
 * caller's user and domain ids from identity claims, then dispatch it through the mediator.
 * ServerExport reuses the grid records and flattens each into per-property cells via
 * GenerateKeyValuePair and GenerateColumnData. It then attaches the request's date range and sends
 * the export query through the mediator for its JSON result.
 */
using ObdaTra.Attributes;
using FENNOLIN.Entity.Api;
using FENNOLIN.SL;
using FENNOLIN.SL.Common;
using static FENNOLIN.SL.Common.ServerExport;
using static FENNOLIN.SL.Common.TransactionReport;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace ObdaTra.Areas.User.Api.Report
{
    [Authorize]
    [RouteArea("User")]
    [RoutePrefix("Report")]
    [Route("{action}")]
    public class IndexController : Controller
    {
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;

        public IndexController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        #region Faxout

        [HttpGet]
        [AllowGetValidateAntiforgeryToken]
        public async Task<ActionResult> Read(GridQuery querymodel)
        {
            // Ids come from the caller's identity and overwrite any values bound from the request;
            // long.Parse throws if a claim is not a valid number.
            querymodel.UserId = long.Parse(User.Get("FxUserID"));
            querymodel.DomainId = long.Parse(User.Get("DomainID"));

            var model = await _mediator.Send(querymodel);

            JsonResult result = Json(model, JsonRequestBehavior.AllowGet);
            // Raising the limit keeps large grids from being rejected by the serializer's default
            // maximum length.
            result.MaxJsonLength = int.MaxValue;
            return result;
        }
        #endregion

        #region ServerExport
        [HttpPost]
        public async Task<JsonResult> ServerExport(ExportQuery querymodel, GridQuery griQuery)
        {
            // Only visible columns remain, and this filtered order is what GenerateColumnData's
            // column indexes refer to.
            querymodel.Column = querymodel.Column.Where(a => !a.Hidden.ToBoolean());

            griQuery.UserId = long.Parse(User.Get("FxUserID"));
            griQuery.DomainId = long.Parse(User.Get("DomainID"));

            var gridModel = await _mediator.Send(griQuery);

            querymodel.Data = GenerateKeyValuePair(gridModel.Records, querymodel.Column);

            // FirstOrDefault yields null when a parameter is absent, so DateRange becomes e.g.
            // "A|" if only StartDate is sent.
            var strDate = querymodel.RequestParams.Where(a => a.Name.Equals("StartDate")).Select(a => a.Value).FirstOrDefault();
            var endDate = querymodel.RequestParams.Where(a => a.Name.Equals("EndDate")).Select(a => a.Value).FirstOrDefault();

            string dateFormat = _authUserContext["CULTURE.DATE.FORMAT"] + " " + _authUserContext["CULTURE.TIME.FORMAT"];
            string timeZoneAbbr = _authUserContext["CULTURE.TIME.ZONE"];


            querymodel.DateRange = strDate + "|" + endDate;

            var result = await _mediator.Send(querymodel);
            return Json(result, JsonRequestBehavior.AllowGet);

        }

        public IEnumerable<IEnumerable<ExcelColumnModel>> GenerateKeyValuePair(IEnumerable<Record> data, IEnumerable<ExcelColumnModel> columns)
        {
            // The instance only supplies Record's public properties, which are then read from
            // every row.
            Record record = (Record)Activator.CreateInstance(typeof(Record));

            var propertyinfos = record.GetType().GetProperties();

            // As an iterator, no rows are built until the export handler enumerates the result.
            if (data.Any()) foreach (var row in data)
                {
                    var rows = GenerateColumnData(row, propertyinfos, columns);
                    yield return rows;
                }
        }

        private IEnumerable<ExcelColumnModel> GenerateColumnData(object row, PropertyInfo[] properties, IEnumerable<ExcelColumnModel> columns)
        {
            if (properties.Any())
                foreach (var property in properties)
                {
                    var field = property.Name;
                    var value = string.Empty;
                    var columnIndex = string.Empty;

                    var count = 0;
                    // With visible columns [Name, Date], property Date gets index "1"; if a field
                    // repeats, the last match wins, and if none matches the index stays empty, yet
                    // the cell is still emitted.
                    while (count < columns.Count())
                    {
                        if (columns.ElementAt(count).Field == field)
                        {
                            columnIndex = count.ToString();
                        }
                        count += 1;
                    }

                    var valueObject = property.GetValue(row);
                    // Null property values become empty strings.
                    if (valueObject != null) value = valueObject.ToString();

                    yield return new ExcelColumnModel { Field = field, Value = value, Hidden = columnIndex };
                }
        }

        #endregion

    }
}
