namespace FENNOLIN.SMTP.OAuth.Base
{
	/// <summary>
	/// Marks the settings object an AuthBuilder collects and hands to its email builder.
	/// </summary>
	public interface IBuilderConfig
	{
	}
}
