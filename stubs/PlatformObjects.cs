// Stand-in for the host program's platform sub-objects (torneTec.PlatformObjects.RDV, torneTec.PlatformBase):
// the bases of the assignment controller, board details and general settings, and the real-time application,
// inventory and register info the host shows of a platform, all read from the platform and its board.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Properties;
using torneTec.PlatformObjects.RDV;

namespace torneTec.PlatformObjects.RDV
{
    /// <summary>
    /// Checks and applies the assignment page's values, which are the platform's assignment properties.
    /// </summary>
    public abstract class AssignmentControllerBase
    {
        protected PhsPlatformBase m_platform;

        protected AssignmentControllerBase(PhsPlatformBase platform)
        {
            m_platform = platform;
            MessageWrapper = new MessageWrapper(Console.Error);
        }

        public MessageWrapper MessageWrapper { get; set; }

        internal PhsPlatformBase Platform
        {
            get { return m_platform; }
        }

        public AssignmentMode AssignmentMode
        {
            get { return m_platform.GetProperty(PlatformProperty.AssignmentMode, AssignmentMode.Virtual); }
            set { m_platform.SetProperty(PlatformProperty.AssignmentMode, value); }
        }

        public string BoardName
        {
            get { return m_platform.GetProperty(PlatformProperty.BoardName, "") ?? ""; }
            set { m_platform.SetProperty(PlatformProperty.BoardName, value); }
        }

        public int SerialNumber
        {
            get { return m_platform.GetProperty(PlatformProperty.SerialNumber, 0); }
            set { m_platform.SetProperty(PlatformProperty.SerialNumber, value); }
        }

        public int PortAddress
        {
            get { return m_platform.GetProperty(PlatformProperty.PortAddress, 0); }
        }

        public abstract bool CheckAssignmentParameter();

        /// <summary>
        /// Called when the assignment page is confirmed: applies its values when they pass the check.
        /// </summary>
        public bool Confirm()
        {
            if (!CheckAssignmentParameter())
                return false;
            m_platform.SetConnectionProperties(new PlatformRegisterInfoFacade(this));
            return true;
        }
    }

    /// <summary>
    /// The register info that an assignment controller's values describe.
    /// </summary>
    public class PlatformRegisterInfoFacade : IPlatformRegisterInfo
    {
        private readonly AssignmentControllerBase m_controller;

        public PlatformRegisterInfoFacade(AssignmentControllerBase controller)
        {
            m_controller = controller;
        }

        public string SerialNumber
        {
            get { return m_controller.SerialNumber.ToString(CultureInfo.InvariantCulture); }
        }

        public string BoardName
        {
            get { return m_controller.BoardName; }
        }

        public int PortAddress
        {
            get { return m_controller.PortAddress; }
        }

        public string IPAddress
        {
            get { return m_controller.Platform.GetProperty(PlatformProperty.IPAddress, ""); }
        }

        public InterfaceConnectionType ConnectionType
        {
            get { return (InterfaceConnectionType)m_controller.Platform.GetProperty(PlatformProperty.ConnectionType, 0); }
        }

        /// <summary>
        /// The platform's configuration: its processor name, when it has one.
        /// </summary>
        public IDictionary<string, object> Configuration
        {
            get
            {
                Dictionary<string, object> configuration = new Dictionary<string, object>();
                object processorName = m_controller.Platform.GetProperty<object>(PlatformProperty.ProcessorName, null);
                if (processorName != null)
                    configuration["ProcessorName"] = processorName;
                return configuration;
            }
        }
    }

    /// <summary>
    /// The board's details as the board reports them, and their values.
    /// </summary>
    public abstract class BoardDetailsBase : INotifyPropertyChanged
    {
        private readonly PhsPlatformBase m_platform;

        protected BoardDetailsBase(PhsPlatformBase platform)
        {
            m_platform = platform;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void UpdateGridProperty(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        [Browsable(false)]
        public virtual string BoardVersionInternal
        {
            get { return m_platform.GetDevicePropertyText("BoardVersion"); }
        }

        [Browsable(false)]
        public virtual string BusFrequencyInternal
        {
            get { return m_platform.GetDevicePropertyText("BusFrequency"); }
        }

        [Browsable(false)]
        public virtual string ProcessorFrequencyInternal
        {
            get { return m_platform.GetDevicePropertyText("ProcessorFrequency"); }
        }

        [Browsable(false)]
        public virtual string ProcessorTypeInternal
        {
            get { return m_platform.GetDevicePropertyText("ProcessorType"); }
        }

        [Browsable(false)]
        public virtual string SerialNumberInternal
        {
            get { return m_platform.GetDevicePropertyText("SerialNumber"); }
        }

        [Browsable(false)]
        public virtual ProcessorState ProcessorStateInternal
        {
            get { return m_platform.GetProcessorState(); }
        }

        [Browsable(false)]
        public virtual ProcessorState SlaveProcessorStateInternal
        {
            get
            {
                object state;
                return m_platform.GetDevicePropertyValue("SlaveProcessorStatus", out state) ? (ProcessorState)state : ProcessorState.Unknown;
            }
        }

        protected string ProcessorType
        {
            get { return ProcessorTypeInternal; }
        }

        protected ProcessorState ProcessorState
        {
            get { return ProcessorStateInternal; }
        }

        protected ProcessorState SlaveProcessorState
        {
            get { return SlaveProcessorStateInternal; }
        }

        /// <summary>
        /// The processor frequency in the unit the board gives it in ("250 MHz" is 250).
        /// </summary>
        protected double ProcessorFrequency
        {
            get { return LeadingNumber(ProcessorFrequencyInternal); }
        }

        protected double BusFrequency
        {
            get { return LeadingNumber(BusFrequencyInternal); }
        }

        protected int SerialNumber
        {
            get { return (int)LeadingNumber(SerialNumberInternal); }
        }

        protected string BoardVersion
        {
            get { return BoardVersionInternal; }
        }

        private static double LeadingNumber(string text)
        {
            double value;
            Double.TryParse(text.Split(' ')[0], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            return value;
        }
    }

    /// <summary>
    /// The real-time application loaded on the board.
    /// </summary>
    public class RealTimeApplication : IPmRealTimeApplication, INotifyPropertyChanged
    {
        private readonly PhsPlatformBase m_platform;

        public RealTimeApplication(PhsPlatformBase platform)
        {
            m_platform = platform;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get { return Path.GetFileNameWithoutExtension(FullPath); }
        }

        public string FullPath
        {
            get { return m_platform.GetDevicePropertyText("LoadedApplication"); }
        }

        public string BuildDateTimeInternal
        {
            get { return m_platform.GetDevicePropertyText("LoadedApplicationDate"); }
        }

        public void UpdateGridProperty(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// The versions of the board's components.
    /// </summary>
    public class InventoryInformation : IPmInventoryInformation
    {
        private readonly IDeviceVersionStream m_versionStream;

        public InventoryInformation(IDeviceVersionStream versionStream)
        {
            m_versionStream = versionStream;
        }

        public IDictionary<string, string> Versions
        {
            get { return m_versionStream != null ? m_versionStream.Versions : new Dictionary<string, string>(); }
        }
    }
}

namespace torneTec.PlatformBase
{
    /// <summary>
    /// The general settings of a platform.
    /// </summary>
    public abstract class GeneralSettingsBase
    {
        protected GeneralSettingsBase(PhsPlatformBase platform)
        {
        }

        public virtual OnlineCalibrationBehavior StartOnlineCalibrationBehavior { get; set; }

        public virtual bool EnableVariableObserver { get; set; }

        public virtual bool EnableObserveMeasurementsOnline { get; set; }

        protected bool SupportsStartOnlineCalibrationBehavior(OnlineCalibrationBehavior behavior)
        {
            return Enum.IsDefined(typeof(OnlineCalibrationBehavior), behavior);
        }
    }
}
