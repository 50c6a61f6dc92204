/*
 * Reads the resource at a path as text, asynchronously.
 */
using FENNOLIN;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Managers
{
    public interface IResourceHandler
    {
        Task<string> Read(string path);
    }

}
