/*
 * Handles the signed-in user's delegation profiles: listing and removing a profile's delegatees,
 * saving a profile, and assigning users to one. The listing builds the admin
 * ManageUser.DelegatesHandler with the same three services and returns its result. Removal, saving
 * and assignment each turn the posted strings into numbers and hand them to IUserManager. Saving
 * returns the profile ID that the manager gives back, so a newly created profile's ID reaches the
 * page for later assign or delegatee calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Dir;
using FENNOLIN.SL.Admin.DomainManagement;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;

namespace FENNOLIN.SL.User.Settings
{
    /// <summary>
    /// The delegatees of one of the signed-in user's delegation profiles (the admin's Delegates
    /// grid for a profile), and their removal.
    /// </summary>
    public class DelegationSettingDelegatee
    {
        public class Query : IRequest<ManageUser.DelegatesModel>
        {
            /// <summary>
            /// Passed unchanged as the admin query's xProfileID.
            /// </summary>
            public string ProfileID { get; set; }
        }

        /// <summary>
        /// Assignment IDs (AssignID of the grid's rows).
        /// </summary>
        public class DeleteRecords : IRequest
        {
            public string[] Ids { get; set; }
        }

        /// <summary>
        /// The three services are held only so they can be passed to the admin handler.
        /// </summary>
        public sealed class QueryHandler : IRequestHandler<Query, ManageUser.DelegatesModel>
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

            /// <summary>
            /// Not async; the admin handler's task is returned directly, so its result and any
            /// exception reach the caller unchanged.
            /// </summary>
            public Task<ManageUser.DelegatesModel> Handle(Query request, CancellationToken cancellationToken)
            {
                return new ManageUser.DelegatesHandler(_gridRetrieval, _authUserContext, _objRetrieval)
                    .Handle(new ManageUser.DelegatesQuery { xProfileID = request.ProfileID }, cancellationToken);
            }
        }

        public sealed class DeleteCommandHandler : IRequestHandler<DeleteRecords>
        {
            private readonly IUserManager _userManager;

            public DeleteCommandHandler(IUserManager userManager)
            {
                _userManager = userManager;
            }

            public async Task Handle(DeleteRecords model, CancellationToken cancellationToken)
            {
                // Ids must not be null. Each ID is converted with Convert.ToInt64, which throws on
                // non-numeric text, and unassigned one at a time, so a failure partway leaves the
                // earlier IDs already removed.
                foreach (var id in model.Ids)
                {
                    _userManager.UnassignDelegatee(Convert.ToInt64(id));
                }
            }
        }
    }

    /// <summary>
    /// Saves (creates when ProfileID is empty) one of the signed-in user's delegation profiles from
    /// the admin profile form's fields.
    /// </summary>
    public class DelegationProfile
    {
        /// <summary>
        /// The form fields come from ManageUser.Dategates; this type adds only ProfileID.
        /// </summary>
        public class Model : ManageUser.Dategates, IRequest<Response>
        {
            public string ProfileID { get; set; }
        }

        public class Response
        {
            public string ProfileID { get; set; }
            public bool Result { get; set; }
        }

        public sealed class CommandHandler : IRequestHandler<Model, Response>
        {
            private readonly IUserManager _userManager;

            public CommandHandler(IUserManager userManager)
            {
                _userManager = userManager;
            }

            /// <summary>
            /// Name and Desc fall back to empty strings. The other Delegation* fields go through
            /// Convert.ToBoolean or Convert.ToInt32, with DelegationSend and
            /// DelegationPersonalFolder the only two taken as integers.
            /// </summary>
            public async Task<Response> Handle(Model model, CancellationToken cancellationToken)
            {
                // The same field conversions as the admin's SaveDelegateHandler; the user manager
                // makes the profile the signed-in user's.
                var profile = new DelgProfile
                {
                    ProfileID = ConversionUtils.ConvertToInt(model.ProfileID),
                    Name = model.DelegationName ?? string.Empty,
                    Desc = model.DelegationDescription ?? string.Empty,
                    AllowApproval = Convert.ToBoolean(model.DelegationApproval),
                    AllowDelete = Convert.ToBoolean(model.DelegationDelete),
                    AllowAssign = Convert.ToBoolean(model.DelegationAssign),
                    AllowTracking = Convert.ToBoolean(model.DelegationTracking),
                    AllowSend = Convert.ToInt32(model.DelegationSend),
                    AllowRetryFailed = Convert.ToBoolean(model.DelegationRetryFailed),
                    AllowResendMsg = Convert.ToBoolean(model.DelegationResendMessage),
                    AllowPrint = Convert.ToBoolean(model.DelegationPrint),
                    AllowDownload = Convert.ToBoolean(model.DelegationDownload),
                    AllowViewImage = Convert.ToBoolean(model.DelegationViewImage),
                    AllowMoveToTrash = Convert.ToBoolean(model.DelegationMoveToTrash),
                    AllowForwardToUser = Convert.ToBoolean(model.DelegationForwardToUser),
                    AllowForwardToFax = Convert.ToBoolean(model.DelegationForwardToFax),
                    AllowPersonalFolder = Convert.ToInt32(model.DelegationPersonalFolder)
                };

                // The ID from SaveDelgProfile is returned as text. Result is set to true whenever
                // this line is reached, so a failed save shows only as an exception from the
                // manager.
                var profileId = _userManager.SaveDelgProfile(profile);
                return new Response { ProfileID = profileId.ToString(), Result = true };
            }
        }
    }

    /// <summary>
    /// Assigns users as delegatees of one of the signed-in user's delegation profiles.
    /// </summary>
    public class DelegationAssignDelegatee
    {
        public class Model : IRequest
        {
            /// <summary>
            /// Converted with Convert.ToInt32, while the delegate IDs are taken as 64-bit values.
            /// </summary>
            public string ProfileID { get; set; }
            /// <summary>
            /// User IDs of the delegatees.
            /// </summary>
            public string[] Delegates { get; set; }
        }

        public sealed class CommandHandler : IRequestHandler<Model>
        {
            private readonly IUserManager _userManager;
            private readonly IAuthUserContext _authUserContext;

            public CommandHandler(IUserManager userManager, IAuthUserContext authUserContext)
            {
                _userManager = userManager;
                _authUserContext = authUserContext;
            }

            public async Task Handle(Model model, CancellationToken cancellationToken)
            {
                // Delegates must not be null. All IDs are converted before the manager is called,
                // so one malformed ID stops the request before any assignment is made.
                List<long> list = model.Delegates.Select(x => Convert.ToInt64(x)).ToList();
                // The signed-in user's FxUserID is passed with the profile ID and the converted
                // list in a single call.
                _userManager.AssignDelegateeList(Convert.ToInt32(model.ProfileID),
                    ConversionUtils.ConvertToLong(_authUserContext["FxUserID"]), list);
            }
        }
    }
}
