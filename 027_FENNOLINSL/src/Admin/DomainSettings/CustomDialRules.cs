/*
 * Serves a domain's custom dial rules to a paged grid and stores whether the domain inherits dial
 * rules, through MediatR request and handler pairs. A Query goes to QueryHandler. It turns each
 * raw row from the grid retrieval into a Record, with the creation date formatted in the user's
 * culture and time zone, and counts the rows before paging. It then reads the inherit flag from
 * the FaxSetting config list. A SaveModel goes to CommandHandler, which writes only that flag as
 * one DomainConfig row. The dial rule records themselves are read here but never written.
 */
using WelsaRix.Web.Localization.Global;
using FluentValidation;
using MediatR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Extension;
using FENNOLIN.SL.Context;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.BP;
using FENNOLIN.Entity.Cfg;

namespace FENNOLIN.SL.Admin.DomainSettings
{
    public sealed class CustomDialRules
    {
        public class Model : Pagination
        {
            public Model()
            {
                this.Records = Enumerable.Empty<CustomDialRules.Record>();
            }
            public IEnumerable<Record> Records { get; set; }
            public bool InheritDomainRules { get; set; }
        }

        public class SaveModel : MediatR.IRequest
        {
            public string DomainId { get; set; }
            public bool InheritDomainRules { get; set; }
        }

        public class Record
        {
            public string Id { get; set; }
            public string DomainID { get; set; }
            public string CrDate { get; set; }
            public int Seq { get; set; }
            public string DialString { get; set; }
            public string ReplaceWith { get; set; }
            public bool IsActive { get; set; }
            public string AppendWith { get; set; }
        }

        public class Query : Pagination, IRequest<Model> {
            public string DomainId { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;

            public QueryHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IObjRetrieval objRetrieval)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                var model = new Model();

                long domainId = 0;
                // TryParse leaves domainId at 0 when DomainId is null or not a number, so a bad id
                // queries domain 0 instead of failing.
                long.TryParse(request.DomainId, out domainId);

                // The user's date and time patterns are joined with a space into one format
                // string; for example "dd/MM/yyyy" and "HH:mm" give "dd/MM/yyyy HH:mm".
                string cultureDateTimeFormat = _authUserContext["CULTURE.DATE.FORMAT"] + " " + _authUserContext["CULTURE.TIME.FORMAT"];
                string TimeZoneId = _authUserContext["CULTURE.TIME.ZONE"];

                // A statement lambda cannot become an expression tree, so this is an in-memory
                // Select over an enumerable, and AsQueryable only wraps it. Each row must cast to
                // a string-keyed dictionary holding every column read below. Id is the only field
                // read with ToString directly rather than through ConversionUtils, so it needs a
                // non-null xCustomID. Seq is turned into a string first and then parsed to an int.
                IQueryable<Record> recordsQuery = _gridRetrieval.GetDomainCustomDialRuleDt(domainId).Select(x =>
                {
                    IDictionary<String, Object> result = (IDictionary<String, Object>)x;
                    return new Record
                    {
                        Id = result["xCustomID"].ToString(),
                        DomainID = ConversionUtils.ConvertToString(result["xDomainID"]),
                        CrDate = ConversionUtils.FormatDateTimeToString(result["xCrDate"], TimeZoneId, cultureDateTimeFormat),
                        Seq = ConversionUtils.ConvertToInt(ConversionUtils.ConvertToString(result["xSeq"])),
                        DialString = ConversionUtils.ConvertToString(result["xDialString"]),
                        ReplaceWith = ConversionUtils.ConvertToString(result["xReplaceWith"]),
                        IsActive = ConversionUtils.ToBool(result["xIsActive"]),
                        AppendWith = ConversionUtils.ConvertToString(result["xAppendWith"]),
                    };
                })
                .AsQueryable();

                //compose total count
                model.Total = recordsQuery.Count();

                //follow filter applied in DataTable
                if (request.Take.HasValue && request.Skip.HasValue) recordsQuery = recordsQuery.Skip(request.Skip.Value).Take(request.Take.Value);

                // Records holds a deferred query, so the rows are fetched and projected again when
                // the caller enumerates it, after the enumeration done by Count. With 35 rows,
                // Skip 20 and Take 10 give rows 21 to 30, while Total stays 35. If either Skip or
                // Take is missing, every row is returned.
                model.Records = recordsQuery;

                // ConfigID is upper-cased before the comparison, so a stored id in any letter case
                // matches the literal.
                List<DomainConfig> domainConfigs = _objRetrieval.GetDomainConfigList(DomainConfigType.FaxSetting, domainId);
                // Left false when the domain has no FAX.SEND.RAW.DIAL.RULE.INHERIT row.
                DomainConfig inheritConfig = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.RAW.DIAL.RULE.INHERIT"));
                model.InheritDomainRules = inheritConfig != null && ConversionUtils.StringToBool(inheritConfig.ConfigValue);

                return model;
            }
        }

        public sealed class CommandHandler : IRequestHandler<SaveModel>
        {
            private readonly IAdminManager _adminManager;

            public CommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }
            /// <summary>
            /// Nothing is awaited, so the save runs synchronously and the returned task is already
            /// complete.
            /// </summary>
            public async Task Handle(SaveModel model, CancellationToken cancellationToken)
            {
                var domainConfigs = new List<DomainConfig>();

                long domainId = 0;
                long.TryParse(model.DomainId, out domainId);

                // The inherit flag is written through BoolToString, and the query reads it back
                // with StringToBool.
                var domainConfigRawDailRule = new DomainConfig { DomainID = domainId, ConfigID = "FAX.SEND.RAW.DIAL.RULE.INHERIT", ConfigValue = model.InheritDomainRules.BoolToString() };
                domainConfigs.Add(domainConfigRawDailRule);
                // Saved under the DomainCustomRule config type, while the query reads the flag from the
                // FaxSetting config list.
                _adminManager.SaveSetting(DomainConfigType.DomainCustomRule, domainConfigs);
            }
        }
    }
}
