// Stand-in for the host application's help, logging and assertion services, written for this
// project: only the members that the editor calls.
using System;
using System.Diagnostics;

namespace torneTec.SystemDesk.Core
{
    /// <summary>
    /// A help topic that can be shown.
    /// </summary>
    public interface IHelpContext
    {
        void Show();
    }

    /// <summary>
    /// Creates help contexts from module numbers and an optional context id.
    /// </summary>
    public static class HelpManager
    {
        /// <summary>
        /// The context shown last, as "main/sub[/id]".
        /// </summary>
        public static string LastShown { get; private set; }

        public static IHelpContext CreateHelpContext(int mainModuleNumber, int subModuleNumber)
        {
            return new HelpContext(mainModuleNumber + "/" + subModuleNumber);
        }

        public static IHelpContext CreateHelpContext(int mainModuleNumber, int subModuleNumber, int contextId)
        {
            return new HelpContext(mainModuleNumber + "/" + subModuleNumber + "/" + contextId);
        }

        private class HelpContext : IHelpContext
        {
            private readonly string topic;

            public HelpContext(string topic)
            {
                this.topic = topic;
            }

            public void Show()
            {
                LastShown = topic;
                Console.WriteLine("Help: context " + topic);
            }
        }
    }

    /// <summary>
    /// Argument checks.
    /// </summary>
    public static class DoAssert
    {
        public static void IfArgumentNull(object argument, string name)
        {
            if (argument == null)
            {
                throw new ArgumentNullException(name);
            }
        }
    }
}

namespace torneTec.SystemDesk.Core.Logging
{
    /// <summary>
    /// A logging scope that ends when disposed.
    /// </summary>
    public abstract class LoggingMonitor : IDisposable
    {
        protected string Name { get; private set; }

        public static T GetInstance<T>(string name) where T : LoggingMonitor, new()
        {
            T monitor = new T();
            monitor.Name = name;
            monitor.Start();
            return monitor;
        }

        protected abstract void Start();

        public abstract void Dispose();
    }

    /// <summary>
    /// Measures the time of its scope and prints it.
    /// </summary>
    public class PerformanceLoggingMonitor : LoggingMonitor
    {
        private Stopwatch stopwatch;

        protected override void Start()
        {
            stopwatch = Stopwatch.StartNew();
        }

        public override void Dispose()
        {
            Console.WriteLine("{0}: {1} ms", Name, stopwatch.ElapsedMilliseconds);
        }
    }
}
