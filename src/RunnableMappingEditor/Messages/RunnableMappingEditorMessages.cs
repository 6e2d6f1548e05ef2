using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Components.RunnableMappingEditor.Messages
{
    /// <summary>
    /// Declares a work around to overcome the deleting of a task and mapping
    /// problem by confirming a message box. Quick fix for SDBOOK-663.
    /// </summary>
    public class DeleteOSTaskQuestionMessage : RawMessage
    {
        /// <summary>
        /// Initializes a new instance of the DeleteOSTaskQuestionMessage class.
        /// </summary>
        public DeleteOSTaskQuestionMessage()
            : base(Severity.Question)
        {
            ModuleName = "RunnableMappingEditor";
            // All messages of this editor share module 97 and submodule 200 and are told apart by
            // MessageCode only, so new codes must stay unique.
            MainModuleNumber = RunnableMappingEditorComponent.MainModuleNumber;
            SubModuleNumber = RunnableMappingEditorComponent.SubModuleNumber;
            MessageCode = 1000;
            DialogFormat = DialogFormat.A30;
        }
    }

    /// <summary>
    /// Declares a work around to overcome the deleting of a task and mapping
    /// problem by confirming a message box. Quick fix for SDBOOK-663.
    /// </summary>
    public class DeleteOSTaskAndMappingQuestionMessage : RawMessage
    {
        /// <summary>
        /// Initializes a new instance of the DeleteOSTaskAndMappingQuestionMessage class.
        /// </summary>
        public DeleteOSTaskAndMappingQuestionMessage()
            : base(Severity.Question)
        {
            ModuleName = "RunnableMappingEditor";
            MainModuleNumber = RunnableMappingEditorComponent.MainModuleNumber;
            SubModuleNumber = RunnableMappingEditorComponent.SubModuleNumber;
            MessageCode = 1001;
            DialogFormat = DialogFormat.A30;
        }
    }

    /// <summary>
    /// Indicates that behaviours are not organized within 
    /// module behaviour (SDBOOK-4155)
    /// </summary>
    public class SomeInternalBehavioursAreNotSelectedInformationMessage : RawMessage
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public SomeInternalBehavioursAreNotSelectedInformationMessage()
            : base(Severity.Information)
        {
            ModuleName = "RunnableMappingEditor";
            MainModuleNumber = RunnableMappingEditorComponent.MainModuleNumber;
            SubModuleNumber = RunnableMappingEditorComponent.SubModuleNumber;
            MessageCode = 1002;
            // Information and warning messages use the close dialog format, questions use A30.
            DialogFormat = DialogFormat.CloseDialog;
        }
    }

    /// <summary>
    /// Declares a work around to overcome the deleting of tasks and 
    /// mappings by confirming a message box.
    /// </summary>
    public class GenerateRunnableScheduleQuestionMessage : RawMessage
    {
        /// <summary>
        /// Initializes a new instance of the GenerateRunnableScheduleQuestionMessage class.
        /// </summary>
        public GenerateRunnableScheduleQuestionMessage()
            : base(Severity.Question)
        {
            ModuleName   = "RunnableMappingEditor";
            MainModuleNumber  = RunnableMappingEditorComponent.MainModuleNumber;
            SubModuleNumber   = RunnableMappingEditorComponent.SubModuleNumber;
            MessageCode       = 1003;
            DialogFormat      = DialogFormat.A30;
        }
    }
    
    /// <summary>
    /// Indicates that config has no rte/os module configuration.
    /// </summary>
    public class MissingRteOrOSModuleConfigWarningMessage : RawMessage
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="ecuConfiguration">Ecu configuration with missing module configs.</param> 
        /// <param name="linkInfo">info with file/position.</param>  
        public MissingRteOrOSModuleConfigWarningMessage(
            object ecuConfiguration,
            string linkInfo)
            : base(Severity.Warning)
        {
            ModuleName = "RunnableMappingEditor";
            MainModuleNumber = RunnableMappingEditorComponent.MainModuleNumber;
            SubModuleNumber = RunnableMappingEditorComponent.SubModuleNumber;
            MessageCode = 1004;
            DialogFormat = DialogFormat.CloseDialog;
            // The object's ToString result becomes the message parameter; a null argument throws
            // here.
            AddParameter(ecuConfiguration.ToString(), linkInfo);            
        }
    }

    /// <summary>
    /// Indicates that runnable has no trigger event
    /// </summary>
    public class NoTriggerEventWarningMessage : RawMessage
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="runnable">Runnable</param>
        /// <param name="linkInfo">info with file/position.</param>
        public NoTriggerEventWarningMessage(object runnable, string linkInfo)
            : base(Severity.Warning)
        {
            this.ModuleName = "RunnableMappingEditor";
            this.MainModuleNumber = RunnableMappingEditorComponent.MainModuleNumber;
            this.SubModuleNumber = RunnableMappingEditorComponent.SubModuleNumber;
            this.MessageCode = 1005;
            this.DialogFormat = DialogFormat.CloseDialog;
            // linkInfo travels with the runnable text so the message can point at the file and
            // position concerned.
            this.AddParameter(runnable.ToString(), linkInfo);
        }
    }
}
