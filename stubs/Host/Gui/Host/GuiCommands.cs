// Stand-in for the host application's commands and context menus, written for this project: named
// commands, per-type menu and default-command handlers, and menus on a real ContextMenuStrip.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Host
{
    /// <summary>
    /// A named command; a click on one of its menu items runs <see cref="PrimaryEventHandler"/>.
    /// </summary>
    public class GuiCommand : IGuiCommand
    {
        internal GuiCommand(string name, string text, string toolTip, Bitmap image)
        {
            Name = name;
            Text = text;
            ToolTip = toolTip;
            Image = image;
            Enabled = true;
        }

        public string Name { get; private set; }
        public string Text { get; private set; }
        public string ToolTip { get; private set; }
        public Bitmap Image { get; private set; }
        public bool Enabled { get; set; }

        public event EventHandler PrimaryEventHandler;

        /// <summary>
        /// Runs the command if it is enabled; returns whether it ran.
        /// </summary>
        public bool Execute()
        {
            if (!Enabled)
            {
                return false;
            }
            EventHandler handler = PrimaryEventHandler;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
            return true;
        }
    }

    /// <summary>
    /// The host's commands: one object per name.
    /// </summary>
    public class GuiCommands : IGuiCommands
    {
        private readonly Dictionary<string, GuiCommand> commands = new Dictionary<string, GuiCommand>();

        /// <summary>
        /// The command of that name, or null.
        /// </summary>
        public GuiCommand this[string name]
        {
            get
            {
                GuiCommand command;
                return commands.TryGetValue(name, out command) ? command : null;
            }
        }

        /// <summary>
        /// Creates the command, or returns the one of that name made before (unchanged).
        /// </summary>
        public IGuiCommand CreateOrGetContextCommand(string name, string text, string toolTip, string description,
            int imageIndex, Bitmap image, Keys shortcut)
        {
            GuiCommand command = this[name];
            if (command == null)
            {
                command = new GuiCommand(name, text, toolTip, image);
                commands.Add(name, command);
            }
            return command;
        }
    }

    /// <summary>
    /// The default commands offered for one object; the highest priority wins (the first on a tie).
    /// </summary>
    public class DefaultGuiCommands : IDefaultGuiCommands
    {
        private readonly List<KeyValuePair<int, IGuiCommand>> offered = new List<KeyValuePair<int, IGuiCommand>>();

        public void AddDefaultGuiCommand(int priority, IGuiCommand command)
        {
            if (command != null)
            {
                offered.Add(new KeyValuePair<int, IGuiCommand>(priority, command));
            }
        }

        /// <summary>
        /// The command of the highest priority, or null.
        /// </summary>
        public IGuiCommand Best
        {
            get { return offered.OrderByDescending(e => e.Key).Select(e => e.Value).FirstOrDefault(); }
        }
    }

    /// <summary>
    /// A context menu on a ContextMenuStrip: items ordered by position, each following its
    /// command's Enabled whenever the menu opens.
    /// </summary>
    public class HostContextMenu : IContextMenu, IContextMenuItems
    {
        private readonly Dictionary<ToolStripItem, KeyValuePair<int, IGuiCommand>> entries =
            new Dictionary<ToolStripItem, KeyValuePair<int, IGuiCommand>>();

        internal HostContextMenu()
        {
            Strip = new ContextMenuStrip();
            Strip.Opening += (sender, e) => UpdateEnabled();
        }

        public ContextMenuStrip Strip { get; private set; }

        public void CreateOrGetStandardMenuItem(string name, int position, IGuiCommand command)
        {
            if (command == null || Strip.Items.ContainsKey(name))
            {
                return;
            }
            var item = new ToolStripMenuItem(command.Text) { Name = name, Enabled = command.Enabled };
            var guiCommand = command as GuiCommand;
            if (guiCommand != null)
            {
                item.Image = guiCommand.Image;
                item.ToolTipText = guiCommand.ToolTip;
                item.Click += (sender, e) => guiCommand.Execute();
            }
            int index = 0;
            while (index < Strip.Items.Count && entries[Strip.Items[index]].Key <= position)
            {
                index++;
            }
            entries.Add(item, new KeyValuePair<int, IGuiCommand>(position, command));
            Strip.Items.Insert(index, item);
        }

        /// <summary>
        /// Sets each item's Enabled from its command.
        /// </summary>
        public void UpdateEnabled()
        {
            foreach (var entry in entries)
            {
                entry.Key.Enabled = entry.Value.Value.Enabled;
            }
        }

        public void Show(Control control, Point point)
        {
            if (Strip.Items.Count > 0)
            {
                Strip.Show(control, point);
            }
        }
    }

    /// <summary>
    /// Keeps the per-type handlers of context menus and default commands; builds menus and finds
    /// default commands with the owner's handlers and those registered for the context's type.
    /// </summary>
    public class ContextMenuHelper : IContextMenuHelper
    {
        private readonly List<KeyValuePair<Type, ModifyContextMenuEventHandler>> menuHandlers =
            new List<KeyValuePair<Type, ModifyContextMenuEventHandler>>();
        private readonly List<KeyValuePair<Type, GetDefaultGuiCommandEventHandler>> defaultHandlers =
            new List<KeyValuePair<Type, GetDefaultGuiCommandEventHandler>>();
        private HostContextMenu lastMenu;

        public void AddEventHandler(Type contextType, ModifyContextMenuEventHandler handler)
        {
            Add(menuHandlers, contextType, handler);
        }

        public void AddDefaultGuiCommandEventHandler(Type contextType, GetDefaultGuiCommandEventHandler handler)
        {
            Add(defaultHandlers, contextType, handler);
        }

        public IContextMenu CreateContextMenu(ISupportContextMenu owner, Point point, object context)
        {
            return CreateHostContextMenu(owner, point, context);
        }

        /// <summary>
        /// Builds a menu: the owner adds its items, then every handler registered for the context's
        /// type. The menu built before is disposed.
        /// </summary>
        public HostContextMenu CreateHostContextMenu(ISupportContextMenu owner, Point point, object context)
        {
            if (lastMenu != null)
            {
                lastMenu.Strip.Dispose();
            }
            var menu = new HostContextMenu();
            lastMenu = menu;
            object sender = (object)owner ?? this;
            if (owner != null)
            {
                owner.OnModifyContextMenu(sender, menu, context, point);
            }
            foreach (var handler in For(menuHandlers, context))
            {
                handler(sender, menu, context, point);
            }
            return menu;
        }

        /// <summary>
        /// The default command of the context (from the owner and the handlers of its type), or null.
        /// </summary>
        public IGuiCommand GetDefaultGuiCommand(ISupportContextMenu owner, Point point, object context)
        {
            var commands = new DefaultGuiCommands();
            object sender = (object)owner ?? this;
            if (owner != null)
            {
                owner.OnGetDefaultGuiCommand(sender, commands, context, point);
            }
            foreach (var handler in For(defaultHandlers, context))
            {
                handler(sender, commands, context, point);
            }
            return commands.Best;
        }

        private static void Add<T>(List<KeyValuePair<Type, T>> list, Type type, T handler) where T : class
        {
            if (type != null && handler != null && !list.Any(e => e.Key == type && e.Value.Equals(handler)))
            {
                list.Add(new KeyValuePair<Type, T>(type, handler));
            }
        }

        private static List<T> For<T>(List<KeyValuePair<Type, T>> list, object context)
        {
            return list.Where(e => context != null && e.Key.IsInstanceOfType(context)).Select(e => e.Value).ToList();
        }
    }
}
