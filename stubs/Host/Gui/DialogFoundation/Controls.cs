// Stand-in for the host application's dialog foundation controls, written for this project: plain
// WinForms subclasses, and a status control that shows a text and reports clicks.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torneTec.SystemDesk.DialogFoundation.Controls
{
    /// <summary>
    /// The host's label.
    /// </summary>
    public class LabelBaseControl : Label
    {
    }

    /// <summary>
    /// The host's button.
    /// </summary>
    public class ButtonBaseControl : Button
    {
    }
}

namespace torneTec.SystemDesk.DialogFoundation.ComplexControls
{
    /// <summary>
    /// Base of the host's composite controls.
    /// </summary>
    public class BaseComplexUserControl : UserControl
    {
    }

    /// <summary>
    /// Shows the status text of an editor (such as "Refresh") as a link; a click raises
    /// <see cref="RefreshClicked"/>. A text wider than the place given extends the control to the
    /// left, so its right edge stays where the layout put it.
    /// </summary>
    public class EditorStatusInfoControl : BaseComplexUserControl
    {
        private readonly Label label;
        private Rectangle place;

        public EditorStatusInfoControl()
        {
            label = new Label { Name = "statusLabel", AutoSize = false, TextAlign = ContentAlignment.MiddleCenter, ForeColor = Color.Blue, Cursor = Cursors.Hand };
            label.Font = new Font(label.Font, FontStyle.Underline);
            label.Click += (sender, e) => OnClick(e);
            Controls.Add(label);
        }

        /// <summary>
        /// Raised when the control is clicked.
        /// </summary>
        public event EventHandler RefreshClicked;

        /// <summary>
        /// The text shown.
        /// </summary>
        [DefaultValue("")]
        public string StatusText
        {
            get { return label.Text; }
            set
            {
                label.Text = value ?? string.Empty;
                if (!place.IsEmpty)
                {
                    SetBounds(place.X, place.Y, place.Width, place.Height);
                }
            }
        }

        /// <summary>
        /// Clicks the control as a user would.
        /// </summary>
        public void PerformClick()
        {
            OnClick(EventArgs.Empty);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (RefreshClicked != null)
            {
                RefreshClicked(this, e);
            }
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            place = new Rectangle(x, y, width, height);
            int needed = label.Text.Length == 0 ? width : Math.Max(width, label.PreferredWidth + 6);
            base.SetBoundsCore(x + width - needed, y, needed, height, specified | BoundsSpecified.X | BoundsSpecified.Width);
            label.SetBounds(0, 0, needed, height);
        }
    }
}

namespace torneTec.SystemDesk.DialogFoundation.DialogUtilities
{
    /// <summary>
    /// The host's binding source.
    /// </summary>
    public class CommonBindingSource : BindingSource
    {
        public CommonBindingSource()
        {
        }

        public CommonBindingSource(IContainer container)
            : base(container)
        {
        }
    }
}
