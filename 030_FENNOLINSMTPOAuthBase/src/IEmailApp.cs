/*
 * Contract for sending mail asynchronously, yielding a T when awaited.
 */
using System.Threading.Tasks;

namespace FENNOLIN.SMTP.OAuth.Base
{
	public interface IEmailApp<T>
	{
		Task<T> SendMailAsync();
	}
}
