namespace FENNOLIN.Entity.SignalR
{
    /// <summary>
    /// A SignalR connection of a signed-in user (fxtb_iDUserConns): Id is the connection id,
    /// UserId the UserIdentity, FxUserId the Dir.User.
    /// </summary>
    public class UserConnection
    {
        public string Id { get; set; }
        public string UserId { get; set; }
        public string FxUserId { get; set; }
        public long DomainId { get; set; }
    }
}
