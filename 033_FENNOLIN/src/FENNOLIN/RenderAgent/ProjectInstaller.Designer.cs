using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace FENNOLIN.RenderAgent
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private IContainer components = null;
        private ServiceProcessInstaller serviceProcessInstaller1;
        private ServiceInstaller serviceInstaller1;

        public ProjectInstaller()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.serviceProcessInstaller1 = new ServiceProcessInstaller { Account = ServiceAccount.LocalSystem, Password = null, Username = null };
            this.serviceInstaller1 = new ServiceInstaller { Description = "WelsaRix Rendering Service", ServiceName = "FENNOLIN.RenderAgent" };
            this.Installers.AddRange(new Installer[] { 
            this.serviceProcessInstaller1,
            this.serviceInstaller1});
        }

        #endregion
    }
}
