/*
 * Contract for building a T asynchronously; callers await Build.
 */
using System.Threading.Tasks;

namespace FENNOLIN.SMTP.OAuth.Base
{
	public interface IBuilder<T>
	{
		Task<T> Build();
	}
}
