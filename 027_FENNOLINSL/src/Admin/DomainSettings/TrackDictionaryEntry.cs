/*
 * Saves and deletes single entries of a track dictionary. Record carries an entry's name, value,
 * type, auto number and increment, plus the ids of its dictionary and of the entry itself, all as
 * strings. RecordValidator requires the name, auto number and increment. CommandHandler converts
 * the numeric fields to int, builds a TrackDictValue and returns the id IAdminManager reports.
 * DeleteRecords holds string ids that DeleteCommandHandler parses to int and removes in one call.
 */
using FENNOLIN.BL;
using FENNOLIN.BL.Data;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.Entity;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Search;
using FENNOLIN.Entity.Xml;
using FENNOLIN.SL.Extension;

using MediatR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using FluentValidation;
using System.ComponentModel.DataAnnotations;
using WelsaRix.Web.Localization;
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Context;
using FENNOLIN.Entity.ViewModels;

using FENNOLIN.DL;
using FENNOLIN.DL.XML;
using ErrorMessage = WelsaRix.Web.Localization.Global.ErrorMessage;

namespace FENNOLIN.SL.Admin.DomainSettings
{
	public sealed class TrackDictionaryEntry
	{
        public class Response : IRequest
        {
            public string DictValueID { get; set; }
        }

        public class Record : IRequest<Response>
        {
            public string EntryName { get; set; }
            public string EntryValue { get; set; }
            public string EntryTypeID { get; set; }
            public string EntryAutoNumber { get; set; }
            public string IncrementBy { get; set; }
            public string DictID { get; set; }
            public string DictValueID { get; set; }
        }

        public class RecordValidator : AbstractValidator<TrackDictionaryEntry.Record>
        {
            public RecordValidator()
            {
                // EntryValue, EntryTypeID, DictID and DictValueID have no rule here, so they reach
                // the handler unchecked.
                RuleFor(m => m.EntryName)
                     .NotEmpty().WithLocalizedMessage(typeof(ErrorMessage), "RequiredField");

                // EntryAutoNumber and IncrementBy are only checked for presence; whether they hold
                // numbers is left to ConvertToInt in the handler.
                RuleFor(m => m.EntryAutoNumber)
                     .NotEmpty().WithLocalizedMessage(typeof(ErrorMessage), "RequiredField");
                RuleFor(m => m.IncrementBy)
                     .NotEmpty().WithLocalizedMessage(typeof(ErrorMessage), "RequiredField");
            }
        }

        public class DeleteRecords : IRequest
        {
            public string[] Ids { get; set; }
        }

        public class CommandHandler : IRequestHandler<TrackDictionaryEntry.Record, TrackDictionaryEntry.Response>
        {
            private readonly IAdminManager _adminManager;

            public CommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }

            public async Task<TrackDictionaryEntry.Response> Handle(TrackDictionaryEntry.Record model, CancellationToken cancellationToken)
            {
                // EntryTypeID and DictID are trimmed before conversion so padded form values still
                // parse, while DictValueID is converted as it comes; a null EntryTypeID or DictID
                // makes Trim throw.
                var saveEntry = new TrackDictValue
                {
                    EntryName = model.EntryName.ConvertToString(),
                    EntryValue= model.EntryValue.ConvertToString(),
                    EntryTypeID = model.EntryTypeID.Trim().ConvertToInt()
                    ,
                    EntryAutoNumber = model.EntryAutoNumber.ConvertToInt()
                    ,
                    IncrementBy = model.IncrementBy.ConvertToInt()
                    ,
                    DictID = model.DictID.Trim().ConvertToInt()
                    ,
                    DictValueID = model.DictValueID.ConvertToInt()
                };
     
                 
  
                // The id SaveTrackDictEntry returns is sent back as a string in the response.
                var saveDictValueID = _adminManager.SaveTrackDictEntry(saveEntry);
                return new TrackDictionaryEntry.Response { DictValueID = FENNOLIN.SL.Extension.ConversionUtils.ConvertToString(saveDictValueID) };
            }
        }

        public sealed class DeleteCommandHandler : IRequestHandler<TrackDictionaryEntry.DeleteRecords>
        {
            private readonly IAdminManager _adminManager;

            public DeleteCommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }

            public async Task Handle(TrackDictionaryEntry.DeleteRecords model, CancellationToken cancellationToken)
            {
                // An empty Ids array calls nothing; otherwise every id is parsed with int.Parse
                // before the single DeleteTrackEntryList call, so one bad id stops the whole
                // delete.
                if (model.Ids.Any())
                {
                    List<int> xKeyList = new List<int>();
                    foreach (var i in model.Ids)
                    {
                        xKeyList.Add(int.Parse(i));
                    }
                    _adminManager.DeleteTrackEntryList(xKeyList);
                }
            }
        }
    }
}
