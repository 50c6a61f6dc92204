namespace GARTEVIO.ServiceAgent
{
    /// <summary>
    /// Severity of an <see cref="AuthDiagnosticEventArgs"/> raised by the auth session.
    /// </summary>
    public enum AuthDiagnosticLevel
    {
        Debug,
        Warn,
        Error
    }
}
