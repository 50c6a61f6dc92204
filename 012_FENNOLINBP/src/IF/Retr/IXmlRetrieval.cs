namespace FENNOLIN.BP.IF.Retr
{
    /// <summary>
    /// The tree retrieval by user ID (the site's user area registers it under this name).
    /// </summary>
    public interface IXmlUserRetrieval : IXmlBaseRetrieval
    {
    }

    /// <summary>
    /// The tree retrieval that ProviderBP.CreateXmlRetrieval hands out.
    /// </summary>
    public interface IXmlRetrieval : IXmlUserRetrieval
    {
    }
}
