// The start: a short console host that does the host program's part for the DS1104 platform plug-in on the
// simulated board from stubs/. Usage: dotnet run --project example -- path/to/app.ppc
using System;
using System.Collections.Generic;
using torneTec.Devices;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformObjects;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Returns 1 when loading the real-time application throws and 0 otherwise. Only the first
        /// argument is used, as the path of that application, and any further arguments are
        /// ignored.
        /// </summary>
        public static int Main(string[] args)
        {
            // the board, with what its driver reports of it
            DS1104Board board = new DS1104Board();
            // The board values are plain strings that carry their units, and they are set before
            // the board is attached to the platform below.
            board.SetProperty("FlashEPROMSize", "8 MByte");
            board.SetProperty("GlobalRAMSize", "32 MByte");
            board.SetProperty("ProcessorType", "MPC8240");
            board.SetProperty("ProcessorFrequency", "250 MHz");
            board.SetProperty("BusFrequency", "33 MHz");
            board.SetProperty("BoardVersion", "DS1104 Rev. 1.4");
            board.SetProperty("SerialNumber", "471108");
            board.Versions["Firmware"] = "3.4";
            board.Versions["Real-Time Library"] = "7.2";

            DS1104Platform platform = new DS1104Platform();
            platform.Name = "ds1104";
            platform.UniqueName = "DS1104_1";
            platform.DisplayName = "DS1104";
            platform.ExperimentName = "Example";
            // The type, device and sub-module are printed only after the board is attached, so
            // they show what the platform reports with this board.
            platform.AttachDevice(board);
            Console.WriteLine("platform: type {0}, device {1}, sub-module {2}", platform.Type, platform.DeviceGuid, platform.SubModuleNumber);

            // The handlers are added before the wizard, the connection and the load, so events
            // raised by those later calls are written to the console.
            platform.PlatformConnected += delegate { Console.WriteLine("  event: connected"); };
            platform.PlatformDisconnected += delegate { Console.WriteLine("  event: disconnected"); };
            platform.RealTimeApplicationLoaded += delegate(object sender, RTPEventArgs e) { Console.WriteLine("  event: loaded {0} ({1})", e.Name, e.Path); };
            platform.RealTimeApplicationStarted += delegate(object sender, RTPEventArgs e) { Console.WriteLine("  event: started {0}", e.Name); };
            platform.RealTimeApplicationStopped += delegate(object sender, RTPEventArgs e) { Console.WriteLine("  event: stopped {0}", e.Name); };
            platform.PlatformMeasurementStarted += delegate { Console.WriteLine("  event: measurement started"); };
            platform.PlatformMeasurementStopped += delegate { Console.WriteLine("  event: measurement stopped"); };

            // the initial configuration wizard
            object[] pages = platform.ProvideWizardPages(WizardPurpose.Initialize, 0);
            // The pages are taken by position. The first is later cast to AssignmentBase and the
            // second is cast here to DS1104PlatformConfigure, so fewer than two pages or a
            // different order would throw.
            DS1104PlatformConfigure configure = (DS1104PlatformConfigure)pages[1];
            Console.WriteLine("wizard: {0} and \"{1}\" ({2}, {3})", pages[0].GetType().Name, configure, configure.UniqueName, configure.TypeInternal);

            // the assignment, set as an automation client does, then confirmed on its page
            IPmDS1104Platform automation = platform;
            automation.Assignment.Mode = AssignmentMode.Hardware;
            automation.Assignment.BoardName = "bench1";
            // Confirm on the assignment page's controller returns a flag that is printed as
            // "confirmed". The board's RegisterBoardName property is then read back to show the
            // name the board holds after the confirmation.
            bool confirmed = ((AssignmentBase)pages[0]).Controller.Confirm();
            object registeredName;
            board.GetProperty("RegisterBoardName", out registeredName);
            Console.WriteLine("assignment: {0} '{1}', confirmed {2}, board registered as '{3}'", automation.Assignment.Mode, automation.Assignment.BoardName, confirmed, registeredName);

            automation.Connect();
            Console.WriteLine("connection: {0}", automation.ConnectionState);
            Console.WriteLine("memory: flash EPROM {0} bytes, global RAM {1} bytes", automation.MemoryInfo.FlashEPROMSize, automation.MemoryInfo.GlobalRAMSize);
            // The details object is kept so its ProcessorState can be printed again after loading
            // and after StopRTP.
            IPmDS1104BoardDetails details = automation.BoardDetails;
            Console.WriteLine("board: {0} at {1} MHz, bus {2} MHz, {3}, serial number {4}", details.ProcessorType, details.ProcessorFrequency, details.BusFrequency, details.BoardVersion, details.SerialNumber);
            foreach (KeyValuePair<string, string> version in automation.InventoryInformation.Versions)
                Console.WriteLine("inventory: {0} {1}", version.Key, version.Value);

            // Without an argument nothing is loaded or run, but the board is still disconnected
            // and the exit code is 0.
            if (args.Length == 0)
            {
                Console.WriteLine("no real-time application named: loading skipped");
            }
            else
            {
                try
                {
                    automation.LoadRealtimeApplication(args[0]);
                }
                catch (Exception e)
                {
                    // the board's refusal, shown by the host
                    Console.Error.WriteLine("error: " + e.Message);
                    // Disconnecting before returning 1 means a failed load still ends with a
                    // disconnect.
                    automation.Disconnect();
                    return 1;
                }
                IPmRealTimeApplication application = automation.RealTimeApplication;
                Console.WriteLine("application: {0} ({1}), processor {2}", application.Name, application.FullPath, details.ProcessorState);
                // The measurement is started and stopped at once, with its state printed in
                // between. The application is stopped only after the measurement.
                automation.StartMeasurement();
                Console.WriteLine("measurement: {0}", automation.MeasurementState);
                automation.StopMeasurement();
                automation.StopRTP();
                Console.WriteLine("processor: {0}", details.ProcessorState);
            }

            // Both paths that reach this line disconnect here, and the state printed next is the
            // one the platform reports after disconnecting.
            automation.Disconnect();
            Console.WriteLine("connection: {0}", automation.ConnectionState);
            return 0;
        }
    }
}
