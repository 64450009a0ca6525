/*
 * Drives the platform through its automation interface, its host interfaces and the simulated
 * board, and checks each job by the state it leaves and the events it raises, in order. Most tests
 * start from the Host's fresh platform; those that need a running application call ConnectAndLoad
 * first. Board properties set with m_board.SetProperty stand for what the board reports, and
 * RegisterValues reads back what the platform wrote to the board. The expected .sdf description is
 * derived from the temporary .ppc path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesEnums;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.Devices;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Assignment;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Automation.Internal;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformObjects.RDV;
using Xunit;

namespace torneTec.PlatformObjects.Tests
{
    /// <summary>
    /// One test for each job the plug-in offers.
    /// </summary>
    public class JobTests : Host
    {
        /// <summary>
        /// Expects these values before Connect is called, when only AttachDevice in the Host
        /// constructor has run: the platform already reports the board as plugged.
        /// </summary>
        [Fact]
        public void Load_ReportsTypeDeviceAndSubModule()
        {
            Assert.Equal(PlatformType.DS1104, m_automation.Type);
            Assert.Equal(new Guid("CABF3B23-0F11-41A3-84A9-18E99D5AD32C"), m_platform.DeviceGuid);
            Assert.Equal(400, m_platform.SubModuleNumber);
            Assert.Equal(PlugState.Plugged, m_platform.PlugState);
        }

        [Fact]
        public void Wizard_InitializeGivesAssignmentAndConfigurePages()
        {
            ConnectAndLoad();
            // The second argument is passed as 0. With Initialize, the first page is the
            // platform's own Assignment object and the second a configure page that shares the
            // same Assignment and GeneralSettings.
            object[] pages = m_platform.ProvideWizardPages(WizardPurpose.Initialize, 0);

            Assert.Same(m_platform.Assignment, pages[0]);
            DS1104PlatformConfigure configure = Assert.IsType<DS1104PlatformConfigure>(pages[1]);
            Assert.Equal("All Properties", configure.ToString());
            Assert.Same(m_platform.Assignment, configure.Assignment);
            Assert.Same(m_platform.GeneralSettings, configure.GeneralSettings);
            // The active description is the loaded application's path with .sdf in place of .ppc
            // (a temp file abc.ppc gives abc.sdf in the same folder), so it can only be checked
            // after ConnectAndLoad.
            Assert.Equal(new[] { "DS1104_1", "DS1104", "Bench", Path.ChangeExtension(m_app, ".sdf") },
                new[] { configure.UniqueName, configure.TypeInternal, configure.ExperimentName, configure.ActiveVariableDescriptionInternal });
            // Configure gives no pages at all: null, not an empty array.
            Assert.Null(m_platform.ProvideWizardPages(WizardPurpose.Configure, 0));
        }

        [Fact]
        public void AssignmentThroughAutomation_SetsValuesUnlessConfigurationIsRefused()
        {
            IPmDS1104Assignment assignment = m_automation.Assignment;
            // Intelligent mode is expected to reach the board as dSDEVASSIGN_LOCATION, read back
            // as an int from m_board.AssignmentMode.
            assignment.Mode = AssignmentMode.Intelligent;
            assignment.SerialNumber = 4711;
            assignment.BoardName = "bench1";

            Assert.Equal(AssignmentMode.Intelligent, assignment.Mode);
            Assert.Equal(4711, assignment.SerialNumber);
            Assert.Equal("bench1", assignment.BoardName);
            Assert.Equal((int)DeviceAssignmentMode.dSDEVASSIGN_LOCATION, m_board.AssignmentMode);
            Assert.True(assignment.SupportsAssignmentMode(AssignmentMode.Hardware));

            // Setting the AppDomain slot to { false, message } refuses configuration. The next
            // setter then throws InvalidOperationException carrying that exact message, and the
            // stored name stays "bench1"; Host.Dispose clears the slot after the test.
            AppDomain.CurrentDomain.SetData(ConfigurationAllowed, new object[] { false, "locked by the experiment" });
            InvalidOperationException refused = Assert.Throws<InvalidOperationException>(() => assignment.BoardName = "other");
            Assert.Equal("locked by the experiment", refused.Message);
            Assert.Equal("bench1", assignment.BoardName);
        }

        [Fact]
        public void AssignmentConfirm_WritesTheConnectionPropertiesToTheBoard()
        {
            // Only the mode and the name are set, so the serial number, port address, IP address
            // and connection type keep their defaults.
            m_automation.Assignment.Mode = AssignmentMode.Hardware;
            m_automation.Assignment.BoardName = "bench1";

            // Confirm is expected to pass the check and write the register properties. In
            // RegisterValues order the board holds serial 0, name "bench1", port 0, IP "" and
            // connection type 0.
            Assert.True(Controller.Confirm());
            Assert.Equal(new object[] { 0, "bench1", 0, "", 0 }, RegisterValues());
        }

        [Fact]
        public void AssignmentInfo_SavedOnOnePlatformRestoresOnAnother()
        {
            m_automation.Assignment.Mode = AssignmentMode.Intelligent;
            m_automation.Assignment.SerialNumber = 4711;
            // The saved info carries the serial number as the string "4711", while the assignment
            // exposes it as the int 4711.
            IAssignmentInfo saved = m_platform.AssignmentInfo;
            Assert.Equal(AssignmentMode.Intelligent, saved.Mode);
            Assert.Equal("4711", saved.RegisterInfo.SerialNumber);

            // A second platform with its own board, which never saw the first platform's
            // assignment.
            DS1104Board otherBoard = new DS1104Board();
            DS1104Platform other = new DS1104Platform();
            other.AttachDevice(otherBoard);
            // Assigning the saved info is expected to restore the mode and the serial number, and
            // to set the other board's assignment mode just as the setters do on the first
            // platform.
            other.AssignmentInfo = saved;

            IPmDS1104Assignment restored = ((IPmDS1104Platform)other).Assignment;
            Assert.Equal(AssignmentMode.Intelligent, restored.Mode);
            Assert.Equal(4711, restored.SerialNumber);
            Assert.Equal((int)DeviceAssignmentMode.dSDEVASSIGN_LOCATION, otherBoard.AssignmentMode);
        }

        [Fact]
        public void Register_WritesTheBoardsRegisterPropertiesAndKeepsTheInfo()
        {
            PlatformRegisterInfo info = Info();
            // The processor name travels in Configuration and is expected back unchanged in
            // AssignmentInfo's register info.
            info.Configuration["ProcessorName"] = "MPC8240";
            ((IPlatformRegister)m_platform).Register(info);

            // Register writes the board's register properties: the string "1234" arrives as the
            // int 1234, the port as 0x300 and PCI as 1.
            Assert.Equal(new object[] { 1234, "bench", 0x300, "127.0.0.1", 1 }, RegisterValues());
            // The platform keeps the very info object that was passed in.
            Assert.Same(info, m_platform.RegisterInfo);
            Assert.Equal(InterfaceConnectionType.PCI, m_platform.ConnectionType);
            Assert.Equal("MPC8240", m_platform.AssignmentInfo.RegisterInfo.Configuration["ProcessorName"]);
        }

        /// <summary>
        /// Runs once per row: setting ConnectionType writes the matching DeviceConnectionType to
        /// the board's DeviceConnection property.
        /// </summary>
        [Theory]
        [InlineData(InterfaceConnectionType.PCI, DeviceConnectionType.DEVICECONNTYPE_PCI)]
        [InlineData(InterfaceConnectionType.COM, DeviceConnectionType.DEVICECONNTYPE_COM)]
        public void ConnectionType_WritesTheBoardsDeviceConnection(InterfaceConnectionType type, DeviceConnectionType expected)
        {
            m_platform.ConnectionType = type;
            Assert.Equal(expected, BoardValue("DeviceConnection"));
        }

        [Fact]
        public void ConnectAndDisconnect_ThroughAutomation()
        {
            // Events are recorded in the order they are raised; the test expects one connected
            // followed by one disconnected.
            List<string> events = new List<string>();
            m_platform.PlatformConnected += delegate { events.Add("connected"); };
            m_platform.PlatformDisconnected += delegate { events.Add("disconnected"); };

            m_automation.Connect();
            Assert.Equal(ConnectionState.Connected, m_automation.ConnectionState);
            m_automation.Disconnect();
            Assert.Equal(ConnectionState.Disconnected, m_automation.ConnectionState);
            Assert.Equal(new[] { "connected", "disconnected" }, events);
        }

        [Fact]
        public void MemoryInfo_GivesSizesInBytesAndGridText()
        {
            // The board reports the sizes as text in MByte.
            m_board.SetProperty("FlashEPROMSize", "8 MByte");
            m_board.SetProperty("GlobalRAMSize", "32 MByte");
            m_automation.Connect();
            IPmDS1104MemoryInfo memory = m_automation.MemoryInfo;

            // Sizes are expected in bytes at 1024 * 1024 per MByte, so 8 gives 8388608 and 32
            // gives 33554432; the Internal properties keep the board's text for the grid.
            Assert.Equal(8388608, memory.FlashEPROMSize);
            Assert.Equal(33554432, memory.GlobalRAMSize);
            DS1104MemoryInfo grid = (DS1104MemoryInfo)memory;
            Assert.Equal("8 MByte", grid.FlashEPROMSizeInternal);
            Assert.Equal("32 MByte", grid.GlobalRAMSizeInternal);

            List<string> changed = new List<string>();
            grid.PropertyChanged += delegate(object sender, PropertyChangedEventArgs e) { changed.Add(e.PropertyName); };
            // UpdateGUI is expected to raise PropertyChanged for both Internal properties. Other
            // names may appear as well, since only Contains is checked.
            grid.UpdateGUI();
            Assert.Contains("FlashEPROMSizeInternal", changed);
            Assert.Contains("GlobalRAMSizeInternal", changed);
        }

        [Fact]
        public void BoardDetails_ThroughAutomationAndGridWithRefreshOnProcessorStatus()
        {
            m_board.SetProperty("ProcessorType", "MPC8240");
            m_board.SetProperty("ProcessorFrequency", "250 MHz");
            m_board.SetProperty("BusFrequency", "33.3 MHz");
            m_board.SetProperty("BoardVersion", "Rev. 1.4");
            m_board.SetProperty("SerialNumber", "471108");
            // SlaveProcessorStatus is set, but ProcessorStatus is never set and nothing is
            // connected or loaded, and the main processor is expected to read NoApplication.
            m_board.SetProperty("SlaveProcessorStatus", ProcessorState.Started);
            IPmDS1104BoardDetails details = m_automation.BoardDetails;

            // The automation values are the leading numbers of the board's text: "250 MHz" gives
            // 250.0, "33.3 MHz" gives 33.3 and "471108" gives the int 471108. The grid object
            // keeps the texts as they are.
            Assert.Equal(new object[] { "MPC8240", 250.0, 33.3, "Rev. 1.4", 471108, ProcessorState.NoApplication, ProcessorState.Started },
                new object[] { details.ProcessorType, details.ProcessorFrequency, details.BusFrequency, details.BoardVersion, details.SerialNumber, details.ProcessorState, details.SlaveProcessorState });
            DS1104BoardDetails grid = (DS1104BoardDetails)details;
            Assert.Equal(new[] { "MPC8240", "250 MHz", "33.3 MHz", "Rev. 1.4", "471108" },
                new[] { grid.ProcessorTypeInternal, grid.ProcessorFrequencyInternal, grid.BusFrequencyInternal, grid.BoardVersionInternal, grid.SerialNumberInternal });
            Assert.Equal(ProcessorState.Started, grid.SlaveProcessorStateInternal);
            List<string> changed = new List<string>();
            grid.PropertyChanged += delegate(object sender, PropertyChangedEventArgs e) { changed.Add(e.PropertyName); };
            // Changing SlaveProcessorStatus on the board raises exactly one grid notification, for
            // SlaveProcessorStateInternal.
            m_board.SetProperty("SlaveProcessorStatus", ProcessorState.Stopped);
            Assert.Equal(new[] { "SlaveProcessorStateInternal" }, changed);

            int refreshed = 0;
            m_platform.PropertyChanged += delegate { refreshed++; };
            // Changing ProcessorStatus instead raises the platform's PropertyChanged once, and the
            // grid then reads the new state.
            m_board.SetProperty("ProcessorStatus", ProcessorState.Stopped);
            Assert.Equal(1, refreshed);
            Assert.Equal(ProcessorState.Stopped, grid.ProcessorStateInternal);
        }

        [Fact]
        public void GeneralSettings_StartOnlineCalibrationBehaviorThroughAutomation()
        {
            IPmDS1104GeneralSettings settings = m_automation.GeneralSettings;
            // Download is stored and read back through the automation settings.
            settings.StartOnlineCalibrationBehavior = OnlineCalibrationBehavior.Download;

            Assert.Equal(OnlineCalibrationBehavior.Download, settings.StartOnlineCalibrationBehavior);
            Assert.True(settings.SupportsStartOnlineCalibrationBehavior(OnlineCalibrationBehavior.Download));
            // (OnlineCalibrationBehavior)7 is expected to be unsupported both here and through
            // IPmStartOnlineCalibrationBehaviorSettings, where Upload is expected to be supported.
            Assert.False(settings.SupportsStartOnlineCalibrationBehavior((OnlineCalibrationBehavior)7));
            IPmStartOnlineCalibrationBehaviorSettings behaviors = (IPmStartOnlineCalibrationBehaviorSettings)settings;
            Assert.Equal(new[] { true, false }, new[] { behaviors.SupportsStartOnlineCalibrationBehavior(OnlineCalibrationBehavior.Upload), behaviors.SupportsStartOnlineCalibrationBehavior((OnlineCalibrationBehavior)7) });
        }

        [Fact]
        public void RealTimeApplication_LoadReportsItAndStopEndsIt()
        {
            List<string> events = new List<string>();
            // The handlers record name and path, so the order and the arguments of load, start and
            // stop can be compared at once.
            m_platform.RealTimeApplicationLoaded += delegate(object sender, RTPEventArgs e) { events.Add("loaded " + e.Name + " " + e.Path); };
            m_platform.RealTimeApplicationStarted += delegate(object sender, RTPEventArgs e) { events.Add("started " + e.Name); };
            m_platform.RealTimeApplicationStopped += delegate(object sender, RTPEventArgs e) { events.Add("stopped " + e.Name); };
            string name = Path.GetFileNameWithoutExtension(m_app);

            // ConnectAndLoad is expected to raise Loaded and then Started. RealTimeApplication
            // gives the file name without its extension and the full temp path.
            ConnectAndLoad();
            IPmRealTimeApplication application = m_automation.RealTimeApplication;
            Assert.Equal(name, application.Name);
            Assert.Equal(m_app, application.FullPath);

            // After StopRTP the platform gives no application object at all.
            m_automation.StopRTP();
            Assert.Null(m_automation.RealTimeApplication);
            Assert.Equal(new[] { "loaded " + name + " " + m_app, "started " + name, "stopped " + name }, events);
        }

        [Fact]
        public void Flash_LoadToFlashThenClearCompleteFlash()
        {
            IFlashSupportingPlatform flash = m_platform;
            bool inFlash = false;
            // Captures InFlash from the last Loaded event; it stays false if no such event is
            // raised.
            m_platform.RealTimeApplicationLoaded += delegate(object sender, RTPEventArgs e) { inFlash = e.InFlash; };
            m_automation.Connect();
            // Right after Connect nothing is in flash, and both flash options are offered, so
            // Options equals 3.
            Assert.Equal("", flash.RTApplication);
            Assert.Equal(FlashOption.Application | FlashOption.LoadedApplication, flash.Options);

            // Loading to flash is expected to set RTApplication to the file path and to report the
            // load with InFlash true.
            m_automation.LoadRealTimeApplicationToFlash(m_app);
            Assert.Equal(m_app, flash.RTApplication);
            Assert.True(inFlash);

            // ClearCompleteFlash empties RTApplication and also leaves no loaded application.
            m_automation.ClearCompleteFlash();
            Assert.Equal("", flash.RTApplication);
            Assert.Null(m_automation.RealTimeApplication);
        }

        [Fact]
        public void Measurement_StartsAndStopsWithItsEvents()
        {
            List<string> events = new List<string>();
            m_platform.PlatformMeasurementStarting += delegate { events.Add("starting"); };
            m_platform.PlatformMeasurementStarted += delegate { events.Add("started"); };
            m_platform.PlatformMeasurementStopped += delegate { events.Add("stopped"); };
            ConnectAndLoad();

            // With an application loaded, a measurement can start but cannot yet stop.
            Assert.True(m_automation.CanStartMeasurement());
            Assert.False(m_automation.CanStopMeasurement());
            // Starting raises Starting and then Started, and stopping raises Stopped;
            // MeasurementState goes from Running to Stopped.
            m_automation.StartMeasurement();
            Assert.Equal(MeasurementState.Running, m_automation.MeasurementState);
            Assert.True(m_automation.CanStopMeasurement());
            m_automation.StopMeasurement();
            Assert.Equal(MeasurementState.Stopped, m_automation.MeasurementState);
            Assert.Equal(new[] { "starting", "started", "stopped" }, events);
        }

        [Fact]
        public void OnlineCalibration_StartsAndStopsWithItsEvents()
        {
            List<string> events = new List<string>();
            m_platform.PlatformOnlineCalibrationStarting += delegate { events.Add("starting"); };
            m_platform.PlatformOnlineCalibrationStarted += delegate { events.Add("started"); };
            m_platform.PlatformOnlineCalibrationStopped += delegate { events.Add("stopped"); };
            ConnectAndLoad();

            // The calibration state and the proposed state are both expected to follow Online and
            // Offline together.
            Assert.True(m_automation.CanStartOnlineCalibration());
            Assert.False(m_automation.CanStopOnlineCalibration());
            m_automation.StartOnlineCalibration();
            Assert.Equal(PlatformCalibrationState.Online, m_automation.CalibrationState);
            Assert.Equal(PlatformProposedCalibrationState.Online, m_automation.ProposedCalibrationState);
            Assert.True(m_automation.CanStopOnlineCalibration());
            m_automation.StopOnlineCalibration();
            Assert.Equal(PlatformCalibrationState.Offline, m_automation.CalibrationState);
            Assert.Equal(PlatformProposedCalibrationState.Offline, m_automation.ProposedCalibrationState);
            Assert.Equal(new[] { "starting", "started", "stopped" }, events);
        }

        [Fact]
        public void InventoryInformation_GivesTheBoardsVersions()
        {
            // The board's version table is expected to appear unchanged under the same key.
            m_board.Versions["Firmware"] = "3.4";
            Assert.Equal("3.4", m_automation.InventoryInformation.Versions["Firmware"]);
        }

        [Fact]
        public void PlatformFacts_ThroughAutomation()
        {
            ConnectAndLoad();
            string description = Path.ChangeExtension(m_app, ".sdf");

            Assert.Equal(new[] { "ds1104", "DS1104 board", "DS1104_1" }, new[] { m_automation.Name, m_automation.DisplayName, m_automation.UniqueName });
            // IsAssignable is false here, for a platform that has been connected and loaded.
            Assert.False(m_automation.IsAssignable);
            // Capabilities combines exactly these three flags.
            Assert.Equal(Capabilities.Measurement | Capabilities.Calibration | Capabilities.Flash, m_automation.Capabilities);
            Assert.Equal(PlatformType.DS1104, m_automation.Type);
            // VariableDescriptions holds only the active description, derived from the loaded .ppc
            // path.
            Assert.Equal(new[] { description }, m_automation.VariableDescriptions);
            Assert.Equal(description, m_automation.ActiveVariableDescription);
        }

        [Fact]
        public void ContextMenu_EntriesFollowTheStateAndRunTheCommands()
        {
            IMenuEntryCallback menu = m_platform;
            object path = m_app, none = null;
            // Wraps GetMenuEntryState: the id goes in by ref, and what is left is returned, either
            // the id itself when the entry is enabled or 0 when it is not.
            Func<int, int> state = delegate(int id) { menu.GetMenuEntryState(m_platform, "DS1104_1", ref id); return id; };
            // Wraps HandleMenuEntry with menuCmd 0. param1 carries the application path, which
            // MenuLoadApplication is expected to load, and the other three parameters are null.
            Action<int> handle = delegate(int id) { menu.HandleMenuEntry(m_platform, "DS1104_1", id, 0, ref path, ref none, ref none, ref none); };

            // Before Connect, only the connect entry is enabled.
            Assert.Equal(new[] { PhsPlatformBase.MenuConnect, 0, 0 }, new[] { state(PhsPlatformBase.MenuConnect), state(PhsPlatformBase.MenuDisconnect), state(PhsPlatformBase.MenuStopApplication) });
            handle(PhsPlatformBase.MenuConnect);
            Assert.Equal(ConnectionState.Connected, m_automation.ConnectionState);
            handle(PhsPlatformBase.MenuLoadApplication);
            // After loading, the stop-application entry becomes available.
            Assert.Equal(PhsPlatformBase.MenuStopApplication, state(PhsPlatformBase.MenuStopApplication));
            handle(PhsPlatformBase.MenuStopApplication);
            Assert.Equal(ProcessorState.Stopped, m_platform.GetProcessorState());
            // While the platform is connected, the connect entry is disabled.
            Assert.Equal(0, state(PhsPlatformBase.MenuConnect));
        }
    }
}
