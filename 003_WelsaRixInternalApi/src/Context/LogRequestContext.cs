/*
 * Supplies the logging request context, reporting an empty username and request IP for every
 * request.
 */
using FENNOLIN.Log;

namespace WelsaRix.Internal.Api.Context
{
	public class LogRequestContext : ILogRequestContext
	{
		public string Username
		{
			get { return ""; }
		}

		public string RequestIp
		{
			get { return ""; }
		}
	}
}
