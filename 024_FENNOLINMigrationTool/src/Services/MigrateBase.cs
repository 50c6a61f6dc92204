using FENNOLIN.MigrationTool.Models;
using FENNOLIN.MigrationTool.Properties;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FENNOLIN.MigrationTool.Services
{
    /// <summary>
    /// What a migration reports: HeaderText for the status bar, or Text and Exception for the log.
    /// </summary>
    public class MigrateServiceEventArgs : EventArgs
    {
        public string HeaderText { get; set; }
        public string Text { get; set; }
        public Exception Exception { get; set; }
    }

    /// <summary>
    /// Runs a migration over a checked domain node and its children: each domain is executed under
    /// its parent's target id, then ExecuteCleanUp runs once.
    /// </summary>
    public abstract class MigrateBase
    {
        protected readonly string _password;
        protected readonly bool _overwritePassword;

        protected MigrateBase(MigrationConnection connection)
        {
            _password = Settings.Default.NewPassword;
            _overwritePassword = !Settings.Default.RetainPassword;
        }

        public event EventHandler<MigrateServiceEventArgs> Progress;

        public async Task Migrate(TreeNode node, long parentId)
        {
            await MigrateNode(node, parentId);
            await ExecuteCleanUp();
        }

        private async Task MigrateNode(TreeNode node, long parentId)
        {
            var domain = (Domain)node.Tag;
            domain.ParentId = parentId;

            // The children of a domain that failed have no parent in the target.
            if (!await Execute(domain))
                return;

            foreach (TreeNode child in node.Nodes)
                await MigrateNode(child, domain.Id);
        }

        protected abstract Task<bool> Execute(Domain domain);

        protected abstract Task<bool> ExecuteCleanUp();

        protected void MigrationProgress(MigrationResponse response)
        {
            Progress?.Invoke(this, new MigrateServiceEventArgs
            {
                HeaderText = response.IsHeader ? response.Message : null,
                Text = response.Message,
                Exception = response.Error
            });
        }

        protected void ProgressInvoke(string text)
        {
            MigrationProgress(new MigrationResponse(text));
        }
    }

    /// <summary>
    /// Gives the implementation of a service interface found in this assembly, made with the
    /// connection and the progress callback.
    /// </summary>
    public class ServiceFactory
    {
        public static ServiceFactory Instance { get; } = new ServiceFactory();

        public T Resolve<T>(MigrationConnection connection, Action<MigrationResponse> progress)
        {
            foreach (var type in typeof(ServiceFactory).Assembly.GetTypes())
            {
                if (!type.IsAbstract && !type.IsInterface && typeof(T).IsAssignableFrom(type))
                    return (T)Activator.CreateInstance(type, connection, progress);
            }

            throw new NotSupportedException($"No {typeof(T).Name} is in this build.");
        }
    }
}
