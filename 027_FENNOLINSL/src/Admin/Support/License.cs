// Stands in for the licence library behind FENNOLIN.Licensing.Interface.ILicense / FXLicense (not in
// the repo): the licence check stays in force and refuses every licence, online and offline.
using System.Collections.Generic;

namespace FENNOLIN.Licensing.Interface
{
    public interface ILicense
    {
        bool VerifyLicense(string content);
        bool VerifyLicenseOffline(string content);
        void LoadLicense(string content);
        string GetTrialTime();
        string GetLicenseStatus();
    }
}

namespace FENNOLIN.Licensing
{
    using FENNOLIN.Licensing.Interface;

    public class FXLicense : ILicense
    {
        public string ActivationCode { get; private set; }
        public string SupportContractNo { get; private set; }
        public string Hash { get; private set; }
        public string Signature { get; private set; }
        public string SerialNo { get; private set; }
        public string ProductName { get; private set; }
        public List<string> Modules { get; private set; }

        public bool VerifyLicense(string content) => false;
        public bool VerifyLicenseOffline(string content) => false;
        public void LoadLicense(string content) => throw new System.InvalidOperationException("No licence can be loaded here.");
        public string GetTrialTime() => "0";
        public string GetLicenseStatus() => "Unlicensed";
    }
}
