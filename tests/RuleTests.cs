/*
 * Drives a DS1104Platform through two views, the grid-facing object m_platform and the automation
 * interface m_automation, while setting properties on the attached DS1104Board and checking what
 * each view reports. The tests cover memory size text, assignment checks and register values,
 * connection type changes, refused configuration, assignable platforms, flash clearing and
 * property change forwarding. Many of them contrast the two views: for the same fault, automation
 * throws a COMException while the grid shows dashes or ignores the change. The last test runs the
 * same call script on two freshly built platforms from different synchronization contexts and
 * compares the results.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using torneTec.Common.Automation;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.Devices;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using Xunit;

namespace torneTec.PlatformObjects.Tests
{
    /// <summary>
    /// The rules and error paths the jobs rest on.
    /// </summary>
    public class RuleTests : Host
    {
        /// <summary>
        /// Sizes are parsed with 1024-based units: 512 KByte is 512 * 1024 = 524288, and 1 GByte is
        /// 1024^3 = 1073741824, which still fits in an int. The test connects first because
        /// automation reads fail while disconnected.
        /// </summary>
        [Theory]
        [InlineData("512 KByte", 524288)]
        [InlineData("1 GByte", 1073741824)]
        public void MemorySize_UnitsGiveBytes(string text, int bytes)
        {
            m_board.SetProperty("FlashEPROMSize", text);
            m_automation.Connect();
            Assert.Equal(bytes, m_automation.MemoryInfo.FlashEPROMSize);
        }

        /// <summary>
        /// The three rows fail in different ways: "TByte" is an unknown unit, "eight" is not a
        /// number, and 2 GByte is 2147483648, one past int.MaxValue.
        /// </summary>
        [Theory]
        [InlineData("8 TByte")]
        [InlineData("eight MByte")]
        [InlineData("2 GByte")]
        public void MemorySize_UnknownUnitNoNumberOrPastTheIntegerRange_IsCOMExceptionUnderAutomation(string text)
        {
            m_board.SetProperty("GlobalRAMSize", text);
            m_automation.Connect();
            Assert.Throws<COMException>(() => m_automation.MemoryInfo.GlobalRAMSize);
        }

        /// <summary>
        /// For null the property is never written, so the board keeps its own initial value. All
        /// three rows must show "---" on the grid's internal property, with no connection needed.
        /// </summary>
        [Theory]
        [InlineData("-")]
        [InlineData("")]
        [InlineData(null)]
        public void MemorySize_GridShowsDashesForNoValue(string text)
        {
            if (text != null)
                m_board.SetProperty("FlashEPROMSize", text);
            Assert.Equal("---", ((DS1104MemoryInfo)m_platform.MemoryInfo).FlashEPROMSizeInternal);
        }

        /// <summary>
        /// No Connect here, so even a well-formed size must throw under automation.
        /// </summary>
        [Fact]
        public void MemorySize_Disconnected_IsCOMException()
        {
            m_board.SetProperty("FlashEPROMSize", "8 MByte");
            Assert.Throws<COMException>(() => m_automation.MemoryInfo.FlashEPROMSize);
        }

        /// <summary>
        /// Virtual passes with an empty name and a zero serial number. Hardware is refused for
        /// lacking a board name, and Intelligent for lacking a serial number. Assert.Contains with
        /// "" always holds, so the passing row is really checked by the empty-output assertion.
        /// </summary>
        [Theory]
        [InlineData(AssignmentMode.Virtual, "", 0, true, "")]
        [InlineData(AssignmentMode.Hardware, "", 4711, false, "board name")]
        [InlineData(AssignmentMode.Intelligent, "bench1", 0, false, "serial number")]
        public void AssignmentCheck_RefusesWhatTheBoardsModeMisses(AssignmentMode mode, string boardName, int serialNumber, bool passes, string message)
        {
            // Sends the controller's messages into a StringWriter, so the test can read what the
            // user would have been shown.
            StringWriter shown = new StringWriter();
            Controller.MessageWrapper = new MessageWrapper(shown);
            m_automation.Assignment.Mode = mode;
            m_automation.Assignment.BoardName = boardName;
            m_automation.Assignment.SerialNumber = serialNumber;

            Assert.Equal(passes, Controller.Confirm());
            Assert.Contains(message, shown.ToString());
            Assert.Equal(passes, shown.ToString() == "");
            // The register board name reaches the board only when the confirmation passes.
            Assert.Equal(passes, BoardValue("RegisterBoardName") != null);
        }

        /// <summary>
        /// The mode decides which fields of Info() are kept: Hardware keeps the name "bench" and
        /// Intelligent keeps serial 1234, while Virtual keeps neither and leaves the port address
        /// at 0 instead of 0x300. Each mode maps to its own DeviceAssignmentMode on the board.
        /// </summary>
        [Theory]
        [InlineData(AssignmentMode.Virtual, "", 0, 0, DeviceAssignmentMode.dSDEVASSIGN_BOARD_DEFAULT)]
        [InlineData(AssignmentMode.Hardware, "bench", 0, 0x300, DeviceAssignmentMode.dSDEVASSIGN_BOARD_NAME)]
        [InlineData(AssignmentMode.Intelligent, "", 1234, 0x300, DeviceAssignmentMode.dSDEVASSIGN_LOCATION)]
        public void AssignFromRegisterInfo_TakesWhatTheModeUses(AssignmentMode mode, string boardName, int serialNumber, int portAddress, DeviceAssignmentMode deviceMode)
        {
            m_platform.AssignFromRegisterInfo(mode, Info());

            Assert.Equal(mode, m_automation.Assignment.Mode);
            Assert.Equal(boardName, m_automation.Assignment.BoardName);
            Assert.Equal(serialNumber, m_automation.Assignment.SerialNumber);
            Assert.Equal((int)deviceMode, m_board.AssignmentMode);
            Assert.True(Controller.Confirm());
            // The last two register values are the same for every mode; only the first three
            // depend on what the mode uses.
            Assert.Equal(new object[] { serialNumber, boardName, portAddress, "127.0.0.1", 1 }, RegisterValues());
        }

        [Fact]
        public void AssignFromRegisterInfo_WithoutInfoTakesTheRegisteredOne()
        {
            // With no info passed and nothing registered, the requested Hardware mode is ignored
            // and the mode stays Virtual.
            m_platform.AssignFromRegisterInfo(AssignmentMode.Hardware, null);
            Assert.Equal(AssignmentMode.Virtual, m_automation.Assignment.Mode);

            ((IPlatformRegister)m_platform).Register(Info());
            // Once info is registered, a null argument falls back to it, so the board name "bench"
            // comes from the registered info.
            m_platform.AssignFromRegisterInfo(AssignmentMode.Hardware, null);
            Assert.Equal(AssignmentMode.Hardware, m_automation.Assignment.Mode);
            Assert.Equal("bench", m_automation.Assignment.BoardName);
        }

        /// <summary>
        /// Both ways of clearing reset the register values, but they differ in the serial number
        /// slot: -1 after Register(null), 0 after SetConnectionProperties(null).
        /// </summary>
        [Fact]
        public void RegisterNullAndSetConnectionPropertiesNull_ResetTheBoardsRegisterValues()
        {
            IPlatformRegister register = m_platform;
            register.Register(Info());
            register.Register(null);
            Assert.Equal(new object[] { -1, "", 0, "", 0 }, RegisterValues());
            Assert.Null(register.RegisterInfo);
            // Unregistering also clears RegisterInfo and returns the connection type to COM.
            Assert.Equal(InterfaceConnectionType.COM, m_platform.ConnectionType);

            register.Register(Info());
            // SetConnectionProperties is private, so it is reached through reflection with a
            // single null argument.
            typeof(DS1104Platform).GetMethod("SetConnectionProperties", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m_platform, new object[] { null });
            Assert.Equal(new object[] { 0, "", 0, "", 0 }, RegisterValues());
        }

        /// <summary>
        /// While connected, the grid setter silently refuses the change, so no DeviceConnection
        /// value is written to the board. Inside an AutomationFlag(true) scope, the same assignment
        /// throws instead.
        /// </summary>
        [Fact]
        public void ConnectionType_RefusedWhileConnected_ThrowsOnlyUnderAutomation()
        {
            m_automation.Connect();
            m_platform.ConnectionType = InterfaceConnectionType.PCI;
            Assert.Null(BoardValue("DeviceConnection"));
            using (new AutomationFlag(true))
                Assert.Throws<COMException>(() => m_platform.ConnectionType = InterfaceConnectionType.PCI);
        }

        [Theory]
        [InlineData("SerialNumber")]
        [InlineData("Mode")]
        [InlineData("StartOnlineCalibrationBehavior")]
        public void ConfigurationRefused_EachAutomationSetterThrowsTheHostsReason(string setter)
        {
            // One delegate per setter, covering both the Assignment and GeneralSettings objects.
            Dictionary<string, Action> setters = new Dictionary<string, Action>
            {
                { "SerialNumber", delegate { m_automation.Assignment.SerialNumber = 1; } },
                { "Mode", delegate { m_automation.Assignment.Mode = AssignmentMode.Hardware; } },
                { "StartOnlineCalibrationBehavior", delegate { m_automation.GeneralSettings.StartOnlineCalibrationBehavior = OnlineCalibrationBehavior.Download; } }
            };
            // Marks configuration as not allowed and gives the reason as the second element. Each
            // setter must throw InvalidOperationException carrying that exact text.
            AppDomain.CurrentDomain.SetData(ConfigurationAllowed, new object[] { false, "locked by the experiment" });
            Assert.Equal("locked by the experiment", Assert.Throws<InvalidOperationException>(setters[setter]).Message);
        }

        /// <summary>
        /// An assignable platform has neither sub-object: the grid side returns null, and the
        /// automation side throws.
        /// </summary>
        [Fact]
        public void AssignablePlatform_HasNoGeneralSettingsOrAssignment()
        {
            m_platform.IsAssignablePlatform = true;
            Assert.Null(m_platform.GeneralSettings);
            Assert.Null(m_platform.Assignment);
            Assert.Throws<COMException>(() => m_automation.GeneralSettings);
            Assert.Throws<COMException>(() => m_automation.Assignment);
        }

        [Fact]
        public void RealTimeApplication_COMExceptionWhenDisconnectedNullWithoutApplication()
        {
            // Disconnected, the read throws; connected but with nothing loaded, it returns null.
            Assert.Throws<COMException>(() => m_automation.RealTimeApplication);
            m_automation.Connect();
            Assert.Null(m_automation.RealTimeApplication);
        }

        /// <summary>
        /// LoadedApplication clears the flash and also unloads the running application. Application
        /// clears only the flash. Zero clears nothing, so ClearFlash returns false and the flash
        /// keeps m_app.
        /// </summary>
        [Theory]
        [InlineData(FlashOption.LoadedApplication, true, false)]
        [InlineData(FlashOption.Application, true, true)]
        [InlineData((FlashOption)0, false, true)]
        public void ClearFlash_ClearsWhatTheOptionsName(FlashOption options, bool cleared, bool stillLoaded)
        {
            IFlashSupportingPlatform flash = m_platform;
            m_automation.Connect();
            m_automation.LoadRealTimeApplicationToFlash(m_app);

            Assert.Equal(cleared, flash.ClearFlash(options));
            Assert.Equal(cleared ? "" : m_app, flash.RTApplication);
            Assert.Equal(stillLoaded, m_automation.RealTimeApplication != null);
        }

        [Fact]
        public void BoardPropertyChanges_RefreshTheGridPropertiesShowingThem()
        {
            int platformRefreshed = 0;
            m_platform.PropertyChanged += delegate { platformRefreshed++; };
            // A processor status change on its own does not refresh the platform.
            m_board.SetProperty("ProcessorStatus", ProcessorState.Stopped);
            Assert.Equal(0, platformRefreshed);

            List<string> changed = new List<string>();
            ((INotifyPropertyChanged)m_platform.RealTimeApplicationInternal).PropertyChanged += delegate(object sender, PropertyChangedEventArgs e) { changed.Add(e.PropertyName); };
            ((DS1104BoardDetails)m_platform.BoardDetails).PropertyChanged += delegate(object sender, PropertyChangedEventArgs e) { changed.Add("details " + e.PropertyName); };
            // Each property is written back with its current value; notifications are still
            // expected. The application name feeds both FullPath and Name, and the slave status
            // reaches the board details object. Together the four writes refresh the platform
            // exactly once.
            foreach (string name in new[] { "LoadedApplication", "LoadedApplicationDate", "SlaveProcessorStatus", "ProcessorStatus" })
                m_board.SetProperty(name, BoardValue(name));

            Assert.Equal(new[] { "FullPath", "Name", "BuildDateTimeInternal", "details SlaveProcessorStateInternal" }, changed);
            Assert.Equal(1, platformRefreshed);
        }

        [Fact]
        public void AutomationCallsFromAnotherContext_RunOnThePlatformsOwnAlike()
        {
            // The previous context is restored in the finally block so later tests do not run
            // under these contexts.
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext owner = new SynchronizationContext();
            try
            {
                SynchronizationContext.SetSynchronizationContext(owner);
                // The first platform is created and scripted on the owner context, with no context
                // switch.
                List<string> direct = Script(Create());
                IPmDS1104Platform other = Create();
                // The second platform was created on the owner context but is scripted from a
                // fresh one. Its output must equal the direct run.
                SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
                Assert.Equal(direct, Script(other));
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        /// <summary>
        /// Builds a separate platform with fixed memory and clock values, so both script runs start
        /// from the same board state, independent of m_platform.
        /// </summary>
        private static IPmDS1104Platform Create()
        {
            DS1104Board board = new DS1104Board();
            board.SetProperty("FlashEPROMSize", "8 MByte");
            board.SetProperty("GlobalRAMSize", "32 MByte");
            board.SetProperty("ProcessorFrequency", "250 MHz");
            DS1104Platform platform = new DS1104Platform();
            platform.Name = "ds1104";
            platform.AttachDevice(board);
            return platform;
        }

        /// <summary>
        /// Runs a fixed sequence of automation calls and records the observable state as strings,
        /// so two runs can be compared entry by entry.
        /// </summary>
        private List<string> Script(IPmDS1104Platform automation)
        {
            List<string> seen = new List<string>();
            automation.Connect();
            // Online calibration is started before any application is loaded, and both calibration
            // states are recorded.
            automation.StartOnlineCalibration();
            seen.Add(string.Join(" ", automation.CalibrationState, automation.ProposedCalibrationState));
            automation.LoadRealtimeApplication(m_app);
            automation.Assignment.Mode = AssignmentMode.Hardware;
            automation.Assignment.BoardName = "bench1";
            automation.Assignment.SerialNumber = 5;
            automation.GeneralSettings.StartOnlineCalibrationBehavior = OnlineCalibrationBehavior.Download;
            seen.Add(string.Join(" ", automation.Assignment.SupportsAssignmentMode(AssignmentMode.Hardware), automation.GeneralSettings.SupportsStartOnlineCalibrationBehavior((OnlineCalibrationBehavior)7),
                automation.CanStartMeasurement(), automation.CanStartOnlineCalibration()));
            automation.StartMeasurement();
            automation.StartOnlineCalibration();
            // Records, through reflection, every property of every interface implemented by the
            // platform and its four sub-objects, while measurement and calibration are running.
            foreach (object target in new object[] { automation, automation.MemoryInfo, automation.BoardDetails, automation.GeneralSettings, automation.Assignment })
                foreach (Type type in target.GetType().GetInterfaces())
                    foreach (PropertyInfo property in type.GetProperties())
                        seen.Add(type.Name + "." + property.Name + " " + property.GetValue(target));
            seen.Add(string.Join(" ", automation.CanStopMeasurement(), automation.CanStopOnlineCalibration()));
            automation.StopMeasurement();
            automation.StopOnlineCalibration();
            automation.StopRTP();
            seen.Add(automation.BoardDetails.ProcessorState.ToString());
            automation.LoadRealTimeApplicationToFlash(m_app);
            automation.ClearCompleteFlash();
            automation.Disconnect();
            // Records the processor, connection, measurement and calibration states after the
            // flash is cleared and the platform disconnects.
            seen.Add(string.Join(" ", automation.BoardDetails.ProcessorState, automation.ConnectionState, automation.MeasurementState, automation.CalibrationState));
            return seen;
        }
    }
}
