// log4net reads its settings (the log4net section of SMTPGateway.exe.config) when the first logger is made.
[assembly: log4net.Config.XmlConfigurator(Watch = true)]
