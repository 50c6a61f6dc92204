/*
 * Handle copies the request's server, country code, area code, PLK and driver fields into a new
 * FaxAgent entity. It passes that entity, with the license status and evaluation info, to
 * IFAManager.RegisterFA. The string RegisterFA returns becomes the response Data, and failures are
 * logged under API/BUS and rethrown.
 */
using FENNOLIN.BP.IF.Fax;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Fax;
using FENNOLIN;
using FENNOLIN.Log;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.FaxAgent
{
    public sealed class RegisterFaxAgent : IRequestHandler<RegisterFaxAgentRequestModel, ResponseModel<string>>
    {
        private readonly IFAManager _manager;

        public RegisterFaxAgent(IFAManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// Register FaxAgent
        /// </summary>
        public async Task<ResponseModel<string>> Handle(RegisterFaxAgentRequestModel request, CancellationToken cancellationToken)
        {
            // Data stays null until RegisterFA returns, and an error skips the return because both
            // catches rethrow.
            ResponseModel<string> response = new ResponseModel<string>();

            try
            {
                Parallel.Invoke(() => 
                {
                    // Some request fields map under new names: Plk to PLK, Driver to FaxDriverType
                    // and IsEFDR to EFDR. FaxAgent members not listed keep their defaults, so no
                    // AgentID is set here.
                    FENNOLIN.Entity.Fax.FaxAgent agent = new FENNOLIN.Entity.Fax.FaxAgent  
                     {
                        ServerIP        =       request.ServerIp , 
                        ServerName      =       request.ServerName , 
                        CountryCode     =       request.CountryCode ,  
                        AreaCode        =       request.AreaCode ,  
                        PLK             =       request.Plk ,  
                        FaxDriverType   =       request.Driver,
                        EFDR            =       request.IsEFDR,
                        ServerPort      =       request.ServerPort
                     };
                    
                    response.Data = _manager.RegisterFA(agent,request.LicStatus,request.EvalInfo);
                });
               
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(ex, ErrorGroup.API, ErrorLevel.BUS);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(ex, ErrorGroup.API, ErrorLevel.BUS);
                throw;
            }

            return response;
        }
    }
}
