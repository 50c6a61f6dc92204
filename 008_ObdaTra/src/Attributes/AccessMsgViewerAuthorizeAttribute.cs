using FENNOLIN.Permissions.Filters;

namespace ObdaTra.Attributes
{
    /// <summary>
    /// The message viewer's access check: the role and permission (AccessId, CanRead / CanWrite)
    /// check of PermissionAuthorizeAttribute, on the viewer's actions.
    /// </summary>
    public class AccessMsgViewerAuthorizeAttribute : PermissionAuthorizeAttribute
    {
    }
}
