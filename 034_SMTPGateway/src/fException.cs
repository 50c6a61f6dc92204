/*
 * Serializable holder for error text and extended detail. Both strings are backed by private
 * fields and stay null until assigned.
 */
using System;
#pragma warning disable
namespace SMTPGateway
{
    [Serializable]
    public class fException
    {
        private string _ErrorInfo;
        private string _ExtendedInfo;

        public string ErrorInfo
        {
            get => _ErrorInfo;
            set => _ErrorInfo = value;
        }

        public string ExtendedInfo
        {
            get => _ExtendedInfo;
            set => _ExtendedInfo = value;
        }
    }
}
