// Stands in for the Windows network connection (WNetAddConnection2 to \\server\share) that
// FileManager opens before it reaches a UNC path. Linux has no UNC shares to connect to, so the
// connection opens nothing, and paths are reached as the current user.
using System;
using System.Net;

namespace FENNOLIN.Secure
{
    public class NetworkAccesser : IDisposable
    {
        public NetworkAccesser(String networkName, NetworkCredential credentials)
        {
        }

        public void Dispose()
        {
        }
    }
}
