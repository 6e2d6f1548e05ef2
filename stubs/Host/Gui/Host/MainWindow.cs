// Stand-in for the host application's main window, written for this project: an MDI container with
// the project's tree (system, topology, ECU, ECU configuration), whose context menus and
// double-clicks use the handlers that components register for the entity types.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Entities;
using torneTec.SystemDesk.Entities.EcuConfigurations;
using torneTec.SystemDesk.Entities.SoftwareSystems;
using torneTec.SystemDesk.Entities.Topology;

namespace torneTec.SystemDesk.Host
{
    /// <summary>
    /// The host's main window: the project tree on the left, the MDI windows beside it. The host's
    /// own tree menu offers Rename and Delete, and on an ECU configuration "Generate runnable
    /// schedule" through <see cref="OSBuilder"/>; the tree follows renames and deletions.
    /// </summary>
    public class MainWindow : Form, ISupportContextMenu
    {
        private readonly Dictionary<EntityBase, TreeNode> nodes = new Dictionary<EntityBase, TreeNode>();
        private readonly GuiCommand renameCommand;
        private readonly GuiCommand deleteCommand;
        private readonly GuiCommand generateCommand;
        private EntityBase menuContext;

        public MainWindow()
        {
            Text = "Host";
            Name = "MainWindow";
            Size = new Size(1240, 760);
            IsMdiContainer = true;
            Tree = new TreeView { Name = "projectTree", Dock = DockStyle.Left, Width = 260, HideSelection = false };
            Tree.NodeMouseClick += OnNodeMouseClick;
            Tree.NodeMouseDoubleClick += (sender, e) => RunDefaultCommand(e.Node.Tag);
            var menu = new MenuStrip { Name = "mainMenu" };
            var file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add("E&xit", null, (sender, e) => Close());
            menu.Items.Add(file);
            Controls.Add(new Splitter { Dock = DockStyle.Left });
            Controls.Add(Tree);
            Controls.Add(menu);
            MainMenuStrip = menu;

            BarKeeper = new BarKeeper(this);
            PropertyInspector = new PropertyInspector();
            DialogManager = new DialogManager();
            renameCommand = HostCommand("HostRenameGuiCommand", "&Rename...", RenameContext);
            deleteCommand = HostCommand("HostDeleteGuiCommand", "&Delete", DeleteContext);
            generateCommand = HostCommand("HostGenerateRunnableScheduleGuiCommand", "&Generate runnable schedule", GenerateContext);
        }

        public TreeView Tree { get; private set; }

        public BarKeeper BarKeeper { get; private set; }

        public PropertyInspector PropertyInspector { get; private set; }

        public DialogManager DialogManager { get; private set; }

        /// <summary>
        /// The OS builder that "Generate runnable schedule" runs.
        /// </summary>
        public IOSBuilder OSBuilder { get; set; }

        public Project Project { get; private set; }

        /// <summary>
        /// Shows the project in the tree: systems with their topologies, ECUs and ECU configurations,
        /// then the system's configurations on no ECU.
        /// </summary>
        public void ShowProject(Project project)
        {
            Project = project;
            Tree.BeginUpdate();
            Tree.Nodes.Clear();
            foreach (EntityBase entity in new List<EntityBase>(nodes.Keys))
            {
                Unwatch(entity);
            }
            if (project != null)
            {
                foreach (SystemValue system in project.Systems)
                {
                    TreeNode systemNode = AddNode(Tree.Nodes, system);
                    foreach (TopologyValue topology in system.Topologies)
                    {
                        TreeNode topologyNode = AddNode(systemNode.Nodes, topology);
                        foreach (EcuInstanceValue ecu in topology.Ecus)
                        {
                            TreeNode ecuNode = AddNode(topologyNode.Nodes, ecu);
                            foreach (EcuConfiguration configuration in ecu.EcuConfigurations)
                            {
                                AddNode(ecuNode.Nodes, configuration);
                            }
                        }
                    }
                    foreach (EcuConfiguration configuration in system.EcuConfigurations)
                    {
                        AddNode(systemNode.Nodes, configuration);
                    }
                }
            }
            Tree.ExpandAll();
            Tree.EndUpdate();
        }

        /// <summary>
        /// The tree node of an entity, or null.
        /// </summary>
        public TreeNode FindNode(EntityBase entity)
        {
            TreeNode node;
            return entity != null && nodes.TryGetValue(entity, out node) ? node : null;
        }

        /// <summary>
        /// Builds the context menu of a tree entity: the host's items, then those of the handlers
        /// registered for its type.
        /// </summary>
        public HostContextMenu CreateContextMenu(object entity, Point point)
        {
            return BarKeeper.ContextMenuHelper.CreateHostContextMenu(this, point, entity);
        }

        /// <summary>
        /// Runs the default (double-click) command of a tree entity if it is enabled; returns
        /// whether one ran.
        /// </summary>
        public bool RunDefaultCommand(object entity)
        {
            var command = BarKeeper.ContextMenuHelper.GetDefaultGuiCommand(this, Point.Empty, entity) as GuiCommand;
            return command != null && command.Execute();
        }

        public void OnGetDefaultGuiCommand(object sender, IDefaultGuiCommands defaultGuiCommands, object context, Point point)
        {
        }

        public void OnModifyContextMenu(object sender, IContextMenuItems contextMenuItems, object context, Point point)
        {
            menuContext = context as EntityBase;
            if (menuContext == null || FindNode(menuContext) == null)
            {
                return;
            }
            var configuration = menuContext as EcuConfiguration;
            if (configuration != null)
            {
                generateCommand.Enabled = OSBuilder != null;
                contextMenuItems.CreateOrGetStandardMenuItem("HostGenerateRunnableScheduleMenuItem", 125000, generateCommand);
            }
            contextMenuItems.CreateOrGetStandardMenuItem("HostRenameMenuItem", 900000, renameCommand);
            contextMenuItems.CreateOrGetStandardMenuItem("HostDeleteMenuItem", 910000, deleteCommand);
        }

        private GuiCommand HostCommand(string name, string text, Action action)
        {
            var command = (GuiCommand)BarKeeper.GuiCommands.CreateOrGetContextCommand(name, text, text, text, -1, null, Keys.None);
            command.PrimaryEventHandler += (sender, e) => action();
            return command;
        }

        private TreeNode AddNode(TreeNodeCollection parent, EntityBase entity)
        {
            var node = new TreeNode(entity.Name) { Tag = entity };
            parent.Add(node);
            nodes[entity] = node;
            entity.PropertyChanged += OnEntityPropertyChanged;
            entity.NotifyDeleted += OnEntityDeleted;
            return node;
        }

        private void Unwatch(EntityBase entity)
        {
            entity.PropertyChanged -= OnEntityPropertyChanged;
            entity.NotifyDeleted -= OnEntityDeleted;
            nodes.Remove(entity);
        }

        private void OnEntityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            TreeNode node = FindNode(sender as EntityBase);
            if (node != null && e.PropertyName == "Name")
            {
                node.Text = ((EntityBase)sender).Name;
            }
        }

        private void OnEntityDeleted(object sender, EventArgs e)
        {
            TreeNode node = FindNode(sender as EntityBase);
            if (node != null)
            {
                RemoveNode(node);
            }
        }

        private void RemoveNode(TreeNode node)
        {
            UnwatchTree(node);
            node.Remove();
        }

        private void UnwatchTree(TreeNode node)
        {
            Unwatch((EntityBase)node.Tag);
            foreach (TreeNode child in node.Nodes)
            {
                UnwatchTree(child);
            }
        }

        private void OnNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                Tree.SelectedNode = e.Node;
                CreateContextMenu(e.Node.Tag, e.Location).Show(Tree, e.Location);
            }
        }

        private void RenameContext()
        {
            EntityBase entity = menuContext;
            if (entity == null || entity.IsDeleted)
            {
                return;
            }
            using (var dialog = new Form { Text = "Rename", FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(320, 74), MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false })
            {
                var box = new TextBox { Name = "nameBox", Text = entity.Name, Location = new Point(10, 10), Width = 300 };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(154, 42) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(235, 42) };
                dialog.Controls.AddRange(new Control[] { box, ok, cancel });
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;
                if (dialog.ShowDialog(this) == DialogResult.OK && box.Text.Trim().Length > 0 && box.Text.Trim() != entity.Name)
                {
                    entity.Name = box.Text.Trim();
                }
            }
        }

        private void DeleteContext()
        {
            if (menuContext != null && !menuContext.IsDeleted)
            {
                menuContext.Delete();
            }
        }

        private void GenerateContext()
        {
            var configuration = menuContext as EcuConfiguration;
            if (configuration != null && OSBuilder != null)
            {
                OSBuilder.GenerateRunnableSchedule(configuration, true);
            }
        }
    }
}
