/*
 * Serves the admin screens that list, show, save and delete document-store settings through
 * MediatR requests, each handled by its own nested handler. The list path filters, orders, counts
 * and pages a queryable before projecting it into lightweight records. The detail path loads one
 * store and hands its stored password back encrypted with ControlKey. The save path reverses that
 * step when the client says the password is still encrypted. Deletion parses the ids and skips the
 * whole batch when any id falls in a fixed range.
 */
using FluentValidation;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Doc;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Extension;
using WelsaRix.Web.Localization.Global;
using MediatR;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Admin.GlobalSettings 
{
    public class DocStore
    {
        /// <summary>
        /// Key shared by the detail handler, which encrypts the stored password, and the save
        /// handler, which decrypts it, so both must use the same value for a round trip to restore
        /// the original.
        /// </summary>
        private const string ControlKey = "CONTROL_KEY_PLACEHOLDER";

        /// <summary>
        /// Paged list result; Records starts as an empty sequence so a caller can enumerate it
        /// before it is filled.
        /// </summary>
        public class Model : Pagination
        {
            public Model()
            {
                Records = Enumerable.Empty<Record>();
            }

            public IEnumerable<Record> Records { get; set; }
        }

        public class Record : IRequest
        {
            public string Id { get; set; }
            public string Name { get; set; }
            public string Label { get; set; }
            public string RootPath { get; set; }
            public string MaskPath { get; set; }
            public string Description { get; set; }
        }

        /// <summary>
        /// Edit form model, used both as the detail query's answer and as the save command.
        /// </summary>
        public class Detail : Record
        {
            public string Username { get; set; }
            public string Password { get; set; }
            public bool IsEncrypted { get; set; }
            /// <summary>
            /// Set by the detail handler when it returned an encrypted password; on save, a true
            /// value makes the handler decrypt Password before storing it.
            /// </summary>
            public bool PassIsEncrypted { get; set; }
        } 

        /// <summary>
        /// Only Name and RootPath are required; the other text fields are turned into empty strings
        /// by the save handler when null.
        /// </summary>
        public class DetailValidator : AbstractValidator<Detail>
        {
            public DetailValidator()
            {                
                RuleFor(m => m.Name)
                    .NotEmpty()
                    .WithLocalizedMessage(typeof(ErrorMessage), nameof(ErrorMessage.RequiredField));

                RuleFor(m => m.RootPath)
                    .NotEmpty()
                    .WithLocalizedMessage(typeof(ErrorMessage), nameof(ErrorMessage.RequiredField));
            }
        }

        public class DeleteRecords : IRequest
        {
            public string[] Ids { get; set; }
        }

        /// <summary>
        /// Both the getter and the setter trim SearchText, so padded input such as "  abc "
        /// searches for "abc".
        /// </summary>
        public class Query : Pagination, IRequest<Model>
        {
            public string SearchText { get { return _SearchText.ConvertToString().Trim(); } set { _SearchText = value.ConvertToString().Trim(); } }
            private string _SearchText { get; set; }
        }

        public class DetailQuery : IRequest<Detail>
        {
            public string Id { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IGridRetrieval _gridRetrieval;            

            public QueryHandler(IGridRetrieval gridRetrieval)
            {
                _gridRetrieval = gridRetrieval;                
            }

            /// <summary>
            /// Builds the query in this order: search, sort, count, page, project. Total therefore
            /// counts every match before paging, so with 45 matches, Skip 40 and Take 10, Total is
            /// 45 and five records come back.
            /// </summary>
            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                var model = new Model()
                {
                    Skip = request.Skip,
                    Take = request.Take,                    
                };

                var queryable = _gridRetrieval.GetDocStoreQueryable();

                queryable = Search(queryable, request);
                queryable = Sort(queryable, request);

                model.Total = queryable.Count();

                // Paging applies only when both Skip and Take are set; if either is missing, every
                // match is returned.
                if (request.Take.HasValue && request.Skip.HasValue)
                {
                    queryable = queryable.Skip(request.Skip.Value).Take(request.Take.Value);
                }

                // Select on the queryable is deferred, so the database is queried only when
                // Records is enumerated.
                model.Records = queryable.Select(x => new Record()
                {
                    Id = x.StorageID.ToString(),
                    Description = x.Description,
                    Label = x.Label,
                    MaskPath = x.AddrMaskPath,
                    Name = x.Name,
                    RootPath = x.AddrRootPath,
                });                

                return model;
            }

            private IQueryable<FENNOLIN.Entity.Doc.DocStore> Search(IQueryable<FENNOLIN.Entity.Doc.DocStore> queryable, Query request)
            {
                if (!string.IsNullOrEmpty(request.SearchText))
                {
                    // Lower-casing both sides makes the name match case-insensitive.
                    queryable = queryable.Where(q => q.Name.ToLower().Contains(request.SearchText.ToLower()));
                }

                return queryable;
            }

            private IQueryable<FENNOLIN.Entity.Doc.DocStore> Sort(IQueryable<FENNOLIN.Entity.Doc.DocStore> queryable, Query request)
            {
                // Sorting by column needs both SortBy and Direction; otherwise rows are ordered by
                // StorageID.
                if (!string.IsNullOrEmpty(request.SortBy) && !string.IsNullOrEmpty(request.Direction))
                {
                    // Only "ASC" (trimmed, any case) sorts ascending; any other non-empty
                    // direction sorts descending.
                    if (request.Direction.Trim().Equals("ASC", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // SortBy keys are matched exactly and in lower case; a key not listed here
                        // leaves the query without an ordering.
                        switch (request.SortBy)
                        {
                            case "description":
                                queryable = queryable.OrderBy(x => x.Description);
                                break;

                            case "label":
                                queryable = queryable.OrderBy(x => x.Label);
                                break;

                            case "maskpath":
                                queryable = queryable.OrderBy(x => x.AddrMaskPath);
                                break;

                            case "name":
                                queryable = queryable.OrderBy(x => x.Name);
                                break;

                            case "rootpath":
                                queryable = queryable.OrderBy(x => x.AddrRootPath);
                                break;
                        }
                    }
                    else
                    {
                        switch (request.SortBy)
                        {
                            case "description":
                                queryable = queryable.OrderByDescending(x => x.Description);
                                break;

                            case "label":
                                queryable = queryable.OrderByDescending(x => x.Label);
                                break;

                            case "maskpath":
                                queryable = queryable.OrderByDescending(x => x.AddrMaskPath);
                                break;

                            case "name":
                                queryable = queryable.OrderByDescending(x => x.Name);
                                break;

                            case "rootpath":
                                queryable = queryable.OrderByDescending(x => x.AddrRootPath);
                                break;
                        }
                    }
                }
                else
                {
                    queryable = queryable.OrderBy(x => x.StorageID);
                }

                return queryable;
            }
        }

        public sealed class DetailQueryHandler : IRequestHandler<DetailQuery, Detail>
        {
            private readonly IObjRetrieval _objRetrieval;            

            public DetailQueryHandler(IObjRetrieval objRetrieval)
            {
                _objRetrieval = objRetrieval;                
            }

            /// <summary>
            /// Combines the stored fields into the edit model; the password is never returned as
            /// stored.
            /// </summary>
            public async Task<Detail> Handle(DetailQuery request, CancellationToken cancellationToken)
            {
                // The string id is turned into the numeric StorageID used to look up the store.
                var storageId = request.Id.ConvertToInt();

                var model = _objRetrieval.GetDocStore(storageId);

                // A non-empty stored password is returned encrypted with ControlKey and flagged by
                // PassIsEncrypted; an empty one comes back as "" with the flag false, so a save
                // with an unchanged form decrypts only what was encrypted here.
                return new Detail()
                {
                    Id = model.StorageID.ConvertToString(),
                    Name = model.Name.ConvertToString(),
                    Label = model.Label.ConvertToString(),
                    RootPath = model.AddrRootPath.ConvertToString(),
                    MaskPath = model.AddrMaskPath.ConvertToString(),
                    Description = model.Description.ConvertToString(),
                    Username = model.LoginName,
                    Password = string.IsNullOrEmpty(model.LoginPwd) ? "" : Secure.InfoSecure.GARTEVIOEncrypt(model.LoginPwd, ControlKey),
                    PassIsEncrypted = string.IsNullOrEmpty(model.LoginPwd) ? false : true,
                    IsEncrypted = model.IsEncrypted.ToBool(),
                };
            }
        }

        public sealed class CommandHandler : IRequestHandler<Detail>
        {
            private readonly IAdminManager _adminManager;

            public CommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;                
            }

            /// <summary>
            /// Maps the form onto a DocStore entity and saves it; the entity takes its StorageID
            /// from model.Id.
            /// </summary>
            public async Task Handle(Detail model, CancellationToken cancellationToken)
            {
                // A record with this exact id is always saved with IsEncrypted false, whatever the
                // form sent.
                if(model.Id == "107")
                {
                    model.IsEncrypted = false;
                }

                // Null optional text becomes "", but Name and RootPath are copied as they are.
                // int.Parse throws on a missing or non-numeric Id. The password is decrypted only
                // when PassIsEncrypted is set; otherwise it is stored as typed.
                var docStore = new FENNOLIN.Entity.Doc.DocStore()
                {
                    AddrMaskPath = model.MaskPath ?? "",
                    AddrRootPath = model.RootPath,
                    Description = model.Description ?? "",
                    IsEncrypted = model.IsEncrypted,
                    Label = model.Label ?? "",
                    Name = model.Name,
                    StorageID = int.Parse(model.Id),
                    LoginName = model.Username ?? "",
                    LoginPwd = string.IsNullOrEmpty(model.Password) ? "" : model.PassIsEncrypted ? Secure.InfoSecure.GARTEVIODecrypt(model.Password, ControlKey) : model.Password                    
                };

                _adminManager.SaveDocStore(docStore);
            }
        }

        public sealed class DeleteCommandHandler : IRequestHandler<DeleteRecords>
        {
            private readonly IAdminManager _adminManager;

            public DeleteCommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;                
            }

            /// <summary>
            /// Every id must parse as an integer, or int.Parse throws before anything is deleted.
            /// </summary>
            public async Task Handle(DeleteRecords model, CancellationToken cancellationToken)
            {                
                var intStorageIds = new List<int>();

                foreach (var strStorageId in model.Ids)
                {
                    intStorageIds.Add(int.Parse(strStorageId));
                }

                // If any id lies in 101 to 106 inclusive, the whole request is skipped without an
                // error.
                var containsInvalidValue = intStorageIds.Any(x => 101 <= x && x <= 106);

                if (!containsInvalidValue)
                {
                    // Only ids above 106 reach the delete, so ["50","200"] deletes 200 alone,
                    // while ["105","200"] deletes nothing at all.
                    _adminManager.DeleteDocStoreList(intStorageIds.Where(x => x > 106).ToList());
                }
            }
        }
    }
}
