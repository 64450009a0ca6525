// Stand-in for the host program's platform base class (torneTec.PlatformObjects.RDV): the host attaches the
// board, names the platform and calls its commands; the base hands them on to the board, whose events come
// back through the platform's On… methods.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.Devices;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Assignment;
using torneTec.InterfaceDefinitions.PlatformManagement.Automation5;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.Platform;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Properties;

namespace torneTec.PlatformObjects.RDV
{
    public abstract class PhsPlatformBase : DeviceExtensionBase, INotifyPropertyChanged
    {
        // the platform's entries in the navigator's context menu
        public const int MenuConnect = 1;
        public const int MenuDisconnect = 2;
        public const int MenuLoadApplication = 3;
        public const int MenuStopApplication = 4;

        protected IPlatformRegisterInfo m_RegisterInfo;

        private readonly Dictionary<PlatformProperty, object> m_properties = new Dictionary<PlatformProperty, object>();
        private PlatformProposedCalibrationState m_proposedCalibrationState;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Attaches <paramref name="board"/> to the platform, which becomes the sink of the board's events.
        /// </summary>
        public void AttachDevice(DS1104Board board)
        {
            m_board = board;
            board.Attach(this);
        }

        [Browsable(false)]
        public object Device
        {
            get { return m_board; }
        }

        [Browsable(false)]
        public object PoInternalInterfaces
        {
            get { return m_board; }
        }

        [Browsable(false)]
        public Guid DeviceGuid
        {
            get { return GetDeviceGuid(); }
        }

        [Browsable(false)]
        public int SubModuleNumber
        {
            get { return GetSubModuleNumber(); }
        }

        public string Name { get; set; }

        public string UniqueName { get; set; }

        public string ExperimentName { get; set; }

        public virtual string DisplayName { get; set; }

        [Browsable(false)]
        public bool IsAssignablePlatform { get; set; }

        [Browsable(false)]
        public bool IsAssignable
        {
            get { return IsAssignablePlatform; }
        }

        [Browsable(false)]
        public PlatformType Type
        {
            get { return ProvidedPlatformType; }
        }

        public virtual string TypeInternal
        {
            get { return Type.ToString(); }
        }

        [Browsable(false)]
        public PlugState PlugState
        {
            get { return m_board != null ? PlugState.Plugged : PlugState.Unplugged; }
        }

        public ProcessorState GetProcessorState()
        {
            return m_board != null ? m_board.ProcessorStatus : ProcessorState.Unknown;
        }

        [Browsable(false)]
        public Capabilities Capabilities
        {
            get
            {
                Capabilities capabilities = Capabilities.None;
                if (this is IPlatformMeasurement)
                    capabilities |= Capabilities.Measurement;
                if (this is IPlatformCalibration)
                    capabilities |= Capabilities.Calibration;
                if (this is IFlashSupportingPlatform)
                    capabilities |= Capabilities.Flash;
                return capabilities;
            }
        }

        /// <summary>
        /// The variable description of the loaded application; empty when none is loaded.
        /// </summary>
        public virtual string ActiveVariableDescriptionInternal
        {
            get
            {
                string application = GetDevicePropertyText("LoadedApplication");
                return application == "" ? "" : Path.ChangeExtension(application, ".sdf");
            }
        }

        [Browsable(false)]
        public object ActiveVariableDescription
        {
            get { return ActiveVariableDescriptionInternal; }
        }

        [Browsable(false)]
        public object VariableDescriptions
        {
            get
            {
                string active = ActiveVariableDescriptionInternal;
                return active == "" ? new string[0] : new string[] { active };
            }
        }

        #region Commands

        public void Connect()
        {
            Board.Connect();
        }

        public void Disconnect()
        {
            Board.Disconnect();
        }

        public void LoadRealtimeApplication(string applicationFullPath)
        {
            Board.LoadApplication(applicationFullPath, false);
        }

        public void LoadRealTimeApplicationToFlash(string applicationFullPath)
        {
            Board.LoadApplication(applicationFullPath, true);
        }

        public void StopRTP()
        {
            Board.StopApplication();
        }

        public void ClearCompleteFlash()
        {
            ClearCompleteFlash(delegate { return true; }, delegate { }, delegate { });
        }

        /// <summary>
        /// Clears the whole flash, with the application loaded from it, once <paramref name="confirm"/> agrees
        /// for the affected applications.
        /// </summary>
        public void ClearCompleteFlash(Func<IEnumerable<string>, object, bool> confirm, Action<IEnumerable<string>, object> before, Action<IEnumerable<string>, object> after)
        {
            ClearFlash(true, confirm, before, after);
        }

        /// <summary>
        /// Clears the application in the flash once <paramref name="confirm"/> agrees for the affected applications.
        /// </summary>
        public void ClearFlashApplicationMemory(Func<IEnumerable<string>, object, bool> confirm, Action<IEnumerable<string>, object> before, Action<IEnumerable<string>, object> after)
        {
            ClearFlash(false, confirm, before, after);
        }

        private void ClearFlash(bool complete, Func<IEnumerable<string>, object, bool> confirm, Action<IEnumerable<string>, object> before, Action<IEnumerable<string>, object> after)
        {
            IEnumerable<string> affected = Board.FlashApplications;
            if (!confirm(affected, this))
                return;
            before(affected, this);
            Board.ClearFlash(complete);
            after(affected, this);
        }

        public bool CanStartMeasurement()
        {
            return m_board != null && m_board.CanStartMeasurement;
        }

        public bool CanStopMeasurement()
        {
            return MeasurementState == MeasurementState.Running;
        }

        public void StartMeasurement()
        {
            Board.StartMeasurement();
        }

        public void StopMeasurement()
        {
            Board.StopMeasurement();
        }

        [Browsable(false)]
        public MeasurementState MeasurementState
        {
            get { return m_board != null ? m_board.MeasurementState : MeasurementState.Stopped; }
        }

        public bool CanStartOnlineCalibration()
        {
            return m_board != null && m_board.CanStartOnlineCalibration;
        }

        public bool CanStopOnlineCalibration()
        {
            return CalibrationState == PlatformCalibrationState.Online;
        }

        public void StartOnlineCalibration()
        {
            m_proposedCalibrationState = PlatformProposedCalibrationState.Online;
            Board.StartOnlineCalibration();
        }

        public void StopOnlineCalibration()
        {
            m_proposedCalibrationState = PlatformProposedCalibrationState.Offline;
            Board.StopOnlineCalibration();
        }

        [Browsable(false)]
        public PlatformCalibrationState CalibrationState
        {
            get { return m_board != null ? m_board.CalibrationState : PlatformCalibrationState.Offline; }
        }

        /// <summary>
        /// The calibration state last asked for, whether the board reached it or not.
        /// </summary>
        [Browsable(false)]
        public PlatformProposedCalibrationState ProposedCalibrationState
        {
            get { return m_proposedCalibrationState; }
        }

        #endregion

        #region Events

        protected int FireEvent(EventHandler<EventArgs> handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
            return 0;
        }

        protected int FireRealTimeEvent(EventHandler<RTPEventArgs> handler, string name, string path, object date, bool inFlash)
        {
            if (handler != null)
                handler(this, new RTPEventArgs(name, path, date, inFlash));
            return 0;
        }

        /// <summary>
        /// Tells the grid to show the platform anew.
        /// </summary>
        protected void OnProcessorStateChanged()
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(String.Empty));
        }

        /// <summary>
        /// Called by the board for each of its properties that changed.
        /// </summary>
        public abstract int OnSingleDevicePropertyChanged(string propertyName);

        #endregion

        #region Assignment and connection properties

        /// <summary>
        /// Stores a property of the platform; the assignment mode also sets how the board finds its board.
        /// </summary>
        public void SetProperty(PlatformProperty property, object value)
        {
            m_properties[property] = value;
            if (property == PlatformProperty.AssignmentMode && m_board != null)
            {
                switch ((AssignmentMode)value)
                {
                    case AssignmentMode.Virtual:
                        m_board.AssignmentMode = (int)DeviceAssignmentMode.dSDEVASSIGN_BOARD_DEFAULT;
                        break;
                    case AssignmentMode.Hardware:
                        m_board.AssignmentMode = (int)DeviceAssignmentMode.dSDEVASSIGN_BOARD_NAME;
                        break;
                    case AssignmentMode.Intelligent:
                        m_board.AssignmentMode = (int)DeviceAssignmentMode.dSDEVASSIGN_LOCATION;
                        break;
                }
            }
        }

        internal T GetProperty<T>(PlatformProperty property, T defaultValue)
        {
            object value;
            return m_properties.TryGetValue(property, out value) ? (T)value : defaultValue;
        }

        public abstract IAssignmentInfo AssignmentInfo { get; set; }

        public abstract void AssignFromRegisterInfo(AssignmentMode mode, IPlatformRegisterInfo registerInfo);

        protected internal abstract void SetConnectionProperties(IPlatformRegisterInfo registerInfo);

        #endregion

        #region Wizard pages and context menu

        public abstract object[] ProvideWizardPages(WizardPurpose purpose, int commandID);

        protected abstract Guid GetDeviceGuid();

        protected abstract int GetSubModuleNumber();

        public abstract PlatformType ProvidedPlatformType { get; }

        /// <summary>
        /// Leaves <paramref name="menuId"/> as it is when the platform's state enables that entry, else sets it to 0.
        /// </summary>
        protected void GetMenuEntryStateInternal(object platform, string selectedNode, ref int menuId)
        {
            bool connected = ConnectionState == ConnectionState.Connected;
            bool enabled = false;
            switch (menuId)
            {
                case MenuConnect:
                    enabled = PlugState == PlugState.Plugged && !connected;
                    break;
                case MenuDisconnect:
                case MenuLoadApplication:
                    enabled = connected;
                    break;
                case MenuStopApplication:
                    enabled = connected && GetProcessorState() == ProcessorState.Started;
                    break;
            }
            if (!enabled)
                menuId = 0;
        }

        /// <summary>
        /// Runs the command of the entry <paramref name="menuId"/>; loading takes the application's path in <paramref name="param1"/>.
        /// </summary>
        protected void HandleMenuEntryInternal(object platform, string selectedNode, int menuId, int menuCmd, ref object param1, ref object param2, ref object param3, ref object param4)
        {
            switch (menuId)
            {
                case MenuConnect:
                    Connect();
                    break;
                case MenuDisconnect:
                    Disconnect();
                    break;
                case MenuLoadApplication:
                    LoadRealtimeApplication((string)param1);
                    break;
                case MenuStopApplication:
                    StopRTP();
                    break;
            }
        }

        #endregion
    }
}
