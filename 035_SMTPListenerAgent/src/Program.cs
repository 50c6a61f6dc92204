/*
 * Hosts SMTPListener as a Windows service through Topshelf. HostFactory.Run builds the host and
 * constructs one listener. It routes service start and stop to the listener's Start and Stop
 * methods. It also registers the service to run as LocalSystem and start automatically.
 */
using log4net;
using Topshelf;

namespace SMTPListenerAgent
{
    public class Program
    {
        static void Main(string[] args)
        {
            HostFactory.Run(config =>
            {
                config.Service<SMTPListener>(sc =>
                {
                    sc.ConstructUsing(() => new SMTPListener());
                    sc.WhenStarted((s, hostControl) => s.Start(hostControl));
                    sc.WhenStopped((s, hostControl) => s.Stop(hostControl));
                });

                config.RunAsLocalSystem();
                config.StartAutomatically();

                config.SetServiceName("FENNOLIN.SMTPListener");
                config.SetDisplayName("SMTP Listener Service");
                config.SetDescription("Accepts incoming email traffic and filters based on preset rules.");
            });
        }
    }
}
