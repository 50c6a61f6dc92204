namespace FENNOLIN.SL.Admin.DomainManagement
{
    public partial class ManageUser
    {
        // The codes ActionHandler (ManageUser.Actions.cs) reads as Enum.EnumManageUser.Action.
        public static class Enum
        {
            public static class EnumManageUser
            {
                /// <summary>
                /// Bulk actions of the user list: activate, deactivate, set the role (standard, super,
                /// admin), switch to external or internal sign-in.
                /// </summary>
                public enum Action
                {
                    Active = 1,
                    InActive = 2,
                    Standard = 3,
                    Super = 4,
                    Admin = 5,
                    ExtAuth = 6,
                    IntAuth = 7
                }
            }
        }
    }
}
