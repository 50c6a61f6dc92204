namespace ObdaTra.Attributes
{
    /// <summary>
    /// Visibility IDs of address books and document folders (xVisibilityID, as Localize names them:
    /// 1 private, 2 public, 3 global): who besides the owner may reach the list.
    /// </summary>
    public enum ListVisibility
    {
        UserAccess = 1,
        GroupAccess = 2,
        PublicAccess = 3
    }
}
