/*
 * Handles the admin requests for track dictionaries. InitTrackDictionary builds the two dropdowns
 * of the dictionary form. Visibilities come from the requesting user's basic visibility data
 * sources, localized and turned into XML items, and entry types come from a localized XML list.
 * TrackDictionary saves one dictionary through IAdminManager after its name is validated, and it
 * deletes a set of dictionaries by integer id. Ids travel as strings and are converted to numbers
 * only in the handlers.
 */
using FENNOLIN.BL;
using FENNOLIN.BL.Data;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.Entity;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Search;
using FENNOLIN.Entity.Xml;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Extension;

using MediatR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using FluentValidation;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using WelsaRix.Web.Localization;
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Context;
using FENNOLIN.Entity.ViewModels;
using System.Threading;

using FENNOLIN.DL;
using FENNOLIN.DL.XML;
using ErrorMessage = WelsaRix.Web.Localization.Global.ErrorMessage;

namespace FENNOLIN.SL.Admin.DomainSettings
{
    public sealed class InitTrackDictionary
    {
        public class Model : IRequest
        {
            public ConfigType<string, IEnumerable<SelectListItem>> VisibilityID { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> EntryTypeID { get; set; }
        }

        /// <summary>
        /// Only UserId is read by QueryHandler; the other properties are carried but not used here.
        /// </summary>
        public class Query : IRequest<InitTrackDictionary.Model>
        {
            public string InitType { get; set; }
            public string DomainName { get; set; }
            public string DomainId { get; set; }
            public string UserId { get; set; }

        }

        public sealed class QueryHandler : IRequestHandler<InitTrackDictionary.Query, InitTrackDictionary.Model>
        {
            public QueryHandler()
            {
            }

            public async Task<InitTrackDictionary.Model> Handle(InitTrackDictionary.Query request, CancellationToken cancellationToken)
            {
                var _req = new InitTrackDictionary.Model();
                var xmlItems = XMLString.Load<XmlItems>(Localize.EntryTypeXml());
                // The user whose visibilities are listed comes from the request's UserId, not from
                // an auth context.
                var xmlItemsVis = Localize.VisibilityList(DataRetrieval.GetUserDataSources(
                    request.UserId.ConvertToLong(),
                    RetrieveTypes.BasicVisibilities
                    )).ConvertDataSourcesToXml();

                _req.VisibilityID = xmlItemsVis.BuildConfigType(string.Empty);
                _req.EntryTypeID = xmlItems.BuildConfigType(string.Empty);

                return _req;
            }
        }
    }

    public sealed class TrackDictionary
    {
        public class Response:IRequest
        {
            public string DictID { get; set; }
        }

        /// <summary>
        /// Form data for one dictionary, all strings except IsActive; DomainName, VisibilityName
        /// and CrDate are not mapped by CommandHandler.
        /// </summary>
        public class Record : IRequest<Response>
        {
            public string DictID { get; set; }
            public string DomainID { get; set; }
            public string DomainName { get; set; }
            public bool IsActive { get; set; }
            public string Name { get; set; }
            public string UserID { get; set; }
            public string VisibilityID { get; set; }
            public string VisibilityName { get; set; }
            public string CrDate { get; set; }
        }

        public class RecordValidator : AbstractValidator<TrackDictionary.Record>
        {
            public RecordValidator()
            {
                // The name must be present and hold more than whitespace; each failure reports
                // through a localized ErrorMessage key.
                RuleFor(m => m.Name)
                     .NotEmpty().WithLocalizedMessage(typeof(ErrorMessage), "RequiredField")
                     .Must(p=>!string.IsNullOrWhiteSpace(p)).WithLocalizedMessage(typeof(ErrorMessage), "RequiredName");
            }
        }

        /// <summary>
        /// Ids arrive as strings and are parsed to int by DeleteCommandHandler.
        /// </summary>
        public class DeleteRecords : IRequest
        {
            public string[] Ids { get; set; }
        }
        public class CommandHandler : IRequestHandler<TrackDictionary.Record, TrackDictionary.Response>
        {
            private readonly IAdminManager _adminManager;

            public CommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }

            public async Task<TrackDictionary.Response> Handle(TrackDictionary.Record model, CancellationToken cancellationToken)
            {
                // A null or empty name throws ArgumentNullException; a whitespace-only name passes
                // this test and is trimmed to an empty string below.
                if (string.IsNullOrEmpty(model.Name))
                    throw new ArgumentNullException("Name", ErrorMessage.RequiredName);
                // Name and VisibilityID are trimmed before conversion, and a blank DictID becomes
                // 0; the id SaveTrackDictionary returns goes back as text.
                var saveTrackDict = new TrackDict
                {
                    DomainID = model.DomainID.ConvertToLong(),
                    IsActive = model.IsActive.ToBoolean(),
                    Name = model.Name.Trim().ConvertToString(),
                    UserID = model.UserID.ConvertToLong(),
                    VisibilityID = model.VisibilityID.Trim().ConvertToInt()
                    ,
                    DictionaryID = string.IsNullOrWhiteSpace(model.DictID.ConvertToString()) ? 0 : model.DictID.ConvertToInt()
                };

                var saveDictID = _adminManager.SaveTrackDictionary(saveTrackDict);
                return new TrackDictionary.Response { DictID = FENNOLIN.SL.Extension.ConversionUtils.ConvertToString(saveDictID) };
            }
        }

        public sealed class DeleteCommandHandler : IRequestHandler<TrackDictionary.DeleteRecords>
        {
            private readonly IAdminManager _adminManager;

            public DeleteCommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }

            public async Task Handle(TrackDictionary.DeleteRecords model, CancellationToken cancellationToken)
            {
                // Nothing is called for an empty Ids array. Ids are parsed as int here, not long
                // as for track configs, so a value past int range throws and nothing is deleted.
                if (model.Ids.Any())
                {
                    List<int> xKeyList = new List<int>();
                    foreach (var i in model.Ids)
                    {
                        xKeyList.Add(int.Parse(i));
                    }
                    _adminManager.DeleteTrackDictionaryList(xKeyList);
                }
            }
        }



    }
}
