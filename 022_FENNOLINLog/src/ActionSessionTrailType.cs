namespace FENNOLIN.Log
{
    /// <summary>
    /// Session trail actions of the site's external sign-in (AccountController). LogoffSuccess is the
    /// 40 the SAML logout logs; the other three are the ref rows (fxtb_ActionTrail_Refs) after it.
    /// </summary>
    public enum ActionSessionTrailType
    {
        LogoffSuccess = 40,
        LogoffFailedLockedOut = 41,
        LoginFailedRequiresVerification = 42,
        LogoffFailedUnknownUser = 43
    }
}
