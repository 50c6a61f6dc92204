/*
 * Runs the agent under ServiceBase.Run, or, given "/console" first and a real stdin, interactively
 * until Enter is pressed, then stops it.
 */
using System;
using System.IO;
using System.ServiceProcess;

namespace RenderAgent
{
    /// <summary>
    /// 程序的主入口點。
    /// </summary>
    static class Program
    {
        /// <summary>
        /// 應用程式的主要進入點。
        /// </summary>
        static void Main(string[] args)
        {
            // A null stdin would make Console.ReadLine return at once, stopping the agent
            // immediately.
            if (Console.In != StreamReader.Null && args.Length > 0 && args[0] == "/console")
            {
                var service1 = new RenderAgent();
                service1.OnStartConsole(args);
                Console.ReadLine();
                service1.Stop();
            }
            else
            {
                ServiceBase.Run(new ServiceBase[]
                {
                    new RenderAgent()
                });
            }
        }
    }
}
