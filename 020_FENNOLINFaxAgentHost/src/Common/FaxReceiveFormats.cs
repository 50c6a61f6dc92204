namespace WelsaRix.Common
{
    /// <summary>
    /// Format a fax agent stores received faxes in (IFaxAgent.ConfigureRecvFormat). The agent that
    /// implements the contract names the values; nothing in this program names one.
    /// </summary>
    public enum FaxReceiveFormats
    {
    }
}
