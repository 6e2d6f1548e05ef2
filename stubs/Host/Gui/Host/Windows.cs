// Stand-in for the host application's window services, written for this project: MDI child windows
// of the main window, the bar keeper that hands out commands, menus and windows, and the plain
// property inspector and dialog manager.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Host
{
    /// <summary>
    /// An MDI child of the main window with a Content panel. Raises Activate / Deactivate when it
    /// becomes / stops being the active child (never twice in a row), and MdiWindowClosed when it is
    /// closed other than by <see cref="Close"/>.
    /// </summary>
    public class HostWindow : IWindow
    {
        private readonly Windows owner;
        private readonly Panel content;
        private bool active;
        private bool closing;
        private bool closedByCode;

        internal HostWindow(Windows owner, string name, string caption)
        {
            this.owner = owner;
            Form = new ChildForm(this) { Name = name, Text = caption, MdiParent = owner.MainForm, ShowInTaskbar = false };
            content = new Panel { Name = "Content", Dock = DockStyle.Fill };
            Form.Controls.Add(content);
        }

        public event EventHandler Activate;
        public event EventHandler Deactivate;
        public event EventHandler MdiWindowClosed;

        /// <summary>
        /// The MDI child form.
        /// </summary>
        public Form Form { get; private set; }

        public string Name
        {
            get { return Form.Name; }
        }

        public string Caption
        {
            get { return Form.Text; }
            set
            {
                Form.Text = value;
                if (Form.Visible && Form.WindowState == FormWindowState.Normal)
                {
                    // Mono repaints an MDI child's title bar on a resize only.
                    Form.Width++;
                    Form.Width--;
                }
            }
        }

        public Control Content
        {
            get { return content; }
        }

        public Icon WindowIcon
        {
            get { return Form.Icon; }
            set { Form.Icon = value; }
        }

        public Size Size
        {
            get { return Form.Size; }
            set { Form.Size = value; }
        }

        public bool Visible
        {
            get { return Form.Visible; }
            set { Form.Visible = value; }
        }

        /// <summary>
        /// Whether this is the active MDI child (as last announced by Activate / Deactivate).
        /// </summary>
        public bool IsActive
        {
            get { return active; }
        }

        /// <summary>
        /// Shows the window and makes it the active MDI child.
        /// </summary>
        public void BringToFront()
        {
            if (Form.IsDisposed)
            {
                return;
            }
            if (Form.WindowState == FormWindowState.Minimized)
            {
                Form.WindowState = FormWindowState.Normal;
            }
            Form.Visible = true;
            Form.BringToFront();
            Form.Activate();
            owner.UpdateActive();
        }

        /// <summary>
        /// Closes the window on behalf of its owner; MdiWindowClosed is not raised.
        /// </summary>
        public void Close()
        {
            if (!closing && !Form.IsDisposed)
            {
                closedByCode = true;
                Form.Close();
            }
        }

        internal void SetActive(bool value)
        {
            if (value != active)
            {
                active = value;
                EventHandler handler = value ? Activate : Deactivate;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Runs once the closing is certain, while the content is still there (Mono disposes an MDI
        /// child before FormClosed).
        /// </summary>
        private void OnClosing()
        {
            closing = true;
            owner.Remove(this);
            if (!closedByCode && MdiWindowClosed != null)
            {
                MdiWindowClosed(this, EventArgs.Empty);
            }
        }

        private class ChildForm : Form
        {
            private readonly HostWindow window;

            public ChildForm(HostWindow window)
            {
                this.window = window;
            }

            protected override void OnFormClosing(FormClosingEventArgs e)
            {
                base.OnFormClosing(e);
                if (!e.Cancel && !window.closing)
                {
                    window.OnClosing();
                }
            }
        }
    }

    /// <summary>
    /// Creates the MDI child windows of the main window and tells them when they become active.
    /// </summary>
    public class Windows : IWindows
    {
        private readonly List<HostWindow> windows = new List<HostWindow>();

        internal Windows(Form mainForm)
        {
            MainForm = mainForm;
            mainForm.MdiChildActivate += (sender, e) => UpdateActive();
        }

        public Form MainForm { get; private set; }

        /// <summary>
        /// The open windows, in order of creation.
        /// </summary>
        public IList<HostWindow> All
        {
            get { return windows.AsReadOnly(); }
        }

        public IWindow Create(string name, string caption, DockingState dockingState, bool isToolWindow)
        {
            var window = new HostWindow(this, name, caption);
            windows.Add(window);
            return window;
        }

        /// <summary>
        /// Announces a change of the active MDI child: Deactivate to the old one, then Activate to
        /// the new one.
        /// </summary>
        internal void UpdateActive()
        {
            Form activeForm = MainForm.ActiveMdiChild;
            foreach (HostWindow window in windows.Where(w => w.Form != activeForm).ToList())
            {
                window.SetActive(false);
            }
            HostWindow activeWindow = windows.FirstOrDefault(w => w.Form == activeForm);
            if (activeWindow != null && activeWindow.Form.Visible)
            {
                activeWindow.SetActive(true);
            }
        }

        internal void Remove(HostWindow window)
        {
            window.SetActive(false);
            windows.Remove(window);
            UpdateActive();
        }
    }

    /// <summary>
    /// Hands out the host's commands, context-menu helper and windows.
    /// </summary>
    public class BarKeeper : IBarKeeper
    {
        public BarKeeper(Form mainForm)
        {
            GuiCommands = new GuiCommands();
            ContextMenuHelper = new ContextMenuHelper();
            Windows = new Windows(mainForm);
        }

        public GuiCommands GuiCommands { get; private set; }

        public ContextMenuHelper ContextMenuHelper { get; private set; }

        public Windows Windows { get; private set; }

        IGuiCommands IBarKeeper.GuiCommands
        {
            get { return GuiCommands; }
        }

        IContextMenuHelper IBarKeeper.ContextMenuHelper
        {
            get { return ContextMenuHelper; }
        }

        IWindows IBarKeeper.Windows
        {
            get { return Windows; }
        }
    }

    /// <summary>
    /// Keeps the object whose properties are shown.
    /// </summary>
    public class PropertyInspector : IPropertyInspector
    {
        public object SelectedObject { get; private set; }

        public void SetSelectedObject(object selectedObject)
        {
            SelectedObject = selectedObject;
        }
    }

    /// <summary>
    /// The host's dialog service (nothing of it is called).
    /// </summary>
    public class DialogManager : IDialogManager
    {
    }
}
