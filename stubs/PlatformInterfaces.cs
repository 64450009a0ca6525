// Stand-in for the host program's platform management interfaces (torneTec.InterfaceDefinitions.PlatformManagement):
// what the host calls on a platform and what a platform tells the host.
using System;
using System.Collections.Generic;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.PlatformManagement.Automation;

namespace torneTec.InterfaceDefinitions.PlatformManagement
{
    public enum WizardPurpose
    {
        Initialize,
        Configure
    }

    /// <summary>
    /// The platform's connection type; the values are those of <see cref="CDS_CONNECTIONTYPE"/>.
    /// </summary>
    public enum InterfaceConnectionType
    {
        COM = CDS_CONNECTIONTYPE.CntCOM,
        PCI = CDS_CONNECTIONTYPE.CntPCI
    }

    /// <summary>
    /// The navigator's context menu entries of a platform.
    /// </summary>
    public interface IMenuEntryCallback
    {
        /// <summary>
        /// Leaves <paramref name="menuId"/> as it is when the entry is enabled, else sets it to 0.
        /// </summary>
        void GetMenuEntryState(Object platform, String selectedNode, ref Int32 menuId);

        void HandleMenuEntry(Object platform, String selectedNode, Int32 menuId, Int32 menuCmd, ref Object param1, ref Object param2, ref Object param3, ref Object param4);
    }
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.Automation5
{
    /// <summary>
    /// A platform that calibrates online.
    /// </summary>
    public interface IPlatformCalibration
    {
    }

    /// <summary>
    /// A platform that measures.
    /// </summary>
    public interface IPlatformMeasurement
    {
    }
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.Internal
{
    public interface IPlatformRegister
    {
        void Register(IPlatformRegisterInfo registerInfo);

        IPlatformRegisterInfo RegisterInfo { get; }
    }

    /// <summary>
    /// Where the platform's board is found.
    /// </summary>
    public interface IPlatformRegisterInfo
    {
        string SerialNumber { get; }
        string BoardName { get; }
        int PortAddress { get; }
        string IPAddress { get; }
        InterfaceConnectionType ConnectionType { get; }
        IDictionary<string, object> Configuration { get; }
    }
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.Assignment
{
    public interface IAssignmentInfo
    {
        AssignmentMode Mode { get; }
        IPlatformRegisterInfo RegisterInfo { get; }
    }
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces
{
    [Flags]
    public enum FlashOption
    {
        Application = 1,
        LoadedApplication = 2
    }

    public interface IFlashSupportingPlatform
    {
        bool ClearFlash(FlashOption options);
        FlashOption Options { get; }
        string RTApplication { get; }
    }

    public class RTPEventArgs : EventArgs
    {
        public RTPEventArgs(string name, string path, object date, bool inFlash)
        {
            Name = name;
            Path = path;
            Date = date;
            InFlash = inFlash;
        }

        public string Name { get; private set; }
        public string Path { get; private set; }
        public object Date { get; private set; }
        public bool InFlash { get; private set; }
    }

    public interface IRTPEvents
    {
        event EventHandler<RTPEventArgs> RealTimeApplicationLoaded;
        event EventHandler<RTPEventArgs> RealTimeApplicationStarted;
        event EventHandler<RTPEventArgs> RealTimeApplicationStopped;
        event EventHandler<RTPEventArgs> RealTimeApplicationUnloaded;
    }

    public interface IConnectionEvents
    {
        event EventHandler<EventArgs> PlatformConnected;
        event EventHandler<EventArgs> PlatformDisconnected;
        event EventHandler<EventArgs> PlatformPlugged;
        event EventHandler<EventArgs> PlatformUnplugged;
    }

    public interface ICalibrationEvents
    {
        event EventHandler<EventArgs> PlatformOnlineCalibrationStarted;
        event EventHandler<EventArgs> PlatformOnlineCalibrationStarting;
        event EventHandler<EventArgs> PlatformOnlineCalibrationStartingFailed;
        event EventHandler<EventArgs> PlatformOnlineCalibrationStopped;
    }

    public interface IMeasurementEvents
    {
        event EventHandler<EventArgs> PlatformMeasurementDataLost;
        event EventHandler<EventArgs> PlatformMeasurementStarted;
        event EventHandler<EventArgs> PlatformMeasurementStarting;
        event EventHandler<EventArgs> PlatformMeasurementStartingFailed;
        event EventHandler<EventArgs> PlatformMeasurementStopped;
    }
}
