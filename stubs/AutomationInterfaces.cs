// Stand-in for the host program's COM automation interfaces (torneTec.PlatformManagement.Automation): what an
// automation client sees of a DS1104 platform and its sub-objects, with the enumerations they use.
using System;
using System.Collections.Generic;

namespace torneTec.PlatformManagement.Automation
{
    public enum AssignmentMode
    {
        Virtual,
        Hardware,
        Intelligent
    }

    public enum ProcessorState
    {
        Unknown,
        NoApplication,
        Loaded,
        Started,
        Stopped
    }

    public enum OnlineCalibrationBehavior
    {
        Upload,
        Download
    }

    public enum CDS_CONNECTIONTYPE
    {
        CntCOM,
        CntPCI
    }

    public enum ConnectionState
    {
        Disconnected,
        Connected
    }

    public enum PlugState
    {
        Unplugged,
        Plugged
    }

    [Flags]
    public enum Capabilities
    {
        None = 0,
        Measurement = 1,
        Calibration = 2,
        Flash = 4
    }

    public enum PlatformType
    {
        DS1104
    }

    public enum PlatformCalibrationState
    {
        Offline,
        Online
    }

    public enum PlatformProposedCalibrationState
    {
        Offline,
        Online
    }

    public enum MeasurementState
    {
        Stopped,
        Running
    }

    public interface IPmDS1104Platform
    {
        IPmDS1104MemoryInfo MemoryInfo { get; }
        IPmDS1104BoardDetails BoardDetails { get; }
        IPmDS1104GeneralSettings GeneralSettings { get; }
        IPmDS1104Assignment Assignment { get; }
        string Name { get; }
        string DisplayName { get; }
        string UniqueName { get; }
        bool IsAssignable { get; }
        ConnectionState ConnectionState { get; }
        Capabilities Capabilities { get; }
        PlatformType Type { get; }
        PlatformCalibrationState CalibrationState { get; }
        PlatformProposedCalibrationState ProposedCalibrationState { get; }
        IPmInventoryInformation InventoryInformation { get; }
        MeasurementState MeasurementState { get; }
        IPmRealTimeApplication RealTimeApplication { get; }
        object VariableDescriptions { get; }
        object ActiveVariableDescription { get; }
        void StopRTP();
        Boolean CanStartMeasurement();
        Boolean CanStopMeasurement();
        void StartMeasurement();
        void StopMeasurement();
        void Connect();
        void Disconnect();
        void ClearCompleteFlash();
        void LoadRealTimeApplicationToFlash(string ApplicationFullPath);
        Boolean CanStartOnlineCalibration();
        Boolean CanStopOnlineCalibration();
        void StartOnlineCalibration();
        void StopOnlineCalibration();
        void LoadRealtimeApplication(string ApplicationFullPath);
    }

    public interface IPmDS1104Assignment
    {
        string BoardName { get; set; }
        int SerialNumber { get; set; }
        AssignmentMode Mode { get; set; }
        bool SupportsAssignmentMode(AssignmentMode Mode);
    }

    public interface IPmDS1104BoardDetails
    {
        string ProcessorType { get; }
        ProcessorState ProcessorState { get; }
        ProcessorState SlaveProcessorState { get; }
        double ProcessorFrequency { get; }
        int SerialNumber { get; }
        string BoardVersion { get; }
        double BusFrequency { get; }
    }

    public interface IPmDS1104GeneralSettings
    {
        OnlineCalibrationBehavior StartOnlineCalibrationBehavior { get; set; }
        bool SupportsStartOnlineCalibrationBehavior(OnlineCalibrationBehavior behavior);
    }

    public interface IPmDS1104MemoryInfo
    {
        /// <summary>
        /// The size of the flash EPROM in bytes.
        /// </summary>
        int FlashEPROMSize { get; }

        /// <summary>
        /// The size of the global RAM in bytes.
        /// </summary>
        int GlobalRAMSize { get; }
    }

    public interface IPmInventoryInformation
    {
        /// <summary>
        /// The versions of the board's components, by component name.
        /// </summary>
        IDictionary<string, string> Versions { get; }
    }

    public interface IPmRealTimeApplication
    {
        string Name { get; }
        string FullPath { get; }
    }
}

namespace torneTec.PlatformManagement.Automation.Internal
{
    public interface IPmStartOnlineCalibrationBehaviorSettings
    {
        bool SupportsStartOnlineCalibrationBehavior(OnlineCalibrationBehavior OnlineCalibBehavior);
    }
}

namespace torneTec.PlatformManagement.Properties
{
    /// <summary>
    /// The platform's assignment and connection properties.
    /// </summary>
    public enum PlatformProperty
    {
        ProcessorName,
        AssignmentMode,
        ConnectionType,
        IPAddress,
        PortAddress,
        BoardName,
        SerialNumber
    }
}
