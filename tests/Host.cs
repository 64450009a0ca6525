/*
 * Gives each test a fresh DS1104Platform with a simulated DS1104Board attached, the same platform
 * seen through its automation interface, and an empty temporary application file. xUnit builds a
 * new instance for each test and calls Dispose after it, which deletes the file and clears the
 * ConfigurationAllowed slot, so a refusal set by one test does not reach the next. The helpers
 * read back what the platform wrote to the board: BoardValue reads one board property and
 * RegisterValues the five register properties in a fixed order.
 */
using System;
using System.IO;
using torneTec.Devices;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformObjects;
using torneTec.PlatformObjects.RDV;
using Xunit;

// the host's ConfigurationAllowed data is process-wide
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace torneTec.PlatformObjects.Tests
{
    /// <summary>
    /// Acts as the host: a named DS1104Platform with a simulated board attached, and an application file to load.
    /// </summary>
    public abstract class Host : IDisposable
    {
        /// <summary>
        /// Name of the AppDomain data slot that JobTests sets to refuse configuration; Dispose sets
        /// it back to null.
        /// </summary>
        protected const string ConfigurationAllowed = "torneTec.PlatformManagement.Automation.ConfigurationAllowed";

        /// <summary>
        /// These initializers run for every test, since xUnit builds a new Host for each one, so no
        /// board, platform or file is shared between tests.
        /// </summary>
        protected readonly DS1104Board m_board = new DS1104Board();
        protected readonly DS1104Platform m_platform = new DS1104Platform();
        protected readonly IPmDS1104Platform m_automation;
        /// <summary>
        /// A unique .ppc name in the temp folder; the constructor creates the file empty and
        /// Dispose deletes it.
        /// </summary>
        protected readonly string m_app = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ppc");

        protected Host()
        {
            m_platform.Name = "ds1104";
            m_platform.UniqueName = "DS1104_1";
            m_platform.DisplayName = "DS1104 board";
            m_platform.ExperimentName = "Bench";
            // The board is attached before any test step, so board details and register values
            // read in the tests come from m_board.
            m_platform.AttachDevice(m_board);
            m_automation = m_platform;
            // An empty file, so the path exists when a test loads it.
            File.WriteAllText(m_app, "");
        }

        protected AssignmentControllerBase Controller
        {
            // Throws InvalidCastException if Assignment is not an AssignmentBase.
            get { return ((AssignmentBase)m_platform.Assignment).Controller; }
        }

        protected static PlatformRegisterInfo Info()
        {
            return new PlatformRegisterInfo { SerialNumber = "1234", BoardName = "bench", PortAddress = 0x300, IPAddress = "127.0.0.1", ConnectionType = InterfaceConnectionType.PCI };
        }

        protected object BoardValue(string name)
        {
            object value;
            // The result of GetProperty is not checked; the out value is returned as it is.
            m_board.GetProperty(name, out value);
            return value;
        }

        protected object[] RegisterValues()
        {
            // The order is serial number, board name, port address, IP address and connection
            // type, and tests compare whole arrays in this order.
            return new object[] { BoardValue("RegisterSerialNumber"), BoardValue("RegisterBoardName"), BoardValue("RegisterPortAddress"), BoardValue("RegisterIPAddress"), BoardValue("RegisterConnectionType") };
        }

        protected void ConnectAndLoad()
        {
            // Connect comes before the load.
            m_automation.Connect();
            m_automation.LoadRealtimeApplication(m_app);
        }

        public void Dispose()
        {
            AppDomain.CurrentDomain.SetData(ConfigurationAllowed, null);
            File.Delete(m_app);
        }
    }
}
