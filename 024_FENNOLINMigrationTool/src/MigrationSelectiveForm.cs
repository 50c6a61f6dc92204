/*
 * Lets the user connect a source and a target SQL database through the credential control, or
 * receive imported domain records, then fills a checkable source domain tree and a target domain
 * tree and migrates the checked source domains under the selected target node. Load subscribes to
 * the credential control's events. Connected closes any open connections and runs InitiateProcess,
 * which opens both connections and calls LoadDomains; the import events reopen only the target and
 * pass their own domains to LoadDomains. The shared _connection and the name-to-Id maps tie
 * loading, quick search and migration together. Status and log writes from other threads are
 * marshalled onto the UI thread with Invoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FENNOLIN.DL.DC;
using FENNOLIN.MigrationTool.Services;
using FENNOLIN.MigrationTool.Services.RightFax;
using System.Data.SqlClient;
using FENNOLIN.MigrationTool.Models;
using FENNOLIN.MigrationTool.Models.RightFax;
using FENNOLIN.MigrationTool.Properties;

namespace FENNOLIN.MigrationTool
{
    public partial class MigrationSelectiveForm : Form
    {
        /// <summary>
        /// Assigned once in the constructor. ProgressText and the string overload of
        /// MigrationProgress write to it at Error level when an exception is given, otherwise at
        /// Info level.
        /// </summary>
        private readonly log4net.ILog _log;
        private readonly IDomainService _domainService = new DomainService();
        /// <summary>
        /// Maps source domain name to Id and drives the comboBoxQuery search. It stays null until
        /// LoadDomains assigns it, either from RetrieveDomains or from import data.
        /// </summary>
        private IDictionary<string, long> nameIds;
        /// <summary>
        /// Same kind of map as nameIds but for the target side, used by the comboBox1 search; the
        /// Reset button can replace it as well.
        /// </summary>
        private IDictionary<string, long> targetNameIds;
        private IEnumerable<Domain> targetDomains;
        /// <summary>
        /// Holds the Source and Target connections that the migration, export and import services
        /// receive. Handlers on this form close, replace and null these two properties.
        /// </summary>
        private readonly MigrationConnection _connection = new MigrationConnection();
        /// <summary>
        /// A new checker is built on every InitializeConnections call, and its two events are
        /// subscribed on that new instance.
        /// </summary>
        private NetworkChecker _networkChecker;

        public MigrationSelectiveForm()
        {
            // InitializeComponent must run first, because later calls and the event handlers use
            // the designer-created controls.
            InitializeComponent();
            _log = log4net.LogManager.GetLogger("MigrationSelectiveForm");
            // Dapper.SqlMapper type maps are static, so the registrations made here apply to every
            // Dapper query in the process.
            InitializeDapper();
        }

        private void InitializeDapper()
        {
            // Matches the attribute by simple type name rather than by type, so any attribute
            // class named like DbFieldAttribute counts. Every type with at least one such property
            // gets an WelsaRixDbTypeMapper<T> registered as its Dapper type map.
            var mappedTypes = typeof(MigrationSelectiveForm).Assembly.GetTypes()
                .Where(f => f.GetProperties().Any(p => p.GetCustomAttributes(true).Any(a => a.GetType().Name == (typeof(DbFieldAttribute)).Name)));
            // An open generic definition, closed for each found type by MakeGenericType below.
            var type = typeof(WelsaRixDbTypeMapper<>);
            foreach (var mappedType in mappedTypes)
            {
                var genericType = type.MakeGenericType(mappedType);

                // Passes null as the type map if the created instance does not implement ITypeMap.
                Dapper.SqlMapper.SetTypeMap(mappedType, Activator.CreateInstance(genericType) as Dapper.SqlMapper.ITypeMap);
            }
        }

        private void InitiateProcess()
        {
            // Connections have to be opened first, because LoadDomains decides what to fetch by
            // checking _connection.Source and _connection.Target for null.
            InitializeConnections();
            LoadDomains();
            // The title uses ConstructTitle(true) for the source side and ConstructTitle(false)
            // for the target side.
            Text = $"Selective Migration { credentialUserControl1.ConstructTitle(true)} - { credentialUserControl1.ConstructTitle(false)}";
        }

        /// <summary>
        /// The domain argument is null on the normal connect path; the import handlers pass the
        /// domains to show instead of querying a source.
        /// </summary>
        private void LoadDomains(Domain[] domain = null)
        {
            // Starts empty, so if there is no source connection and no domain argument, the source
            // tree and comboBoxQuery are left as they were.
            var sourceDomains = Enumerable.Empty<Domain>();

            if (_connection.Source != null)
            {
                // Pumps pending window messages so the form can repaint before the blocking fetch.
                Application.DoEvents();
                ProgressText("Fetching source domains");
                // The out argument replaces nameIds with the map for the fetched source domains.
                sourceDomains = _domainService.RetrieveDomains(_connection.Source, out nameIds);
            }

            if (_connection.Target != null)
            {
                ProgressText("Fetching target domains");
                targetDomains = _domainService.RetrieveDomains(_connection.Target, out targetNameIds);
            }            

            // On the import paths the given domains replace the source list, and the source name
            // map is rebuilt from them. The target map is rebuilt from them only when no target
            // was fetched above.
            // ToDictionary throws ArgumentException if two domains share a Name.
            if (domain != null)
            {
                sourceDomains = domain;

                nameIds = domain.ToDictionary(x => x.Name, y => y.Id);

                if (_connection.Target == null)
                    targetNameIds = domain.ToDictionary(x => x.Name, y => y.Id);
            }

            // Skips rebuilding the source tree entirely when no domains were found or supplied.
            if (sourceDomains.Any())
            {
                ProgressText("Constructing domain tree view");
                var treeNodes = _domainService.ConstructTreeView(sourceDomains);

                // Clearing before adding keeps a reconnect from showing the old roots next to the
                // new ones.
                if (treeViewDomain.Nodes.Count > 0)
                    treeViewDomain.Nodes.Clear();

                // BeginUpdate and EndUpdate hold off repainting while nodes are added one at a
                // time.
                treeViewDomain.BeginUpdate();
                foreach (var node in treeNodes)
                {
                    ProgressText("Adding domain " + node.Text + " in tree");
                    treeViewDomain.Nodes.Add(node);
                }

                // Only top-level nodes stay visible after loading; AfterCheck expands a node when
                // it is checked.
                treeViewDomain.CollapseAll();
                treeViewDomain.EndUpdate();

                comboBoxQuery.BeginUpdate();
                // Each name key goes into the combo list, and the autocomplete settings in the
                // designer use those list items.
                foreach (var item in nameIds)
                {
                    comboBoxQuery.Items.Add(item.Key);
                }

                comboBoxQuery.EndUpdate();

                ProgressText($"{sourceDomains.Count()} Parent domains loaded");
            }

            // The target tree is rebuilt from targetDomains. On the import paths this uses
            // whatever targetDomains held before if the fetch above did not run.
            if (_connection.Target != null)
            {
                var treeNodes = _domainService.ConstructTreeView(targetDomains);

                if (treeView1.Nodes.Count > 0)
                    treeView1.Nodes.Clear();

                treeView1.BeginUpdate();
                foreach (var node in treeNodes)
                {
                    ProgressText("Adding domain " + node.Text + " in tree");
                    treeView1.Nodes.Add(node);
                }

                // The target tree is shown fully expanded so any node can be picked as the parent
                // for GetParentId.
                treeView1.ExpandAll();
                treeView1.EndUpdate();

                // Guards the loop because the target map may never have been assigned on this
                // path.
                if (targetNameIds != null)
                {
                    comboBox1.BeginUpdate();
                    foreach (var item in targetNameIds)
                    {
                        comboBox1.Items.Add(item.Key);
                    }

                    comboBox1.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Both connections are attempted independently. A failed one becomes null after
        /// CreateConnection shows its error, so a source can load without a target and the other
        /// way round.
        /// </summary>
        private void InitializeConnections()
        {
            _connection.Source = CreateConnection(credentialUserControl1.ConstructConnectionString(true));
            _connection.Target = CreateConnection(credentialUserControl1.ConstructConnectionString(false));

            if (_connection.Target != null)
            {
                // Shows the target server and database name next to the Destination label.
                lblDestinationDb.Text = $"{_connection.Target.DataSource} ({_connection.Target.Database})";
            }            

            _networkChecker = new NetworkChecker(_connection, this);
            _networkChecker.CancelConnectionEvent += NetworkCheckerCancelConnectionEvent;
            _networkChecker.RetryConnectionEvent += NetworkCheckerRetryConnectionEvent;
        }

        private void NetworkCheckerRetryConnectionEvent(object sender, EventArgs e)
        {
        }

        private void NetworkCheckerCancelConnectionEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// flag both shows and enables the strip. statusText sets the visibility of the status
        /// label, which the designer starts hidden.
        /// </summary>
        private void AccessiblityStatusStrip(bool flag, bool statusText = false)
        {
            statusStrip.Visible = flag;
            statusStrip.Enabled = flag;
            toolStripStatusLabel.Visible = statusText;
        }

        /// <summary>
        /// When called off the UI thread, it re-enters itself through the synchronous Invoke, so
        /// the label update and the log write happen on the UI thread before the caller continues.
        /// </summary>
        private void ProgressText(string text, Exception exception = null)
        {
            if (this.statusStrip.InvokeRequired)
            {
                // Invoke needs a delegate whose signature matches this method, which is what
                // StringArgReturningVoidDelegate provides.
                var inc = new StringArgReturningVoidDelegate(ProgressText);
                this.Invoke(inc, new object[] { text, exception });
            }
            else
            {   
                toolStripStatusLabel.Text = text;
                if (exception != null)
                    _log.Error(exception);
                else
                    _log.Info(text);
            }
        }

        /// <summary>
        /// Header updates only change the status label text; unlike the string overload, nothing is
        /// written to the log box or to _log.
        /// </summary>
        private void MigrationProgress(MigrateServiceEventArgs eventArgs)
        {
            if (this.statusStrip.InvokeRequired)
            {
                var inc = new MigrationEventVoidDelegate(MigrationProgress);
                this.Invoke(inc, new object[] { eventArgs });
            }
            else
            {
                //constructing header text
                toolStripStatusLabel.Text = eventArgs.HeaderText;
            }
        }

        /// <summary>
        /// Appends a timestamped line to the log box on the UI thread. When the box already holds
        /// more than 2000 lines it is emptied first, so it never grows without limit.
        /// </summary>
        private void MigrationProgress(string text, Exception exception)
        {
            if (this.statusStrip.InvokeRequired)
            {
                var inc = new StringArgReturningVoidDelegate(MigrationProgress);
                this.Invoke(inc, new object[] { text, exception });
            }
            else
            {
                // The line starts with a newline, so after a Clear the box holds two lines: an
                // empty first line and this entry.
                var line = Environment.NewLine + DateTime.Now.ToString() + ": " + text;

                if (txtMigrationLog.Lines.Length > 2000)
                {
                    txtMigrationLog.Clear();
                }

                txtMigrationLog.AppendText(line);
                // Scrolls so the newest entry stays in view.
                txtMigrationLog.ScrollToCaret();

                if (exception != null)
                    _log.Error(exception);
                else
                    _log.Info(line);
            }
        }
        
        /// <summary>
        /// Returns null when the SqlConnection constructor rejects the string or when Open fails,
        /// so a non-null result here means the connection is open.
        /// </summary>
        private SqlConnection CreateConnection(string connectionString)
        {           
            SqlConnection sourceConnection = null;
            try
            {                
                sourceConnection = new SqlConnection(connectionString);
                sourceConnection.Open();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "SqlConnection Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // If the constructor threw, sourceConnection is still null and the
                // null-conditional call skips Dispose.
                sourceConnection?.Dispose();
                sourceConnection = null;
            }
            
            return sourceConnection;
        }

        /// <summary>
        /// Disables the menu, the source tree, the source search combo and the Migrate button. The
        /// target tree, comboBox1 and the Reset button stay enabled.
        /// </summary>
        private void AccessibleControls(bool flag)
        {
            menuStrip1.Enabled = flag;
            treeViewDomain.Enabled = flag;
            comboBoxQuery.Enabled = flag;
            button1.Enabled = flag;
        }

        /// <summary>
        /// Only connections whose State is Open are closed, disposed and set to null. A connection
        /// in any other state keeps its reference.
        /// </summary>
        private void DisposeConnection()
        {
            if (_connection.Source != null && _connection.Source.State == System.Data.ConnectionState.Open)
            {
                _connection.Source.Close();
                _connection.Source.Dispose();
                _connection.Source = null;
            }

            if (_connection.Target != null && _connection.Target.State == System.Data.ConnectionState.Open)
            {
                _connection.Target.Close();
                _connection.Target.Dispose();
                _connection.Target = null;
            }
        }

        private void MigrationSelectiveForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            DisposeConnection();
        }

        private void treeViewDomain_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
           
        }

        private delegate void StringArgReturningVoidDelegate(string text, Exception exception);
        private delegate void MigrationEventVoidDelegate(MigrateServiceEventArgs eventArgs);
        private delegate void IntArgReturningVoidDelegate(int value);

        /// <summary>
        /// Removing each handler before adding it leaves exactly one subscription even if Load runs
        /// more than once.
        /// </summary>
        private void MigrationSelectiveForm_Load(object sender, EventArgs e)
        {
            AccessiblityStatusStrip(true);
            credentialUserControl1.RightFaxImportConnected -= CredentialUserControlRightFaxImportConnected;
            credentialUserControl1.RightFaxImportConnected += CredentialUserControlRightFaxImportConnected;
            credentialUserControl1.ImportConnected -= CredentialUserControlImportConnected;
            credentialUserControl1.ImportConnected += CredentialUserControlImportConnected;
            credentialUserControl1.Connected -= CredentialConnected;
            credentialUserControl1.Connected += CredentialConnected;

            credentialUserControl1.Connecting -= CredentialConnecting;
            credentialUserControl1.Connecting += CredentialConnecting;

            credentialUserControl1.Failed -= CredentialFailed;
            credentialUserControl1.Failed += CredentialFailed;
        }

        /// <summary>
        /// The records in e.Data become Domain objects with only Id and Name set, and they replace
        /// the source list. The source connection is not reopened here, and the target is reopened
        /// from the credential control's target connection string.
        /// </summary>
        void CredentialUserControlRightFaxImportConnected(object sender, RightFaxImportDataEventArgs e)
        {
            Application.DoEvents();
            AccessiblityImportButtons(true);
            AccessiblityStatusStrip(true, true);
            ProgressText("Connected to " + credentialUserControl1.ServerName + "...");
            credentialUserControl1.Hide();
            splitContainer.Show();
            label1.Show();
            txtMigrationLog.Clear();
            // Open connections are closed before Target is replaced, so the earlier open target is
            // not left behind.
            DisposeConnection();
            _connection.Target = CreateConnection(credentialUserControl1.ConstructConnectionString(false));
            LoadDomains(e.Data.Select(x => new Domain() { Id = x.Id, Name = x.Name }).ToArray());
        }

        /// <summary>
        /// A single imported domain becomes the whole source list, and the target is reopened in
        /// the same way as in the RightFax path.
        /// </summary>
        void CredentialUserControlImportConnected(object sender, ImportDataEventArgs e)
        {
            Application.DoEvents();
            AccessiblityImportButtons(false);
            AccessiblityStatusStrip(true, true);
            ProgressText("Connected to " + credentialUserControl1.ServerName + "...");
            credentialUserControl1.Hide();
            splitContainer.Show();
            label1.Show();
            txtMigrationLog.Clear();
            DisposeConnection();
            _connection.Target = CreateConnection(credentialUserControl1.ConstructConnectionString(false));
            LoadDomains(new Domain[] { e.Data });
        }

        private void AccessiblityImportButtons(bool flag)
        {
        }

        void CredentialConnecting(object sender, EventArgs e)
        {
            Application.DoEvents();
            AccessiblityStatusStrip(true, true);
            ProgressText("Connecting to " + credentialUserControl1.ServerName + "...");
        }

        /// <summary>
        /// The message box shows whatever ErrorMessage the credential control holds at that moment.
        /// </summary>
        void CredentialFailed(object sender, EventArgs e)
        {
            Application.DoEvents();
            AccessiblityStatusStrip(true, true);
            ProgressText("Error on credential");
            MessageBox.Show(this, credentialUserControl1.ErrorMessage, "Credential Error", MessageBoxButtons.OK, MessageBoxIcon.Error);            
        }

        /// <summary>
        /// Each DoEvents call lets the form repaint between the slow steps.
        /// </summary>
        void CredentialConnected(object sender, EventArgs e)
        {
            Application.DoEvents();
            AccessiblityStatusStrip(true, true);
            ProgressText("Connected to " + credentialUserControl1.ServerName + "...");
            Application.DoEvents();            
            credentialUserControl1.Hide();
            splitContainer.Show();            
            txtMigrationLog.Clear();
            Application.DoEvents();
            // Closes the connections from any previous session before InitiateProcess opens new
            // ones from the current credentials.
            DisposeConnection();
            InitiateProcess();
        } 

        private void btnClear_Click(object sender, EventArgs e)
        {
            txtMigrationLog.Clear();
        }

        private void connectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Brings the credential control back and hides the work area. The current connections
            // stay open until a new Connected or import event closes them.
            VisibilityOnConnect(false);
        }

        /// <summary>
        /// true shows the domain work area and hides the credential control; false does the
        /// opposite.
        /// </summary>
        private void VisibilityOnConnect(bool flag)
        {            
            splitContainer.Visible = flag;
            credentialUserControl1.Visible = !flag;
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }
             

        private void comboBoxQuery_TextChanged(object sender, EventArgs e)
        {            
            
        }

        /// <summary>
        /// Looks up the typed or picked name in nameIds, then finds the node whose Name equals the
        /// Id text at any depth. For example, "Sales" mapped to 42 leads to Find("42", true).
        /// </summary>
        private void comboBoxQuery_SelectedValueChanged(object sender, EventArgs e)
        {            
            var combo = comboBoxQuery.Text;
            if (nameIds.ContainsKey(combo))
            {
                var value = nameIds[combo];
                var nodeObjects = treeViewDomain.Nodes.Find(value.ToString(), true);
                if (nodeObjects != null)
                {
                    var firstNode = nodeObjects.FirstOrDefault();
                    treeViewDomain.SelectedNode = firstNode;
                    // Setting Checked raises AfterCheck, which expands the node and refreshes the
                    // selected count.
                    treeViewDomain.SelectedNode.Checked = true;
                    treeViewDomain.Focus();
                }
            }
        }

        /// <summary>
        /// Selects the target node by the same Name-equals-Id lookup. It only selects, because the
        /// target tree has no checkboxes, and the selected node is what GetParentId reads as the
        /// parent.
        /// </summary>
        private void comboBox1_SelectedValueChanged(object sender, EventArgs e)
        {
            var combo = comboBox1.Text;
            if (targetNameIds.ContainsKey(combo))
            {
                var value = targetNameIds[combo];
                var nodeObjects = treeView1.Nodes.Find(value.ToString(), true);
                if (nodeObjects != null)
                {
                    var firstNode = nodeObjects.FirstOrDefault();
                    treeView1.SelectedNode = firstNode;                    
                    treeView1.Focus();
                }
            }
        }

        private void clearLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            txtMigrationLog.Clear();
        }

        /// <summary>
        /// RecursiveSearch turns the checked source nodes into detached copies. Each copy is
        /// awaited through MigrationService one at a time, under the parent read from the target
        /// tree selection.
        /// </summary>
        private async void btnMigrate_Click(object sender, EventArgs e)
        {
            var allCheckedNodes = RecursiveSearch(treeViewDomain.Nodes.OfType<TreeNode>());
            
            if (allCheckedNodes != null && allCheckedNodes.Any())
            {
                // Stops before migrating if ExecuteUser is on, RetainPassword is off and
                // NewPassword is empty.
                if (Settings.Default.ExecuteUser && !Settings.Default.RetainPassword && string.IsNullOrEmpty(Settings.Default.NewPassword))
                {
                    MessageBox.Show(this, "Default Password must be set properly in Settings > General Settings > Users", "Migration", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                var migration = new MigrationService(_connection);
                // Events with a HeaderText only update the status label; all other events are
                // appended to the log box with their exception.
                migration.Progress += (s, args) =>
                {
                    if (!string.IsNullOrEmpty(args.HeaderText))
                    {
                        MigrationProgress(args);                        
                    }
                    else
                    {
                        MigrationProgress(args.Text, args.Exception);
                    }
                };

                foreach (var child in allCheckedNodes)
                {
                    Application.DoEvents();
                    AccessibleControls(false);
                    var nodeText = child.Text;
                    ProgressText("Migrating " + nodeText + "...");
                    Application.DoEvents();
                    ProgressText("Working...");
                    // GetParentId is read again for every item, and the target tree stays enabled
                    // during the await, so changing the selection between items changes the parent
                    // of the later ones.
                    await migration.Migrate(child, GetParentId());
                    MigrationProgress("Done", null);
                    Application.DoEvents();
                    ProgressText("Migration for " + nodeText + " is done.");
                    AccessibleControls(true);
                    Application.DoEvents();
                    ProgressText("Ready.");
                }
            }
            else
            {
                MessageBox.Show(this, "Please select a node", "Migration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Unlike Migrate, only top-level source nodes that are themselves checked are used. The
        /// original tree nodes are passed rather than copies, and the parent Id is always 0.
        /// </summary>
        private async void btnExport_Click(object sender, EventArgs e)
        {
            var allCheckedNodes = treeViewDomain.Nodes.OfType<TreeNode>().Where(x => x.Checked);
            
            if (allCheckedNodes != null && allCheckedNodes.Any())
            {
                if (Settings.Default.ExecuteUser && !Settings.Default.RetainPassword && string.IsNullOrEmpty(Settings.Default.NewPassword))
                {
                    MessageBox.Show(this, "Default Password must be set properly in Settings > General Settings > Users", "Migration", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                var migration = new ExportingService(_connection);

                migration.Progress += (s, args) =>
                {
                    MigrationProgress(args.Text, args.Exception);
                };

                foreach (var child in allCheckedNodes)
                {
                    Application.DoEvents();
                    AccessibleControls(false);
                    var nodeText = child.Text;
                    ProgressText("Exporting " + nodeText + "...");
                    Application.DoEvents();
                    ProgressText("Working...");                    
                    await migration.Migrate(child, 0);
                    MigrationProgress("Done", null);
                    Application.DoEvents();
                    ProgressText("Export for " + nodeText + " is done.");
                    AccessibleControls(true);
                    Application.DoEvents();
                }
            }
            else
            {
                MessageBox.Show(this, "Please select a node", "Export Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Uses the same top-level checked selection as export, but passes the target tree
        /// selection as the parent through ImportingService, which is given the shared domain
        /// service.
        /// </summary>
        private async void btnImport_Click(object sender, EventArgs e)
        {
            var allCheckedNodes = treeViewDomain.Nodes.OfType<TreeNode>().Where(x=> x.Checked);
            if (allCheckedNodes != null && allCheckedNodes.Any())
            {
                if (Settings.Default.ExecuteUser && !Settings.Default.RetainPassword && string.IsNullOrEmpty(Settings.Default.NewPassword))
                {
                    MessageBox.Show(this, "Default Password must be set properly in Settings > General Settings > Users", "Migration", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                var migration = new ImportingService(_domainService, _connection);

                migration.Progress += (s, args) =>
                {
                    MigrationProgress(args.Text, args.Exception);
                };

                foreach (var child in allCheckedNodes)
                {                    
                    Application.DoEvents();
                    AccessibleControls(false);
                    var nodeText = child.Text;
                    ProgressText("Migrating " + nodeText + "...");
                    Application.DoEvents();
                    ProgressText("Working...");
                    await migration.Migrate(child, GetParentId());
                    MigrationProgress("Done", null);
                    Application.DoEvents();
                    ProgressText("Export for " + nodeText + " is done.");
                    AccessibleControls(true);
                    Application.DoEvents();
                }
            }
            else
            {
                MessageBox.Show(this, "Please select a node", "Import Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns 0 when no target node is selected; otherwise the node Name is parsed, so a Name
        /// of "17" gives 17. A non-numeric Name makes long.Parse throw FormatException.
        /// </summary>
        private long GetParentId()
        {
            if (treeView1.SelectedNode == null)
                return 0;

            return long.Parse(treeView1.SelectedNode.Name);
        }

        private void defaultsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var form = new FENNOLIN.MigrationTool.DefaultSettingsForm();
            // Opens the dialog modally with this form as its owner.
            form.ShowDialog(this);
        }

        private void createTempTablesToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            var fax = new ImportRF();
            // Runs the table creation against the target connection string built by the credential
            // control, with empty strings for the other two arguments.
            fax.dbSQLTableCreate(credentialUserControl1.ConstructConnectionString(false), "", "");
        }

        private void dropTempTablesToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            var fax = new ImportRF();
            // Runs the table drop against the target connection string, with the same two empty
            // string arguments.
            fax.dbSQLTableDrop(credentialUserControl1.ConstructConnectionString(false), "", "");
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // ToList fully reads the lazy node walk before any Checked changes, so the AfterCheck
            // events raised below cannot disturb the walk.
            List<TreeNode> allNodes = GetAllNodes(treeViewDomain).OfType<TreeNode>().ToList();
            foreach (TreeNode node in allNodes)
            {
                node.Checked = checkBox1.Checked;
            }

            // Overwrites the count that each AfterCheck set during the loop. For example, 3 roots
            // with 2 children each gives "9 domain selected" when checked, or "0" when cleared.
            label2.Text = $"{(checkBox1.Checked ? allNodes.Count() : 0)} domain selected";

            if (checkBox1.Checked)
                treeViewDomain.ExpandAll();
            else
                treeViewDomain.CollapseAll();
        }

        /// <summary>
        /// Checking a node does not check its children; it only expands the node, and unchecking
        /// collapses it. The label count is then recounted across the whole tree.
        /// </summary>
        private void treeViewDomain_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Nodes != null)
            {
                if (e.Node.Checked)
                {
                    e.Node.Expand();
                }
                else
                {
                    e.Node.Collapse();
                }
            }

            var totalChecked = RecursiveCount(treeViewDomain.Nodes.OfType<TreeNode>());
            label2.Text = $"{totalChecked.Item1} domain selected";
        }

        private void treeViewDomain_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            
        }

        /// <summary>
        /// Depth-first count of checked nodes plus their texts joined with ", ". For example, root
        /// A checked with child B checked and child C unchecked returns (2, "A, B, ").
        /// </summary>
        private Tuple<int, string> RecursiveCount(IEnumerable<TreeNode> treeNodes)
        {
            var total = 0;
            var names = "";
            if (treeNodes != null && treeNodes.Any())
            {
                foreach (TreeNode node in treeNodes)
                {
                    if (node.Checked)
                    {
                        total++;
                        names += node.Text + ", ";
                    }
                    if (node.Nodes != null)
                    {
                        var nodeLength = RecursiveCount(node.Nodes.OfType<TreeNode>());
                        total += nodeLength.Item1;

                        if (!string.IsNullOrEmpty(nodeLength.Item2))
                            names += nodeLength.Item2;
                    }
                }
            }
            return new Tuple<int, string>(total, names);
        }

        /// <summary>
        /// Returns detached copies, nesting checked descendants under their nearest checked
        /// ancestor and lifting them to the top when no ancestor is checked. For example, unchecked
        /// A with children B (checked) and C (unchecked, with checked child D) returns [B, D].
        /// </summary>
        private IList<TreeNode> RecursiveSearch(IEnumerable<TreeNode> treeNodes)
        {
            List<TreeNode> allNodes = new List<TreeNode>();
            if (treeNodes != null && treeNodes.Any())
            {
                foreach (TreeNode node in treeNodes)
                {
                    if (node.Checked)
                    {
                        // A copy is needed because a TreeNode already in a TreeView cannot be
                        // added to another collection. The Domain cast throws InvalidCastException
                        // if Tag holds some other type.
                        var copiedNode = new TreeNode()
                        {
                            Name = node.Name,
                            Text = node.Text,
                            Tag = (Domain)node.Tag,
                            Checked = true
                        };

                        if (node.Nodes != null)
                            copiedNode.Nodes.AddRange(RecursiveSearch(node.Nodes.OfType<TreeNode>()).ToArray());

                        allNodes.Add(copiedNode);
                    }
                    else if (node.Nodes != null)
                    {
                        allNodes.AddRange(RecursiveSearch(node.Nodes.OfType<TreeNode>()));
                    }
                    
                }
            }
            return allNodes;
        }

        /// <summary>
        /// Differs from the other overload: a checked node's children are searched again after its
        /// copy is added, so checked descendants appear both nested and at the top. For example, A
        /// checked with child B checked gives [A(with B), B].
        /// </summary>
        private IList<TreeNode> RecursiveSearch(IEnumerable<TreeNode> treeNodes, TreeNode parentNode)
        {
            List<TreeNode> allNodes = new List<TreeNode>();
            if (treeNodes != null && treeNodes.Any())
            {
                foreach (TreeNode node in treeNodes)
                {
                    if (node.Checked)
                    {
                        var copiedNode = new TreeNode()
                        {
                            Name = node.Name,
                            Text = node.Text,
                            Tag = (Domain)node.Tag,
                            Checked = true
                        };

                        if (node.Nodes != null)
                            copiedNode.Nodes.AddRange(RecursiveSearch(node.Nodes.OfType<TreeNode>(), node).ToArray());

                        allNodes.Add(copiedNode);
                    }

                    if (node.Nodes != null)
                        allNodes.AddRange(RecursiveSearch(node.Nodes.OfType<TreeNode>(), node));
                }
            }
            return allNodes;
        }

        /// <summary>
        /// Wired to the Reset button in the designer. It reloads the target tree and the comboBox1
        /// names from the open target connection, and does nothing when Target is null.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // RELOAD data
            if (_connection.Target != null)
            {
                ProgressText("Fetching target domains");
                targetDomains = _domainService.RetrieveDomains(_connection.Target, out targetNameIds);
                var treeNodes = _domainService.ConstructTreeView(targetDomains);

                if (treeView1.Nodes.Count > 0)
                    treeView1.Nodes.Clear();

                treeView1.BeginUpdate();
                foreach (var node in treeNodes)
                {
                    ProgressText("Adding domain " + node.Text + " in tree");
                    treeView1.Nodes.Add(node);
                }

                treeView1.ExpandAll();
                treeView1.EndUpdate();

                if (targetNameIds != null)
                {
                    comboBox1.BeginUpdate();
                    foreach (var item in targetNameIds)
                    {
                        // Names are appended to the items already in comboBox1.
                        comboBox1.Items.Add(item.Key);
                    }

                    comboBox1.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Lazy breadth-first walk that yields every root first, then each level in order. For
        /// example, root R with children X and Y yields R, X, Y.
        /// </summary>
        private IEnumerable<TreeNode> GetAllNodes(TreeView treeview)
        {
            var nodes = new LinkedList<TreeNodeCollection>();
            nodes.AddLast(treeview.Nodes);
            while (nodes.Count > 0)
            {
                TreeNodeCollection col = nodes.First.Value;
                foreach (TreeNode n in col)
                {
                    // The child collection is queued before the node is yielded, so the walk
                    // continues even if the caller changes the node.
                    nodes.AddLast(n.Nodes);
                    yield return n;
                }
                // The collection is removed only after all its nodes have been yielded.
                nodes.RemoveFirst();
            }
        }

    }
}
