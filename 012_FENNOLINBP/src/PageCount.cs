namespace FENNOLIN.BP
{
    /// <summary>
    /// A user's page quota for sending: the limit (0 for none) and the pages sent so far.
    /// </summary>
    public class PageCount
    {
        public int PageLimit { get; set; }
        public int PagesSent { get; set; }
    }
}
