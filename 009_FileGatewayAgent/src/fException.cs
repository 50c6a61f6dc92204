/*
 * Serializable holder for an error's main and extended text, both empty by default.
 */
using System;

namespace FileGatewayAgent
{
    [Serializable()]
    public class fException
    {
        public string ErrorInfo { get; set; } = string.Empty;
        public string ExtendedInfo { get; set; } = string.Empty;
    }
}
