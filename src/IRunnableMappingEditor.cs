using torneTec.SystemDesk.Entities.EcuConfigurations;

namespace torneTec.SystemDesk.Components
{
    /// <summary>
    /// Service that the component provides on ppRunnableMappingEditor: opens the mapping editor
    /// of an ECU configuration.
    /// </summary>
    public interface IRunnableMappingEditor
    {
        /// <summary>
        /// Shows the mapping editor for an EcuConfiguration object, or brings its open editor to
        /// front.
        /// </summary>
        /// <param name="ecuConfig">The EcuConfiguration object</param>
        void ShowRunnableMappingEditor(EcuConfiguration ecuConfig);
    }
}
