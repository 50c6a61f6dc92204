namespace FENNOLIN.SMTP.OAuth.Base
{
	/// <summary>
	/// Common face of the providers' email builders; the fluent members live on EmailBuilder.
	/// </summary>
	public interface IEmailBuilder
	{
	}
}
