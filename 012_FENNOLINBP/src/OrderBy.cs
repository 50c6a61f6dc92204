namespace FENNOLIN.BP {

    /// <summary>
    /// ASC is 0 and is the default, so an unset order sorts ascending rather than NONE.
    /// </summary>
    public enum OrderBy {
        ASC,
        DESC,
        NONE,
        // The names the service layer (027) uses for the same three.
        Asc = ASC,
        Desc = DESC,
        None = NONE,
        OrderByAsc = ASC,
        OrderByDesc = DESC
    }
}
