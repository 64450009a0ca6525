// Stand-in for the DS1104 controller board and its device driver: a property bag filled by whoever creates
// the board, its connection, loaded application, flash, measurement and calibration state. It tells the
// platform it is attached to of each property change and of each device event.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects.RDV;

namespace torneTec.Devices
{
    public class DS1104Board : _Device, IDeviceProperties, IDeviceAssignment, IDeviceVersionStream
    {
        public const string NoApplicationInFlash = "No Application loaded.";

        private readonly Dictionary<string, object> m_properties = new Dictionary<string, object>();
        private PhsPlatformBase m_sink;

        public DS1104Board()
        {
            m_properties["ApplicationInFlash"] = NoApplicationInFlash;
            m_properties["LoadedApplication"] = "";
            m_properties["LoadedApplicationDate"] = "";
            m_properties["ProcessorStatus"] = ProcessorState.NoApplication;
            Versions = new Dictionary<string, string>();
        }

        public IDictionary<string, string> Versions { get; private set; }

        public int AssignmentMode { get; set; }

        public ConnectionState ConnectionState { get; private set; }

        public MeasurementState MeasurementState { get; private set; }

        public PlatformCalibrationState CalibrationState { get; private set; }

        public ProcessorState ProcessorStatus
        {
            get { return (ProcessorState)m_properties["ProcessorStatus"]; }
        }

        internal void Attach(PhsPlatformBase sink)
        {
            m_sink = sink;
            Tell<IConnectionDeviceEvents>(delegate(IConnectionDeviceEvents events) { events.OnPlatformPlugged(); });
        }

        public bool GetProperty(string name, out object value)
        {
            return m_properties.TryGetValue(name, out value);
        }

        /// <summary>
        /// Sets the property <paramref name="name"/> and tells the platform of the change.
        /// </summary>
        public void SetProperty(string name, object value)
        {
            m_properties[name] = value;
            if (m_sink != null)
                m_sink.OnSingleDevicePropertyChanged(name);
        }

        public void Connect()
        {
            if (ConnectionState == ConnectionState.Connected)
                return;
            ConnectionState = ConnectionState.Connected;
            Tell<IConnectionDeviceEvents>(delegate(IConnectionDeviceEvents events) { events.OnPlatformConnected(); });
        }

        public void Disconnect()
        {
            if (ConnectionState == ConnectionState.Disconnected)
                return;
            ConnectionState = ConnectionState.Disconnected;
            Tell<IConnectionDeviceEvents>(delegate(IConnectionDeviceEvents events) { events.OnPlatformDisconnected(); });
        }

        /// <summary>
        /// Loads the application file <paramref name="path"/>, also into the flash when <paramref name="toFlash"/>, and starts it.
        /// </summary>
        public void LoadApplication(string path, bool toFlash)
        {
            RequireConnection();
            if (!File.Exists(path))
                throw new FileNotFoundException("The real-time application does not exist.", path);
            path = Path.GetFullPath(path);
            if (toFlash)
                SetProperty("ApplicationInFlash", path);
            SetProperty("LoadedApplication", path);
            SetProperty("LoadedApplicationDate", File.GetLastWriteTime(path));
            SetProcessorStatus(ProcessorState.Loaded);
            SetProcessorStatus(ProcessorState.Started);
        }

        public void StopApplication()
        {
            RequireConnection();
            if (ProcessorStatus == ProcessorState.Started)
                SetProcessorStatus(ProcessorState.Stopped);
        }

        /// <summary>
        /// The names of the applications that clearing the flash removes.
        /// </summary>
        public IEnumerable<string> FlashApplications
        {
            get
            {
                string inFlash = (string)m_properties["ApplicationInFlash"];
                return inFlash == NoApplicationInFlash ? new string[0] : new string[] { Path.GetFileNameWithoutExtension(inFlash) };
            }
        }

        /// <summary>
        /// Clears the application in the flash; a complete clear also unloads the application loaded from the flash.
        /// </summary>
        public void ClearFlash(bool complete)
        {
            RequireConnection();
            if (complete && LoadedFromFlash)
            {
                SetProcessorStatus(ProcessorState.NoApplication);
                SetProperty("LoadedApplication", "");
            }
            SetProperty("ApplicationInFlash", NoApplicationInFlash);
        }

        public bool CanStartMeasurement
        {
            get { return ApplicationRunning && MeasurementState == MeasurementState.Stopped; }
        }

        public void StartMeasurement()
        {
            Tell<IMeasurementDeviceEvents>(delegate(IMeasurementDeviceEvents events) { events.OnPlatformMeasurementStarting(); });
            if (!CanStartMeasurement)
            {
                Tell<IMeasurementDeviceEvents>(delegate(IMeasurementDeviceEvents events) { events.OnPlatformMeasurementStartingFailed(); });
                return;
            }
            MeasurementState = MeasurementState.Running;
            Tell<IMeasurementDeviceEvents>(delegate(IMeasurementDeviceEvents events) { events.OnPlatformMeasurementStarted(); });
        }

        public void StopMeasurement()
        {
            if (MeasurementState != MeasurementState.Running)
                return;
            MeasurementState = MeasurementState.Stopped;
            Tell<IMeasurementDeviceEvents>(delegate(IMeasurementDeviceEvents events) { events.OnPlatformMeasurementStopped(); });
        }

        public bool CanStartOnlineCalibration
        {
            get { return ApplicationRunning && CalibrationState == PlatformCalibrationState.Offline; }
        }

        public void StartOnlineCalibration()
        {
            Tell<ICalibrationDeviceEvents>(delegate(ICalibrationDeviceEvents events) { events.OnPlatformOnlineCalibrationStarting(); });
            if (!CanStartOnlineCalibration)
            {
                Tell<ICalibrationDeviceEvents>(delegate(ICalibrationDeviceEvents events) { events.OnPlatformOnlineCalibrationStartingFailed(); });
                return;
            }
            CalibrationState = PlatformCalibrationState.Online;
            Tell<ICalibrationDeviceEvents>(delegate(ICalibrationDeviceEvents events) { events.OnPlatformOnlineCalibrationStarted(); });
        }

        public void StopOnlineCalibration()
        {
            if (CalibrationState != PlatformCalibrationState.Online)
                return;
            CalibrationState = PlatformCalibrationState.Offline;
            Tell<ICalibrationDeviceEvents>(delegate(ICalibrationDeviceEvents events) { events.OnPlatformOnlineCalibrationStopped(); });
        }

        private bool ApplicationRunning
        {
            get { return ConnectionState == ConnectionState.Connected && ProcessorStatus == ProcessorState.Started; }
        }

        private bool LoadedFromFlash
        {
            get { return (string)m_properties["LoadedApplication"] == (string)m_properties["ApplicationInFlash"]; }
        }

        private void RequireConnection()
        {
            if (ConnectionState != ConnectionState.Connected)
                throw new COMException("The board is not connected.");
        }

        /// <summary>
        /// Sets the processor status and reports what happened to the loaded application.
        /// </summary>
        private void SetProcessorStatus(ProcessorState state)
        {
            SetProperty("ProcessorStatus", state);
            string path = (string)m_properties["LoadedApplication"];
            string name = Path.GetFileNameWithoutExtension(path);
            object date = m_properties["LoadedApplicationDate"];
            bool inFlash = LoadedFromFlash;
            Tell<IRTPDeviceEvents>(delegate(IRTPDeviceEvents events)
            {
                switch (state)
                {
                    case ProcessorState.Loaded:
                        events.OnRealTimeApplicationLoaded(name, path, date, inFlash);
                        break;
                    case ProcessorState.Started:
                        events.OnRealTimeApplicationStarted(name, path, date, inFlash);
                        break;
                    case ProcessorState.Stopped:
                        events.OnRealTimeApplicationStopped(name, path, date, inFlash);
                        break;
                    case ProcessorState.NoApplication:
                        events.OnRealTimeApplicationUnloaded(name, path, date, inFlash);
                        break;
                }
            });
        }

        private void Tell<T>(Action<T> report) where T : class
        {
            T events = m_sink as T;
            if (events != null)
                report(events);
        }
    }
}
