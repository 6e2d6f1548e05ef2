// Stand-in for DevExpress (Utils tooltips), written for this project: only the members that the
// Runnable Mapping Editor calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>
    /// Asks <see cref="GetActiveObjectInfo"/> for the tooltip of the point under the mouse when it
    /// moves over a grid control, and shows its text in a WinForms tooltip.
    /// </summary>
    public class ToolTipController : Component
    {
        private readonly ToolTip toolTip = new ToolTip();
        private object shown;

        /// <summary>Initializes a controller owned by a container.</summary>
        public ToolTipController(IContainer container)
        {
            container.Add(this);
        }

        /// <summary>Gets or sets whether the controller shows tooltips.</summary>
        public bool Active { get; set; } = true;

        /// <summary>Occurs when the mouse hovers over a control; the handler sets the tooltip info.</summary>
        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;

        internal void MouseMoved(Control control, Point position)
        {
            var e = new ToolTipControllerGetActiveObjectInfoEventArgs(control, position);
            if (Active)
            {
                GetActiveObjectInfo?.Invoke(this, e);
            }

            if (e.Info == null || string.IsNullOrEmpty(e.Info.Text))
            {
                Hide(control);
            }
            else if (!Equals(shown, e.Info.Object ?? e.Info.Text))
            {
                shown = e.Info.Object ?? e.Info.Text;
                toolTip.Show(e.Info.Text, control, position.X + 12, position.Y + 20);
            }
        }

        internal void Hide(Control control)
        {
            if (shown != null)
            {
                shown = null;
                toolTip.Hide(control);
            }
        }
    }

    /// <summary>Handles <see cref="ToolTipController.GetActiveObjectInfo"/>.</summary>
    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

    /// <summary>Data of <see cref="ToolTipController.GetActiveObjectInfo"/>.</summary>
    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        /// <summary>Initializes the data for a mouse position over a control.</summary>
        public ToolTipControllerGetActiveObjectInfoEventArgs(Control selectedControl, Point controlMousePosition)
        {
            SelectedControl = selectedControl;
            ControlMousePosition = controlMousePosition;
        }

        /// <summary>Gets the control under the mouse.</summary>
        public Control SelectedControl { get; }

        /// <summary>Gets the mouse position in the control's client coordinates.</summary>
        public Point ControlMousePosition { get; }

        /// <summary>Gets or sets the tooltip to show; null shows none.</summary>
        public ToolTipControlInfo Info { get; set; }
    }

    /// <summary>A tooltip: the object it belongs to (a new object shows it anew) and its text.</summary>
    public class ToolTipControlInfo
    {
        /// <summary>Gets or sets the object the tooltip belongs to.</summary>
        public object Object { get; set; }

        /// <summary>Gets or sets the text.</summary>
        public string Text { get; set; }
    }
}
