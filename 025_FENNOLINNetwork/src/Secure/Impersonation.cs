// Stands in for the Windows user impersonation (LogonUser / WindowsIdentity.Impersonate) that
// FileManager and NetworkPrint ask for. Under Mono on Linux a Windows account cannot be taken
// on, so every action runs as the current user: the sign-in calls succeed and the ends do nothing.
using System;

namespace FENNOLIN.Secure
{
    public class Impersonation
    {
        public Impersonation(String userName, String domain, String password)
        {
        }

        /// <summary>
        /// Access to another machine under the given account: runs as the current user here.
        /// </summary>
        public Boolean ImpersonateUserWithNewCredential()
        {
            return true;
        }

        /// <summary>
        /// Local sign-in of the given account: runs as the current user here.
        /// </summary>
        public Boolean ImpersonateLoggedUser()
        {
            return true;
        }

        public void TerminateImpersonation()
        {
        }

        public void RevertToSelf()
        {
        }
    }
}
