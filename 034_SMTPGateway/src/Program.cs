/*
 * Runs SMTPGatewayAgent either as a console process or under the Windows service control manager.
 * Console mode is chosen only when Console.In is not StreamReader.Null and the first argument is
 * "/console". There it calls OnStartConsole with the arguments, waits for one line of input, then
 * calls Stop.
 */
using GARTEVIO.ServiceAgent;
using GARTEVIO.ServiceAgent.Model;
using System;
using System.IO;
using System.ServiceProcess;
#pragma warning disable
namespace SMTPGateway
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // A reference check: if Console.In is the StreamReader.Null object itself, the service
            // branch below runs.
            if (!Object.ReferenceEquals(Console.In, StreamReader.Null))
            {
                // The comparison is exact and case-sensitive, so "/Console" falls through to
                // service mode.
                if (args.Length > 0 && args[0] == "/console")
                {
                    SMTPGatewayAgent sMTPGateway = new SMTPGatewayAgent();
                    sMTPGateway.OnStartConsole(args);
                    // Blocks until Enter or end of input, which keeps the agent running until
                    // Stop.
                    Console.ReadLine();
                    sMTPGateway.Stop();
                }
                else
                {
                    ServiceBase[] ServicesToRun;
                    ServicesToRun = new ServiceBase[]
                    {
                        new SMTPGatewayAgent()
                    };
                    ServiceBase.Run(ServicesToRun);
                }
            }
            else
            {
                ServiceBase[] ServicesToRun;
                ServicesToRun = new ServiceBase[]
                {
                    new SMTPGatewayAgent()
                };
                ServiceBase.Run(ServicesToRun);
            }
        }
    }
}
