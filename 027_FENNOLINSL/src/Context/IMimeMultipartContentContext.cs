/*
 * Converts uploaded multipart content under a folder path. It produces either a list of strings,
 * through a message manager, or a custom stream provider. Each result comes paired with an
 * exception slot, so callers check both items.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web;
using FENNOLIN.BP.IF.Msg;
using FENNOLIN.BP.IF.Retr;

namespace FENNOLIN.SL.Context
{
    public interface IMimeMultipartContentContext
    {
        string FolderPath  { get; }
        Task<Tuple<List<string>, System.Exception>> GetMemoryStreamConversionAsync(IMsgManager msgManager);
        Task<Tuple<CustomMultipartFormDataStreamPRovider, System.Exception>> GetStreamConversionAsync();
    }
}
