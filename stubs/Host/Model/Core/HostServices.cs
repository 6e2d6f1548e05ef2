// Stand-in for the host application's ECU configuration services, written for this project: only
// the members that the editor calls.
using torneTec.SystemDesk.Entities.EcuConfigurations;

namespace torneTec.SystemDesk.Core
{
    /// <summary>
    /// Builds the OS configuration of an ECU configuration from its runnables.
    /// </summary>
    public interface IOSBuilder
    {
        /// <summary>
        /// Replaces the OS tasks and task mappings of the configuration by a generated schedule.
        /// </summary>
        void GenerateRunnableSchedule(EcuConfiguration ecuConfiguration, bool overwrite);
    }

    /// <summary>
    /// Runs the plug-ins of basic-software modules on their module configurations.
    /// </summary>
    public interface IBswPluginManager
    {
        void RunBswPlugin(ModuleConfiguration moduleConfiguration, string command);
    }
}
