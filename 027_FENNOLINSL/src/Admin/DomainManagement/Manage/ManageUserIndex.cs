/*
 * Provides the MediatR query and commands behind a domain user list screen: a paged, searchable
 * user grid plus batch delete, move, status/role/auth changes, lock/unlock and password reset.
 * QueryHandler maps dynamic grid rows into Record objects and works in one of two ways. For a
 * SYSTEM-role caller with no domain selected, it builds the whole list in memory, appends fixed
 * service accounts, then sorts and pages locally. Otherwise it hands paging and sorting to
 * IGridRetrieval. The command handlers convert the string ids to longs and delegate to
 * IAdminManager, IIdentityCollaborator or further MediatR requests, turning GARTEVIOException into
 * a logged plain Exception.
 */
using Global = WelsaRix.Web.Localization.Global;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FluentValidation;
using FENNOLIN.Entity.Identity;
using MediatR;
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.BP.Identity;
using FENNOLIN.Entity.Types;
using FENNOLIN.Log;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using System.Configuration;
using FENNOLIN.SL.Extension;
using System.Web.Mvc;
using WelsaRix.Web.Localization;

using FENNOLIN.SL.Managers;

namespace FENNOLIN.SL.Admin.DomainManagement.Manage
{
    #region ManageUserIndexModel

    public class ManageUserIndex
    {
        /// <summary>
        /// Grid result; Pagination supplies Skip, Take, Total and the other paging fields used by
        /// the handler.
        /// </summary>
        public class Model : Pagination
        {
            public Model()
            {
                // Starts with an empty sequence so a new model never exposes a null Records.
                Records = Enumerable.Empty<Record>();
            }

            public IEnumerable<Record> Records { get; set; }
        }

        /// <summary>
        /// One grid row. Database rows fill most fields; Secret is filled only for the fixed
        /// service accounts added in AddStaticServiceUsers.
        /// </summary>
        public class Record
        {
            public string Id { get; set; }
            public string UserName { get; set; }
            public string DomainName { get; set; }
            public string Status { get; set; }
            public bool IsLocked { get; set; }
            public bool IsExternalAuth { get; set; }
            public string ExternalAuth { get; set; }
            public bool IsUserActive { get; set; }
            public string Role { get; set; }
            public string InboundRoute { get; set; }
            //FR.2.0.3.7 S
            public string Secret { get; set; }
            public string GroupInboundRoute { get; set; }
            //FR.2.0.3.7 E
        }
        // model signal interface IRequest<T>
        public class Query : Pagination, IRequest<Model>
        {
            /// <summary>
            /// Parsed with long.TryParse in the handler, so a missing or non-numeric value becomes
            /// 0, which selects the all-domains path for SYSTEM users.
            /// </summary>
            public string DomainId { get; set; }

            private string _SearchText;
            /// <summary>
            /// Trimmed both when stored and when read, so leading or trailing spaces never reach
            /// the search.
            /// </summary>
            public string SearchText
            {
                get { return ConversionUtils.ConvertToString(_SearchText).Trim(); }
                set { _SearchText = ConversionUtils.ConvertToString(value).Trim(); }
            }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IIdentityCollaborator _collaborator;
            public QueryHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IIdentityCollaborator collaborator)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _collaborator = collaborator;
            }

            /// <summary>
            /// Chooses between in-memory paging (SYSTEM role with domainId 0) and server-side
            /// paging, using one shared selector to turn each dynamic row into a Record.
            /// </summary>
            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                var model = new Model { Skip = request.Skip, Take = request.Take };

                // int.Parse throws if either app setting is missing or not numeric, so both keys
                // must exist in configuration for any query to succeed.
                int maxtries = int.Parse(ConfigurationManager.AppSettings.Get("accountlockmaxtries")); 
                int alertInMinutes = int.Parse(ConfigurationManager.AppSettings.Get("accountlockmax:minutes"));

                long.TryParse(request.DomainId, out var domainId);
 
                // Each row arrives as a dynamic whose runtime type must be an IDictionary of
                // column name to value; the cast on the next line depends on that.
                var selector = new Func<dynamic, Record>(x =>
                    {
                        IDictionary<string, object> m = x;
                        // A role id that does not parse leaves nRole at 0, which is then cast to
                        // Role and described.
                        int.TryParse(m["xRoleID"].ToString(), out var nRole);

                        var record = new Record
                        {
                            Id = m["xUserID"].ToString(),
                            DomainName = m["xDomainName"].ToString(),
                            IsExternalAuth = m["xIsExternalAuth"].ToBoolean(),
                            ExternalAuth = Localize.ParseExternalAuth(m["xIsExternalAuth"].ToBoolean()),
                            InboundRoute = m["xInboundRoute"].ToString(),
                            Role = ((FENNOLIN.Entity.Types.Role)nRole).GetDescription(),
                            IsUserActive = m["xIsUserActive"].ToBoolean(),
                            Status = Localize.UserStatus(m["xIsUserActive"].ToBoolean()),
                            UserName = m["xUserName"].ToString(),
                            GroupInboundRoute = m["xGroupInboundRoute"]?.ToString() //FR.2.0.3.7
                        };

                        // A stored lockout end time takes precedence; the failed-attempt count is
                        // consulted only when no end time exists.
                        if (m["LockoutEndDateUtc"] != null)
                        {
                             
                            // Locked while the current UTC time is at or before the lockout end.
                            // Example: end 10:30 UTC, now 10:29 gives a comparison below zero, so
                            // locked; at 10:31 it is not.
                            if (DateTime.UtcNow.CompareTo((DateTime)m["LockoutEndDateUtc"]) <= 0)
                            {
                                record.IsLocked = true;
                            } 
                        }
                        else if ((int)m["AccessFailedCount"] == maxtries )
                        {
                            record.IsLocked = true;
                        } 
 
                        return record;
                    }
                );

                // Takes the in-memory path only when the caller's role claim contains SYSTEM and
                // no domain was chosen; every other caller gets the domain-scoped, server-paged
                // query.
                if (
                    _authUserContext["http://schemas.microsoft.com/ws/2008/06/identity/claims/role"].Contains("SYSTEM") && domainId == 0
                    )
                {
                    // Called without paging arguments, so the full matching set is returned and
                    // counted here.
                    var queryable = _gridRetrieval.GetUserDt(domainId, request.SearchText);
                    model.Total = queryable.Count();
                    model.Records = queryable.Select(selector);
                    // The service accounts are added on top of the database rows, and Total is
                    // raised by their count so the pager includes them.
                    var serviceUsers = AddStaticServiceUsers(request.SearchText);
                    model.Records = model.Records.Merge(serviceUsers);
                    model.Total += serviceUsers.Count();

                    // Sorting happens after merging so the service accounts are ordered together
                    // with the database rows.
                    model.Records = Sort(model.Records, request);

                    // Paging is applied only when both Skip and Take are present; otherwise the
                    // whole sorted list is returned.
                    if (request.Take != null && request.Skip != null)
                        model.Records = model.Records.Skip((int)request.Skip).Take((int)request.Take);
                }
                else
                {
                    // With no Take, both take and skip become 0. With Take set, the skip argument
                    // carries the requested page number (defaulting to 1), not a row offset.
                    var take = request.Take ?? 0;
                    var skip = request.Take != null ? request.Page ?? 1 : 0;

                    // Direction text is upper-cased and trimmed before parsing into OrderBy;
                    // anything unparsable, including null, falls back to DESC.
                    var valid =
                        Enum.TryParse((request.Direction ?? string.Empty).ToUpper().Trim(), out OrderBy od);
                    if (!valid) { od = OrderBy.DESC; }

                    var queryable = _gridRetrieval.GetUserDt(domainId, request.SearchText, skip, take, request.SortBy, od);

                    // The total is read from the retrieval object after GetUserDt runs, so this
                    // line must come after that call.
                    model.Total = _gridRetrieval.ItemCount;
                    model.Records = queryable.Select(selector);
                }

                return await Task.FromResult(model);
            }

            /// <summary>
            /// Builds rows for the three fixed service accounts whose names contain the upper-cased
            /// search text. An empty search matches all three; "disp" becomes "DISP" and matches
            /// only FXCDISPATCH.
            /// </summary>
            private IEnumerable<Record> AddStaticServiceUsers(string searchText)
            {
                var staticUsers = new Dictionary<string, string>();
                staticUsers.Add("FXCDISPATCH", Global.Common.RoleSysDispatch);
                staticUsers.Add("FXCAGENT", Global.Common.RoleSysFaxAgent);
                staticUsers.Add("FXCRENDERER", Global.Common.RoleSysRenderer);

                var result = new List<Record>();

                foreach (var user in staticUsers)
                {
                    if (user.Key.Contains(searchText?.ToUpper()))
                    {
                        // The returned value is read through .Result; each field uses
                        // null-conditional access, so a missing identity leaves Id, UserName and
                        // Secret null instead of throwing.
                        var identity = _collaborator.GetUserIdentity(user.Key);

                        var record = new Record()
                        {
                            DomainName = "SYSTEM",
                            Role = user.Value,
                            IsExternalAuth = false,
                            ExternalAuth = Global.Common.No,
                            Id = identity.Result?.Id,
                            InboundRoute = "",
                            IsUserActive = true,
                            Status = Global.Common.UserStatusActive,
                            UserName = identity.Result?.UserName,
                            Secret = identity.Result?.Secret
                        };

                        result.Add(record);
                    }
                }

                return result;
            }

            /// <summary>
            /// Sorts only when both SortBy and Direction are set. Keys must match the lower-case
            /// names exactly; an unknown key leaves the order unchanged.
            /// </summary>
            private IEnumerable<Record> Sort(IEnumerable<Record> queryable, Query request)
            {
                if (!string.IsNullOrEmpty(request.SortBy) && !string.IsNullOrEmpty(request.Direction))
                {
                    // Only "ASC", ignoring case and surrounding spaces, sorts ascending; any other
                    // non-empty direction sorts descending.
                    if (request.Direction.Trim().Equals("ASC", StringComparison.InvariantCultureIgnoreCase))
                    {
                        switch (request.SortBy)
                        {
                            case "username":
                                queryable = queryable.OrderBy(x => x.UserName);
                                break;

                            case "domainname":
                                queryable = queryable.OrderBy(x => x.DomainName);
                                break;

                            case "status":
                                queryable = queryable.OrderBy(x => x.Status);
                                break;

                            case "externalauth":
                                queryable = queryable.OrderBy(x => x.ExternalAuth);
                                break;

                            case "role":
                                queryable = queryable.OrderBy(x => x.Role);
                                break;

                            case "inboundroute":
                                queryable = queryable.OrderBy(x => x.InboundRoute);
                                break;
                        }
                    }
                    else
                    {
                        switch (request.SortBy)
                        {
                            case "username":
                                queryable = queryable.OrderByDescending(x => x.UserName);
                                break;

                            case "domainname":
                                queryable = queryable.OrderByDescending(x => x.DomainName);
                                break;

                            case "status":
                                queryable = queryable.OrderByDescending(x => x.Status);
                                break;

                            case "externalauth":
                                queryable = queryable.OrderByDescending(x => x.ExternalAuth);
                                break;

                            case "role":
                                queryable = queryable.OrderByDescending(x => x.Role);
                                break;

                            case "inboundroute":
                                queryable = queryable.OrderByDescending(x => x.InboundRoute);
                                break;
                        }
                    }
                }

                return queryable;
            }
        }
        #endregion

        #region ManageUserIndexCommand
        #region DeleteCommand
        /// <summary>
        /// Ids arrive as strings and each handler converts them with Convert.ToInt64, so a
        /// non-numeric id throws FormatException, which the GARTEVIOException catch blocks do not
        /// handle.
        /// </summary>
        public class RecordIds
        {
            public string[] Ids { get; set; }
        }
        // model signal interface IRequest (void)
        public class DeleteRecords : RecordIds, IRequest
        {
            
        }

        /// <summary>
        /// Deletes users by id, refusing the whole batch if it includes the caller.
        /// </summary>
        public sealed class DeleteCommandHandler : IRequestHandler<DeleteRecords>
        {
            private readonly IAdminManager _adminManager;
            private readonly IIdentityCollaborator _collaborator;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;
            public DeleteCommandHandler(IAdminManager adminManager, IIdentityCollaborator collaborator, IAuthUserContext authUserContext, IObjRetrieval objRetrieval)
            {
                _adminManager = adminManager;
                _collaborator = collaborator;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
            }

            public async Task Handle(DeleteRecords model, CancellationToken cancellationToken)
            {
                try
                {
                    // The caller's own id comes from the FxUserID claim and is compared against
                    // the requested ids.
                    var currentUserId =_authUserContext["FxUserID"].ConvertToLong();
                    var list = model.Ids.Select(x => Convert.ToInt64(x)).ToList();


                    // The check runs before the loop, so no user in the batch is deleted when the
                    // caller is among them.
                    if (list.Contains(currentUserId))
                        throw new GARTEVIOException(9001005, Global.GeneralError.GE9001005, true);
                    foreach (var id in list)
                    {
                        // Ids at or below 10000 and users with a cover page in use are skipped
                        // silently; the rest of the batch continues.
                        if (
                            id > 10000 && 
                            id != currentUserId  &&
                            !_objRetrieval.HasCoverPageInUse(id)
                            )
                        {
                            // The identity record is removed before the admin-side user for the
                            // same id.
                            _collaborator.DeleteIdentity(id);
                            _adminManager.DeleteUser(id);
                        }
                    }
                }
                catch (GARTEVIOException ex)
                {
                    LoggerManager.LogError(ex, ErrorGroup.Action,ErrorLevel.Warning);
                    throw new Exception(ex.Description);
                }
                
            }

        }

        #endregion

        #region MoveCommand

        // model signal interface IRequest (void)
        public class MoveRecords : RecordIds, IRequest
        {
            public string DomainId { get; set; }
        }

        public sealed class MoveCommandHandler : IRequestHandler<MoveRecords>
        {
            private readonly IAdminManager _adminManager;
            
            public MoveCommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }

            /// <summary>
            /// Moves every listed user to the target domain in one MoveUserList call; no self or
            /// id-range checks are done here.
            /// </summary>
            public async Task Handle(MoveRecords model, CancellationToken cancellationToken)
            {
                // The domain id string is converted by ConversionUtils, while the user ids use
                // Convert.ToInt64 and throw on bad input.
                var domainId = ConversionUtils.ConvertToLong(model.DomainId);
                var userList = model.Ids.Select(x => Convert.ToInt64(x)).ToList();

                _adminManager.MoveUserList(userList, domainId);
            }
        }

        #endregion

        #region BatchExecuteCommand

        // model signal interface IRequest (void)
            public class ExecuteRecords : RecordIds, IRequest
        {
            public int Action { get; set; }
        }

        /// <summary>
        /// Runs one batch action chosen by the numeric Action code; an unrecognised code matches no
        /// case and does nothing.
        /// </summary>
        public sealed class ExecuteCommandHandler : IRequestHandler<ExecuteRecords>
        {
            private readonly IMediator _mediator;
            private readonly IAdminManager _adminManager;
            private readonly IIdentityCollaborator _collaborator;
            private readonly GartevioAppUserManager _manager;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;
            public ExecuteCommandHandler(IAdminManager adminManager, IIdentityCollaborator collaborator,IMediator mediator,GartevioAppUserManager manager, IAuthUserContext authUserContext, IObjRetrieval objRetrieval)
            {
                _adminManager = adminManager;
                _collaborator = collaborator;
                _manager = manager;
                _mediator = mediator;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
            }

            public async Task Handle(ExecuteRecords model, CancellationToken cancellationToken)
            {
                try
                {
                    var currentUserId = _authUserContext["FxUserID"].ConvertToLong();
                    var list = model.Ids.Select(x => Convert.ToInt64(x)).ToList();
                   
                    switch (model.Action)
                    {
                        // Code 611 repeats the delete logic of DeleteCommandHandler: the batch is
                        // rejected if it includes the caller, and ids at or below 10000 or with a
                        // cover page in use are skipped.
                        case 611:
                            if (list.Contains(currentUserId))
                                throw new GARTEVIOException(9001005, Global.GeneralError.GE9001005, true);
                            foreach (var id in list)
                            {
                                if (
                                    id > 10000 && 
                                    id != currentUserId &&
                                    !_objRetrieval.HasCoverPageInUse(id) 
                                    )
                                {
                                    _collaborator.DeleteIdentity(id);
                                    _adminManager.DeleteUser(id);
                                }
                                   
                            }
                            break;
                        case 601:
                            _adminManager.SetUserListToActive(list);
                            break;

                        case 602:
                            _adminManager.SetUserListToInactive(list);
                            break;

                        case 604:
                            // The role-changing calls also take the identity collaborator, unlike
                            // the status and auth changes above.
                            _adminManager.SetUserListToStandardUser(_collaborator, list);
                            break;

                        case 605:
                            _adminManager.SetUserListToSuperUser(_collaborator, list);
                            break;

                        case 606:
                            _adminManager.SetUserListToAdminUser(_collaborator, list);
                            break;

                        case 607:
                            _adminManager.SetUserListToExtAuth(list);
                            break;

                        case 608:
                            _adminManager.SetUserListToIntAuth(list);
                            break;
                        case 609:

                            // Lock and unlock are sent as further MediatR requests whose Id is the
                            // array of identity ids from GatherSelectedUsers, not the numeric ids
                            // received here.
                            await _mediator.Send(new Locking.LockRequest()
                            {
                                Id = await GatherSelectedUsers(list)
                            });
                            break;
                        case 610:

                            await _mediator.Send(new Locking.UnlockRequest()
                            {
                                Id = await GatherSelectedUsers(list)
                            });
                            break;
                    }
                }
                catch(GARTEVIOException ex)
                {
                    LoggerManager.LogError(ex, ErrorGroup.Action, ErrorLevel.Warning);
                    throw new Exception(ex.Description);
                }
                
            }

            /// <summary>
            /// Maps numeric user ids to identity ids one at a time, leaving out users with no
            /// identity and users in the DISPATCH, FAXAGENT or RENDERER role.
            /// </summary>
            private async Task<string []> GatherSelectedUsers(List<long> users)
            {
                var idList = new List<string>();

                foreach (long userID in users)
                { 
                    var identity = await _collaborator.GetUserByFxID(userID.ToString());

                    if (identity != null)
                    {
                        // Role checks stop at the first match, so a user found in DISPATCH is
                        // never checked for FAXAGENT or RENDERER.
                        var bIsDispatch = await _manager.IsInRoleAsync(identity.Result.Id, "DISPATCH");
                        if (!bIsDispatch) bIsDispatch = await _manager.IsInRoleAsync(identity.Result.Id, "FAXAGENT");
                        if (!bIsDispatch) bIsDispatch = await _manager.IsInRoleAsync(identity.Result.Id, "RENDERER");

                        if (!bIsDispatch) idList.Add(identity.Result.Id);
                    }
                }

                return idList.ToArray();
            }
        }


        #endregion

        #region ResetPasswordCommand

        /// <summary>
        /// Applies one new password to the listed users; the validator below checks the password
        /// first.
        /// </summary>
        public class ResetPasswordRecords : RecordIds, IRequest
        {
            public string Password { get; set; }
        }

        public sealed class ResetPasswordValidator : AbstractValidator<ResetPasswordRecords>
        {
            private readonly IIdentityCollaborator _collaborator;
            public ResetPasswordValidator(IIdentityCollaborator collaborator)
            {
                _collaborator = collaborator;
                // The failure is reported under the property name NewPassword, so a form field of
                // that name shows the localized InvalidPassword message.
                RuleFor(m => m.Password).MustAsync(PasswordMustBeValidAsync)
                 .WithLocalizedMessage(typeof(Global.ErrorMessage), "InvalidPassword")
                 .OverridePropertyName("NewPassword");
            }

            private async Task<bool> PasswordMustBeValidAsync(string property, CancellationToken cancellationToken)
            {
                // A null password fails without calling the collaborator; otherwise the
                // collaborator's password rules decide.
                return property != null && await _collaborator.IsPasswordValidAsync(property);
            }
        }
        #endregion
        #endregion
    }
}
