namespace GARTEVIO.ServiceAgent.Model
{
    /// <summary>
    /// Auth model base.
    /// </summary>
    public abstract class AuthBaseModel
    {
        /// <summary>
        /// Gets the grant type.
        /// </summary>
        public abstract string GrantType { get; }
    }
}
