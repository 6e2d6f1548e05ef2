// Stand-in for the host application's GUI service interfaces, written for this project: only the
// members that the editor calls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace torneTec.SystemDesk.Core
{
    /// <summary>
    /// A named command of the host: menu entries show it, a click runs PrimaryEventHandler.
    /// </summary>
    public interface IGuiCommand
    {
        string Name { get; }
        string Text { get; }
        bool Enabled { get; set; }
        event EventHandler PrimaryEventHandler;
    }

    /// <summary>
    /// The host's commands, one object per name.
    /// </summary>
    public interface IGuiCommands
    {
        IGuiCommand CreateOrGetContextCommand(string name, string text, string toolTip, string description,
            int imageIndex, Bitmap image, Keys shortcut);
    }

    /// <summary>
    /// The entries of a context menu being built.
    /// </summary>
    public interface IContextMenuItems
    {
        void CreateOrGetStandardMenuItem(string name, int position, IGuiCommand command);
    }

    /// <summary>
    /// The default (double-click) commands offered for an object; the highest priority wins.
    /// </summary>
    public interface IDefaultGuiCommands
    {
        void AddDefaultGuiCommand(int priority, IGuiCommand command);
    }

    public delegate void ModifyContextMenuEventHandler(object sender, IContextMenuItems contextMenuItems, object contextObject, Point point);

    public delegate void GetDefaultGuiCommandEventHandler(object sender, IDefaultGuiCommands defaultGuiCommands, object contextObject, Point point);

    /// <summary>
    /// An owner that fills the context menus it asks for.
    /// </summary>
    public interface ISupportContextMenu
    {
        void OnGetDefaultGuiCommand(object sender, IDefaultGuiCommands defaultGuiCommands, object context, Point point);

        void OnModifyContextMenu(object sender, IContextMenuItems contextMenuItems, object context, Point point);
    }

    /// <summary>
    /// A context menu ready to be shown.
    /// </summary>
    public interface IContextMenu
    {
        void Show(Control control, Point point);
    }

    /// <summary>
    /// Keeps the per-type handlers for context menus and default commands.
    /// </summary>
    public interface IContextMenuHelper
    {
        void AddEventHandler(Type contextType, ModifyContextMenuEventHandler handler);

        void AddDefaultGuiCommandEventHandler(Type contextType, GetDefaultGuiCommandEventHandler handler);

        IContextMenu CreateContextMenu(ISupportContextMenu owner, Point point, object context);
    }

    public enum DockingState
    {
        MDI,
        Floating
    }

    /// <summary>
    /// A window of the host's main window.
    /// </summary>
    public interface IWindow
    {
        string Name { get; }
        string Caption { get; set; }
        Control Content { get; }
        Icon WindowIcon { get; set; }
        Size Size { get; set; }
        bool Visible { get; set; }
        void BringToFront();
        void Close();
        event EventHandler Activate;
        event EventHandler Deactivate;
        event EventHandler MdiWindowClosed;
    }

    /// <summary>
    /// Creates the host's windows.
    /// </summary>
    public interface IWindows
    {
        IWindow Create(string name, string caption, DockingState dockingState, bool isToolWindow);
    }

    /// <summary>
    /// Menus, commands and windows of the host.
    /// </summary>
    public interface IBarKeeper
    {
        IGuiCommands GuiCommands { get; }
        IContextMenuHelper ContextMenuHelper { get; }
        IWindows Windows { get; }
    }

    /// <summary>
    /// Shows the properties of the selected object.
    /// </summary>
    public interface IPropertyInspector
    {
        void SetSelectedObject(object selectedObject);
    }

    /// <summary>
    /// The host's dialog service.
    /// </summary>
    public interface IDialogManager
    {
    }
}
