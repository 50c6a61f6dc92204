/*
 * Keeps the configuration passed at construction for authentication builders; outside code can
 * read Config but not replace it.
 */
namespace FENNOLIN.SMTP.OAuth.Base
{
	public abstract class AuthBuilder<TBuilder, TConfig> where TBuilder : AuthBuilder<TBuilder, TConfig> where TConfig : IBuilderConfig
	{
		public AuthBuilder(TConfig config)
		{
			Config = config;
		}
		public TConfig Config { get; private set; }
	}
}
