/*
 * Converts a message ID of any type to a long, asynchronously.
 */
using System.Threading.Tasks;

namespace FENNOLIN.SL.Context
{
    public interface IMessageIdTransformer
    {
        Task<long> Transform(object messageId);
    } 
}
