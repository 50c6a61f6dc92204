/*
 * Holds the bulk user actions and the validator for their request. ActionHandler turns the posted
 * string ids into longs and maps the numeric Action code to one IAdminManager call: activate,
 * deactivate, set role, or switch between external and internal authentication. It then reports
 * "true". The role changes also receive the identity collaborator. ActionQueryValidator checks the
 * confirm password through that same collaborator.
 */
using FluentValidation;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.Identity;
using FENNOLIN;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Extension;
using MediatR;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Admin.DomainManagement
{
    /// <summary>
    /// ManageUser : This class is used for Managing the transaction from the View \Admin\User 
    /// </summary>
    public partial class ManageUser
    {
        /// <summary>
        /// Validation : used for validating fields in a form 
        /// </summary>
        /// 
        public partial class ActionQueryValidator : AbstractValidator<ActionQuery>
        {
            /// <summary>
            /// Registers one async rule: Password.ConfirmPassword must pass the collaborator's
            /// password check. A failure carries the InvalidPassword message and is reported under
            /// New_Password rather than under the nested property path.
            /// </summary>
            public ActionQueryValidator(
                IIdentityCollaborator collaborator)
            {
                _collaborator = collaborator;

                RuleFor(m => m.Password.ConfirmPassword)
                    .MustAsync(PasswordMustBeValidAsync).WithLocalizedMessage(typeof(WelsaRix.Web.Localization.Global.ErrorMessage), "InvalidPassword")
                    .OverridePropertyName("New_Password");
            }

            /// <summary>
            /// Passes the value straight to IsPasswordValidAsync; the cancellation token is not
            /// forwarded, so cancelling does not stop the check.
            /// </summary>
            private async Task<bool> PasswordMustBeValidAsync(string property, CancellationToken arg2)
            {
                return await _collaborator.IsPasswordValidAsync(property);
            }
        }

        /// <summary>
        /// PasswordAction : holds values of passwordaction 
        /// </summary>
        /// 
        public class PasswordAction
        {
            public string OldPassword { get; set; }
            public string ConfirmPassword { get; set; }
        }

        public class ActionModel
        {
            public string Result { get; set; }
        }

        /// <summary>
        /// ActionHandler : For handling the record actions from the page 
        /// </summary>
        /// 
        public class ActionHandler : IRequestHandler<ActionQuery, ActionModel>
        {
            private readonly IAdminManager _adminManager;
            private readonly IIdentityCollaborator _collaborator;

            public ActionHandler(
                IIdentityCollaborator collaborator,
                IAdminManager adminManager)
            {
                _adminManager = adminManager;
                _collaborator = collaborator;
            }

            /// <summary>
            /// Parses every id before acting, so one non-numeric id throws FormatException and no
            /// manager call is made. An empty array still runs the chosen action, with an empty
            /// list.
            /// </summary>
            public async Task<ActionModel> Handle(ActionQuery request, CancellationToken cancellationToken)
            {
                List<long> userIds = new List<long>();
                string[] recordIds = request.UserId;
                var result = new ActionModel();

                foreach (string recordId in recordIds)
                {
                    userIds.Add(System.Convert.ToInt64(recordId));
                }

                // Action must be a numeric string. A code that matches none of the cases leaves
                // all users untouched but still reports "true", which is returned whenever no
                // exception escapes.
                switch (System.Convert.ToInt32(request.Action))
                {
                    case (int)Enum.EnumManageUser.Action.Active:
                        _adminManager.SetUserListToActive(userIds);
                        break;

                    case (int)Enum.EnumManageUser.Action.InActive:
                        _adminManager.SetUserListToInactive(userIds);
                        break;

                    case (int)Enum.EnumManageUser.Action.Standard:
                        _adminManager.SetUserListToStandardUser(_collaborator, userIds);
                        break;

                    case (int)Enum.EnumManageUser.Action.Super:
                        _adminManager.SetUserListToSuperUser(_collaborator, userIds);
                        break;

                    case (int)Enum.EnumManageUser.Action.Admin:
                        _adminManager.SetUserListToAdminUser(_collaborator, userIds);
                        break;

                    case (int)Enum.EnumManageUser.Action.ExtAuth:
                        _adminManager.SetUserListToExtAuth(userIds);
                        break;

                    case (int)Enum.EnumManageUser.Action.IntAuth:
                        _adminManager.SetUserListToIntAuth(userIds);
                        break;
                }
                result.Result = "true";

                return result;
            }
        }

        public class ChangePasswordModel
        {
            public string Password { get; set; }
        }

        public class UserConfigModel
        {
            public string Value { get; set; }
            public bool IsSet { get; set; }
            public List<Entity.Xml.Item> Source { get; set; }
        }
    }
}
