using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the Fax agent API: registers a fax agent with its licence state; answers its agent id.
    /// </summary>
    public class RegisterFaxAgentRequestModel : IRequest<ResponseModel<string>>
    {
        public string ServerIp { get; set; }
        public string ServerName { get; set; }
        public string ServerPort { get; set; }
        public string CountryCode { get; set; }
        public string AreaCode { get; set; }
        public string Plk { get; set; }
        public string Driver { get; set; }
        public bool IsEFDR { get; set; }
        public string LicStatus { get; set; }
        public string EvalInfo { get; set; }
    }
}
