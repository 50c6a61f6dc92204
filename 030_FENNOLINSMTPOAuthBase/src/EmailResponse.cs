/*
 * Reports an outcome as a success flag plus descriptive message text.
 */
namespace FENNOLIN.SMTP.OAuth.Base
{
	public class EmailResponse
	{
		public bool IsSuccess { get; set; }
		public string Message { get; set; }
	}
}
