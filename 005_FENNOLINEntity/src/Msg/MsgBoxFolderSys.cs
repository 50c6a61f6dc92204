namespace FENNOLIN.Entity.Msg
{
    /// <summary>
    /// System message folders by ID (folders 1001 to 1012; personal folders start at 2000).
    /// </summary>
    public enum MsgBoxFolderSys
    {
        Inbox = 1001,
        Trash = 1007
    }
}
