/*
 * Serializable pair of strings, message and extended information, null until set.
 */
using System;
#pragma warning disable
namespace SMTPGateway
{
    [Serializable]
    public class fMessage
    {
        
        public string MessageInfo { get; set; }

        public string ExtendedInfo { get; set; }
    }
}
