/*
 * Starts the service either interactively or under the service control manager. When console input
 * is available and the first argument is /console, it calls OnStartConsole, waits for Enter, then
 * calls Stop; otherwise it hands a new Service to ServiceBase.Run.
 */
using System;
using System.IO;
using System.ServiceProcess;

namespace FENNOLIN.DispatchAgent
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            if (System.Console.In != StreamReader.Null)
            {
                if (args.Length > 0 && args[0] == "/console")
                {
                    Service myService = new Service();
                    myService.OnStartConsole(args);

                    Console.ReadLine();
                    myService.Stop();
                    return;
                }
            }
            ServiceBase.Run(new ServiceBase[]   {
                    new Service()
                });

        }
    }
}
