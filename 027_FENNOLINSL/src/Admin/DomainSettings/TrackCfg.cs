/*
 * Backs the admin screens that edit track field configurations through MediatR requests. Query
 * loads the form's option lists: data formats from a localized XML list and entry dictionaries
 * from the current domain's data sources. RecordValidator requires a DisplayLabel on
 * TrackCfgSaveModel. CommandHandler fills in missing length bounds, maps the model onto the
 * TrackCfg entity, saves it through IAdminManager and returns the saved id as text. DeleteRecords
 * carries string ids that DeleteCommandHandler parses to longs before one bulk delete call.
 */
using FENNOLIN.BL;
using FENNOLIN.BL.Data;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.DL.XML;
using FENNOLIN.Entity;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Search;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.Entity.Xml;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using FluentValidation;
using MediatR;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using WelsaRix.Web.Localization;
using ErrorMessage = WelsaRix.Web.Localization.Global.ErrorMessage;

namespace FENNOLIN.SL.Admin.DomainSettings
{
	public class TrackCfg
	{
        /// <summary>
        /// Adds string forms of the config and domain ids to the entity so forms and grid rows can
        /// carry them as text; CommandHandler converts them back to longs on save.
        /// </summary>
        public class TrackCfgModel : FENNOLIN.Entity.Cfg.TrackCfg
        {
            public string TrackCfgIDX { get; set; }
            public string DomainIDX { get; set; }
        }

        public class TrackCfgSaveModelResponse
        {
            public string TrackCfgID { get; set; }
        }

        /// <summary>
        /// Holds the two option lists for the edit form, both filled by QueryHandler.
        /// </summary>
        public class Model:IRequest
        {
            public ConfigType<string, IEnumerable<SelectListItem>> DataFormatList { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> TrackDictionaryList { get; set; }
        }

        public class Query : IRequest<TrackCfg.Model>
        {
        }

        public sealed class QueryHandler : IRequestHandler<TrackCfg.Query, TrackCfg.Model>
        {
            private readonly IAuthUserContext _authUserContext;

            /// <summary>
            /// Set from the auth context at the start of each Handle call and read nowhere else in
            /// this class.
            /// </summary>
            private long _domainId;
            private long _userId;
            public QueryHandler(IAuthUserContext authUserContext)
            {
                _authUserContext = authUserContext;
            }
            public async Task<TrackCfg.Model> Handle(TrackCfg.Query request, CancellationToken cancellationToken)
            {
                // Both ids come from the authenticated user context, not from the request, so the
                // dictionary list is scoped to that user and domain.
                _domainId = _authUserContext["DomainConfigID"].ConvertToLong();
                _userId= _authUserContext["FxUserID"].ConvertToLong();

                var entryXml = XMLString.Load<XmlItems>(Localize.DataFormatXml());
                var dictData = DataRetrieval.GetDomainDataSources(_userId, RetrieveTypes.EntryDictionaries, _domainId);

                TrackCfg.Model model = new TrackCfg.Model
                {
                    DataFormatList = entryXml.BuildConfigType(),
                    TrackDictionaryList = dictData.BuildConfigType(true),
                };

                return model;
            }

        }

        public class TrackCfgSaveModel : TrackCfg.TrackCfgModel, IRequest<TrackCfgSaveModelResponse>
        {

        }

        /// <summary>
        /// Only DisplayLabel is checked here; the length bounds and the dictionary id fall back to
        /// defaults in CommandHandler.
        /// </summary>
        public class RecordValidator : AbstractValidator<TrackCfg.TrackCfgSaveModel>
        {
            public RecordValidator()
            {
                RuleFor(m => m.DisplayLabel)
                     .NotEmpty().WithLocalizedMessage(typeof(ErrorMessage), "RequiredField");                

              
            }
        }

        public sealed class CommandHandler : IRequestHandler<TrackCfg.TrackCfgSaveModel, TrackCfg.TrackCfgSaveModelResponse>
        {
            private readonly IAdminManager _adminManager;

            public CommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }

            public async Task<TrackCfg.TrackCfgSaveModelResponse> Handle(TrackCfg.TrackCfgSaveModel model, CancellationToken cancellationToken)
            {
                // A missing minimum becomes 0 and a missing maximum becomes 254.
                model.MaxLenSet = model.MaxLenSet ?? 254;
                model.MinLenSet = model.MinLenSet ?? 0;

                // A maximum below the minimum is replaced by minimum plus one: MinLenSet 10 with
                // MaxLenSet 5 saves 10 and 11, while both missing saves 0 and 254. Equal bounds
                // are kept.
                int _maxLenSet = (model.MaxLenSet < model.MinLenSet)
                    ? (int)(model.MinLenSet + 1)
                    : (int)model.MaxLenSet;

                // MinLenSet is stored as given and only the maximum is adjusted; an empty string
                // form of SetDictID is stored as 0.
                FENNOLIN.Entity.Cfg.TrackCfg saveTrack = new FENNOLIN.Entity.Cfg.TrackCfg
                {
                    DisplayLabel = model.DisplayLabel.ConvertToString()
                    ,
                    DataFormat = model.DataFormat
                    ,
                    MinLenSet = model.MinLenSet.ConvertToInt()
                    ,
                    MaxLenSet = _maxLenSet
                    ,
                    IsRequired = model.IsRequired
                    ,
                    CustomFormat = model.CustomFormat.ConvertToString()
                    ,
                    IsActive = model.IsActive
                    ,
                    SetDictID = string.IsNullOrEmpty(model.SetDictID.ToString())
                    ? 0
                    : model.SetDictID,

                };
                // DomainID is assigned only when DomainIDX has text; otherwise the entity keeps
                // its own default.
                if (!string.IsNullOrEmpty(model.DomainIDX))
                {
                    saveTrack.DomainID = model.DomainIDX.ConvertToLong();
                }

                // A blank or whitespace TrackCfgIDX is sent as 0; the id SaveTrackConfig returns
                // goes back to the caller as a string.
                saveTrack.TrackCfgID = !string.IsNullOrWhiteSpace(model.TrackCfgIDX) ? model.TrackCfgIDX.ConvertToLong() : 0;

                var saveTrackCfgID = _adminManager.SaveTrackConfig(saveTrack);
                return new TrackCfg.TrackCfgSaveModelResponse { TrackCfgID = FENNOLIN.SL.Extension.ConversionUtils.ConvertToString(saveTrackCfgID) };
            }
        }

        public class DeleteRecords : IRequest
        {
            public string[] Ids { get; set; }
        }

        public sealed class DeleteCommandHandler : IRequestHandler<TrackCfg.DeleteRecords>
        {
            private readonly IAdminManager _adminManager;

            public DeleteCommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }

            public async Task Handle(TrackCfg.DeleteRecords model, CancellationToken cancellationToken)
            {
                // Every id is parsed before anything is deleted, so one non-numeric or
                // out-of-range id makes long.Parse throw and nothing is removed.
                List<long> xKeyList = new List<long>();
                foreach (var i in model.Ids)
                {
                    xKeyList.Add(long.Parse(i));
                }
                // An empty Ids array skips the manager call; otherwise all ids go in one
                // DeleteTrackConfigList call.
                if (model.Ids.Any())
                {
                    _adminManager.DeleteTrackConfigList(xKeyList);
                }
            }
        }

    }
}
