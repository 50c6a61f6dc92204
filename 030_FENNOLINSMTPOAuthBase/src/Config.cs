namespace FENNOLIN.SMTP.OAuth.Base
{
	/// <summary>
	/// OAuth client-credential settings of an app registration: the tenant, the client and its
	/// secret, and the scopes a token is asked for.
	/// </summary>
	public abstract class Config : IBuilderConfig
	{
		public string TenantId { get; set; }
		public string ClientId { get; set; }
		public string ClientSecret { get; set; }
		public string[] Scopes { get; set; }
	}
}
