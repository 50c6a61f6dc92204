/*
 * Creates, renames, deletes and moves domains through MediatR handlers that delegate the storage
 * work to an admin manager. CommandHandler builds a Domain from the id, name and action and saves
 * it, returning the saved id and name. DeleteCommandHandler deletes a domain only when it is
 * inactive, holds no address books or document folders, and is not the domain stored in the
 * DomainConfigID claim; it returns the parent id. MoveCommandHandler reparents a domain and
 * returns the parent it had before the move.
 */
using FENNOLIN.BL.Object;
using FENNOLIN.BP;
using FENNOLIN.Entity.Dir;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using WelsaRix.Web.Localization;
using Global = WelsaRix.Web.Localization.Global;
using System.Linq;
using FENNOLIN;
using FENNOLIN.BP.Identity;

namespace FENNOLIN.SL.Common
{
    public sealed class ConfigureDomainCRUD
    {
        public class Query : IRequest<Model>
        {
            public string DomainID { get; set; }

            private string _DomainName = string.Empty;
            public string DomainName
            {
                get
                {
                    return _DomainName;
                }
                set
                {
                    // Trims on assignment so later checks see the trimmed value; null stays null.
                    _DomainName = value == null ? value : value.Trim();
                }
            }

            /// <summary>
            /// Compared with the FxDomainAction Add and Edit values to decide how DomainID is used.
            /// </summary>
            public int Action { get; set; }
        }

        public class QueryDelete : IRequest<Model>
        {
            public string DomainID { get; set; }
        }

        public class QueryMove : IRequest<string>
        {
            public string DomainID { get; set; }
            public string ParentDomainID { get; set; }
        }

        public class Model : IRequest
        {
            public string NewDomainID { get; set; }
            public string NewDomainName { get; set; }
        }

        public sealed class CommandHandler : IRequestHandler<Query, Model>
        {
            private readonly BP.IF.Dir.IAdminManager _adminManager;
            private readonly Context.IAuthUserContext _authUserContext;

            public CommandHandler(BP.IF.Dir.IAdminManager adminManager, Context.IAuthUserContext authUserContext)
            {
                _adminManager = adminManager;
                _authUserContext = authUserContext;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                try
                {
                    // Because the setter trims, a name of "   " becomes "" and is rejected here
                    // too.
                    if (string.IsNullOrEmpty(request.DomainName))
                    {
                        throw new ArgumentNullException("Name", Global.Message.ValRequiredDomainName);
                    }

                    // For Add, DomainID is -1 and the given id becomes the parent; for Edit, the
                    // given id is the domain and the parent is null; any other action uses the
                    // given id for both.
                    Domain dmn = new Domain()
                    {
                        DomainID = request.Action == (int)FxDomainAction.Add ? -1 : request.DomainID.ConvertToLong(),
                        DomainName = request.DomainName.ConvertToString(),
                        Description = string.Empty,
                        ParentDomainID = request.Action == (int)FxDomainAction.Edit ? (long?)null : request.DomainID.ConvertToLong(),
                        SyncObjectID = string.Empty,
                        IsActive = true
                    };

                    // The reply carries whatever id SaveDomain returns, together with the trimmed
                    // name.
                    long domainID = _adminManager.SaveDomain(dmn);
                    var result = new Model
                    {
                        NewDomainID = domainID.ConvertToString(),
                        NewDomainName = dmn.DomainName
                    };
                    return result;
                }
                catch (System.Exception ex)
                {
                    throw;
                }
            }
        }

        public sealed class DeleteCommandHandler : IRequestHandler<QueryDelete, Model>
        {
            private readonly BP.IF.Dir.IAdminManager _adminManager;
            private readonly BP.Identity.IIdentityCollaborator _collaborator;
            private readonly Context.IAuthUserContext _userContext;
            private readonly BP.IF.Retr.IObjRetrieval _objRetrieval;

            public DeleteCommandHandler(BP.IF.Dir.IAdminManager adminManager,
                                  BP.Identity.IIdentityCollaborator collaborator,
                                  Context.IAuthUserContext userContext, BP.IF.Retr.IObjRetrieval objRetrieval)
            {
                _adminManager = adminManager;
                _collaborator = collaborator;
                _userContext = userContext;
                _objRetrieval = objRetrieval;
            }

            public async Task<Model> Handle(QueryDelete query, CancellationToken cancellationToken)
            {
                // A null or empty id returns null instead of throwing.
                if (!string.IsNullOrEmpty(query.DomainID))
                {
                    long id = query.DomainID.ConvertToLong();
                    // Both checks load the full lists just to test whether they are non-empty.
                    var isDomainContainsAB = _objRetrieval.GetDomainAddrBookByDmn(id).Count > 0;
                    var isDomainContainsDocFolder = _objRetrieval.GetDomainDocumentFolderByDmn(id).Count > 0;
                    // The claim comparison is by string, so "5" and "05" count as different
                    // domains even if both convert to 5.
                    if (!_collaborator.IsDomainActive(id) && !isDomainContainsAB && !isDomainContainsDocFolder && !query.DomainID.Equals(_userContext["DomainConfigID"]))
                    {
                        // The domain is read before deletion so its parent id is still available
                        // for the reply.
                        Domain dmn = _objRetrieval.GetDomain(id);
                        _adminManager.DeleteDomain(id);
                        return new Model { NewDomainID = dmn.ParentDomainID.ConvertToString() };
                    }
                    else
                    {
                        // Every blocked case raises the same exception, so the caller cannot tell
                        // which condition failed.
                        throw new GARTEVIOException(9001002);
                    }
                }
                return null;
            }

        }

        public sealed class MoveCommandHandler : IRequestHandler<QueryMove, string>
        {
            private readonly BP.IF.Dir.IAdminManager _adminManager;
            private readonly BP.IF.Retr.IObjRetrieval _objRetrieval;

            public MoveCommandHandler(BP.IF.Dir.IAdminManager adminManager, BP.IF.Retr.IObjRetrieval objRetrieval)
            {
                _adminManager = adminManager;
                _objRetrieval = objRetrieval;
            }

            public async Task<string> Handle(QueryMove query, CancellationToken cancellationToken)
            {
                string result = string.Empty;

                // Any() on a string checks that it has at least one character; an empty id returns
                // "", while a null one makes Any throw.
                if (query.DomainID.Any() && query.ParentDomainID.Any())
                {
                    long domainID = query.DomainID.ConvertToLong();
                    // Read before MoveDomain, so the returned ParentDomainID is the old parent,
                    // not the new one.
                    Domain dmn = _objRetrieval.GetDomain(domainID);

                    _adminManager.MoveDomain(query.DomainID.ConvertToLong(), query.ParentDomainID.ConvertToLong());
                    result = dmn.ParentDomainID.ConvertToString();
                }

                return result;
            }
        }
    }
}
