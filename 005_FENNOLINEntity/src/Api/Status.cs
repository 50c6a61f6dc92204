namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// Success is 0, so an unset value reads as Success.
    /// </summary>
    public enum Status
    {
        Success = 0,
        Error = 1,
        // The web site's (008) answer when the report service did not succeed.
        Failed = 2
    }
}
