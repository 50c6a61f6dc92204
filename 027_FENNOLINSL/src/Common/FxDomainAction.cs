namespace FENNOLIN.SL.Common
{
    /// <summary>
    /// What ConfigureDomainCRUD's save does with the posted domain: add a domain below DomainID,
    /// or edit DomainID itself.
    /// </summary>
    public enum FxDomainAction
    {
        Add = 1,
        Edit = 2
    }
}
