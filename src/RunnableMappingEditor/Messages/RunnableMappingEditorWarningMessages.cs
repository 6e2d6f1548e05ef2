/*
 * Three warning messages for the runnable mapping editor. Each one sets Warning severity, the
 * module name, the main and sub module numbers from RunnableMappingEditorComponent, its own
 * message code and an OK-only dialog. Messages of this module differ only by code (1006, 1007,
 * 1008) and by any parameters they carry.
 */
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.RunnableMappingEditor.Messages
{
    /// <summary>
    /// Warning shown when an entered name is not a valid identifier; it is raised with severity
    /// Warning and answered only with OK.
    /// </summary>
    public class NoValidIdentifierWarningMessage : RawMessage
    {
        public NoValidIdentifierWarningMessage()
            : base(Severity.Warning)
        {
            ModuleName = "RunnableMappingEditor";
            MainModuleNumber = RunnableMappingEditorComponent.MainModuleNumber;
            SubModuleNumber = RunnableMappingEditorComponent.SubModuleNumber;
            MessageCode = 1006;
            DialogFormat = DialogFormat.OK;
        }
    }

    /// <summary>
    /// Warning with message code 1007 for an identifier that already exists; it has no parameters
    /// and is answered only with OK.
    /// </summary>
    public class AlreadyExistsIdentifierWarningMessage : RawMessage
    {
        public AlreadyExistsIdentifierWarningMessage()
            : base(Severity.Warning)
        {
            ModuleName = "RunnableMappingEditor";
            MainModuleNumber = RunnableMappingEditorComponent.MainModuleNumber;
            SubModuleNumber = RunnableMappingEditorComponent.SubModuleNumber;
            MessageCode = 1007;
            DialogFormat = DialogFormat.OK;
        }
    }

    /// <summary>
    /// Warning with message code 1008 about a missing SchM module configuration for an ECU
    /// configuration.
    /// </summary>
    public class MissingSchMModuleConfigWarningMessage : RawMessage
    {
        /// <summary>
        /// Callers pass the ECU configuration and link text; both are stored as message parameters.
        /// </summary>
        public MissingSchMModuleConfigWarningMessage(object ecuConfiguration, string linkInfo)
            : base(Severity.Warning)
        {
            ModuleName = "RunnableMappingEditor";
            MainModuleNumber = RunnableMappingEditorComponent.MainModuleNumber;
            SubModuleNumber = RunnableMappingEditorComponent.SubModuleNumber;
            MessageCode = 1008;
            DialogFormat = DialogFormat.OK;
            // ToString is called on ecuConfiguration, so a null argument throws
            // NullReferenceException before the message is built; the text and linkInfo are added
            // as two parameters in that order.
            AddParameter(ecuConfiguration.ToString(), linkInfo);
        }
    }
}
