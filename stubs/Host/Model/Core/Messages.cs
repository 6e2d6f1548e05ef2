// Stand-in for the host application's message services, written for this project: only the members
// that the editor calls. Submit records and prints a message; Display shows it in a MessageBox, or
// asks the settable hook instead.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using torneTec.SystemDesk.Libraries.DialogManager.Models;

namespace torneTec.SystemDesk.Core
{
    /// <summary>
    /// Severity of a message.
    /// </summary>
    public enum Severity
    {
        Information,
        Question,
        Warning,
        Error
    }

    /// <summary>
    /// Buttons of the dialog that displays a message: A30 asks Yes/No.
    /// </summary>
    public enum DialogFormat
    {
        OK,
        CloseDialog,
        A30
    }

    /// <summary>
    /// The answer of a displayed message.
    /// </summary>
    public enum DialogResultCode
    {
        None,
        OK,
        Yes,
        No
    }

    /// <summary>
    /// A message of a module, identified by its module numbers and code, with text parameters.
    /// </summary>
    public class RawMessage
    {
        /// <summary>
        /// Every submitted message, in order.
        /// </summary>
        public static readonly List<RawMessage> Submitted = new List<RawMessage>();

        /// <summary>
        /// When set, Display asks this instead of showing a dialog (used by tests).
        /// </summary>
        public static Func<DialogModel, DialogResultCode> DisplayHook;

        private readonly List<string> parameters = new List<string>();
        private DialogResultCode defaultButton = DialogResultCode.None;

        public RawMessage(Severity severity)
        {
            Severity = severity;
        }

        public Severity Severity { get; private set; }
        public string ModuleName { get; set; }
        public int MainModuleNumber { get; set; }
        public int SubModuleNumber { get; set; }
        public int MessageCode { get; set; }
        public DialogFormat DialogFormat { get; set; }
        public string Text { get; set; }

        /// <summary>
        /// The answer of the last Display.
        /// </summary>
        public DialogResultCode DialogResult { get; private set; }

        public void AddParameter(string value, string linkInfo)
        {
            parameters.Add(value);
        }

        /// <summary>
        /// Records the message and prints it as one line.
        /// </summary>
        public RawMessage Submit()
        {
            Submitted.Add(this);
            Console.WriteLine(ToString());
            return this;
        }

        public RawMessage SetDefaultButton(DialogResultCode button)
        {
            defaultButton = button;
            return this;
        }

        /// <summary>
        /// Shows the message (Yes/No for the A30 format) and keeps the answer in DialogResult.
        /// </summary>
        public RawMessage Display()
        {
            bool question = DialogFormat == DialogFormat.A30;
            var model = new DialogModel(ModuleName, ToString(), question, defaultButton);
            if (DisplayHook != null)
            {
                DialogResult = DisplayHook(model);
                return this;
            }

            DialogResult answer = MessageBox.Show(model.Text, model.Caption,
                question ? MessageBoxButtons.YesNo : MessageBoxButtons.OK,
                Severity == Severity.Question ? MessageBoxIcon.Question : Severity == Severity.Information ? MessageBoxIcon.Information : MessageBoxIcon.Warning,
                question && defaultButton == DialogResultCode.No ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1);
            DialogResult = answer == System.Windows.Forms.DialogResult.Yes ? DialogResultCode.Yes
                : answer == System.Windows.Forms.DialogResult.No ? DialogResultCode.No : DialogResultCode.OK;
            return this;
        }

        public override string ToString()
        {
            string name = Text ?? GetType().Name;
            string text = string.Format("{0} {1} {2}-{3}-{4}: {5}", Severity, ModuleName, MainModuleNumber, SubModuleNumber, MessageCode, name);
            return parameters.Count == 0 ? text : text + " (" + string.Join(", ", parameters.ToArray()) + ")";
        }
    }

    /// <summary>
    /// Encodes the link of a message parameter to an entity.
    /// </summary>
    public static class MessageForwarder
    {
        public static string EncodeParameterLinkInfo(string kind, object target)
        {
            return kind + ":" + target;
        }
    }
}

namespace torneTec.SystemDesk.Libraries.DialogManager.Models
{
    using torneTec.SystemDesk.Core;

    /// <summary>
    /// What a message dialog shows: caption, text, whether it asks Yes/No, and its default button.
    /// </summary>
    public class DialogModel
    {
        public DialogModel(string caption, string text, bool isQuestion, DialogResultCode defaultButton)
        {
            Caption = caption;
            Text = text;
            IsQuestion = isQuestion;
            DefaultButton = defaultButton;
        }

        public string Caption { get; private set; }
        public string Text { get; private set; }
        public bool IsQuestion { get; private set; }
        public DialogResultCode DefaultButton { get; private set; }
    }
}

namespace torneTec.CmnEcuConfigBaseServices.Messages
{
    using torneTec.SystemDesk.Core;

    /// <summary>
    /// A message of the ECU configuration services (wrapper generation, import, export).
    /// </summary>
    public interface IMessage
    {
        RawMessage ToRawMessage();
    }

    /// <summary>
    /// A plain configuration-service message with its severity and text.
    /// </summary>
    public class ConfigurationMessage : IMessage
    {
        public ConfigurationMessage(Severity severity, string text)
        {
            Severity = severity;
            Text = text;
        }

        public Severity Severity { get; private set; }
        public string Text { get; private set; }

        public RawMessage ToRawMessage()
        {
            return new RawMessage(Severity) { ModuleName = "EcuConfigurationServices", Text = Text };
        }
    }
}
