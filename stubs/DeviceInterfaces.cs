// Stand-in for the DS1104 device driver's COM interface library: the interfaces the board implements and
// the events it reports to the platform.
using System.Collections.Generic;

namespace torneTec.Common.InterfaceDefinitions.DeviceInterfacesEnums
{
    public enum DeviceConnectionType
    {
        DEVICECONNTYPE_COM,
        DEVICECONNTYPE_PCI
    }
}

namespace torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib
{
    /// <summary>
    /// The device's main interface.
    /// </summary>
    public interface _Device
    {
    }

    public interface IDeviceProperties
    {
        /// <summary>
        /// Reads the device property <paramref name="name"/>; false when the device has no such property.
        /// </summary>
        bool GetProperty(string name, out object value);
    }

    public enum DeviceAssignmentMode
    {
        dSDEVASSIGN_BOARD_DEFAULT,
        dSDEVASSIGN_BOARD_NAME,
        dSDEVASSIGN_LOCATION
    }

    public interface IDeviceAssignment
    {
        /// <summary>
        /// How the device finds its board: a <see cref="DeviceAssignmentMode"/> value.
        /// </summary>
        int AssignmentMode { get; }
    }

    public interface IDeviceVersionStream
    {
        /// <summary>
        /// The versions of the device's components, by component name.
        /// </summary>
        IDictionary<string, string> Versions { get; }
    }

    public interface IRTPDeviceEvents
    {
        int OnRealTimeApplicationLoaded(string realTimeApplicationName, string realTimeApplicationPath, object realTimeApplicationDate, bool realTimeApplicationInFlash);
        int OnRealTimeApplicationStarted(string realTimeApplicationName, string realTimeApplicationPath, object realTimeApplicationDate, bool realTimeApplicationInFlash);
        int OnRealTimeApplicationStopped(string realTimeApplicationName, string realTimeApplicationPath, object realTimeApplicationDate, bool realTimeApplicationInFlash);
        int OnRealTimeApplicationUnloaded(string realTimeApplicationName, string realTimeApplicationPath, object realTimeApplicationDate, bool realTimeApplicationInFlash);
    }

    public interface IConnectionDeviceEvents
    {
        int OnPlatformConnected();
        int OnPlatformDisconnected();
        int OnPlatformPlugged();
        int OnPlatformUnplugged();
    }

    public interface ICalibrationDeviceEvents
    {
        int OnPlatformOnlineCalibrationStarted();
        int OnPlatformOnlineCalibrationStarting();
        int OnPlatformOnlineCalibrationStartingFailed();
        int OnPlatformOnlineCalibrationStopped();
    }

    public interface IMeasurementDeviceEvents
    {
        int OnPlatformMeasurementDataLost();
        int OnPlatformMeasurementStarted();
        int OnPlatformMeasurementStarting();
        int OnPlatformMeasurementStartingFailed();
        int OnPlatformMeasurementStopped();
    }
}
