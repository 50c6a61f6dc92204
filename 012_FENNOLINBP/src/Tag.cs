/*
 * Internal string constants whose values equal their names: API, file gateway, web, print driver
 * and SMTP gateway.
 */
namespace FENNOLIN.BP
{
    internal class Tag
    {
		public const string API = "API";
		public const string FILE_GATEWAY = "FILE_GATEWAY";
        public const string WEB = "WEB";
		public const string PRINT_DRIVER = "PRINT_DRIVER";
		public const string SMTP_GATEWAY = "SMTP_GATEWAY";
	}
}
