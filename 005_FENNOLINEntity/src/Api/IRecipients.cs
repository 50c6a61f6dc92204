/*
 * Lets a request type expose a settable list of recipients, each of a reference type.
 */
using System.Collections.Generic;

namespace FENNOLIN.Entity.Api
{
    public interface IRecipients<T> where T : class
    {
        List<T> Recipients { get; set; }
    }
}
