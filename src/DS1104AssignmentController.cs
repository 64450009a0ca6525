/*
 * Checks that the values needed by the board's current assignment mode are filled in; when one is
 * missing it warns through MessageWrapper and reports false.
 */
using System;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.PlatformBase.Messages;
using torneTec.PlatformManagement;
using torneTec.PlatformManagement.Foundation;


namespace torneTec.PlatformObjects
{
    public class DS1104AssignmentController : torneTec.PlatformObjects.RDV.AssignmentControllerBase
    {
        public DS1104AssignmentController(DS1104Platform device) : base(device)
        {
        }

        /// <summary>
        /// Returns true unless the mode read from the device needs a value that is missing. If the
        /// platform's internal interfaces don't cast to _Device and then to IDeviceAssignment, no
        /// check is made and true comes back.
        /// </summary>
        public override bool CheckAssignmentParameter()
        {
            long assignmentMode = 0;
            bool ret = true;
            torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib._Device deviceInterface = m_platform.PoInternalInterfaces as torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib._Device;
            if (deviceInterface != null)
            {
                torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib.IDeviceAssignment iDevAssignment = deviceInterface as torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib.IDeviceAssignment;
                if (iDevAssignment != null)
                {
                    // Both values are read up front from the controller, whichever mode applies.
                    string boardName = this.BoardName;
                    int serialNumber = this.SerialNumber;

                    assignmentMode = iDevAssignment.AssignmentMode;
                    switch (assignmentMode)
                    {
                        // The default-board mode needs neither value, and modes not listed also
                        // pass.
                        case (long)torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib.DeviceAssignmentMode.dSDEVASSIGN_BOARD_DEFAULT:
                            break;
                        case (long)torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib.DeviceAssignmentMode.dSDEVASSIGN_BOARD_NAME:
                            // Board-name mode needs a non-empty name: with BoardName "" the result
                            // is false.
                            if (boardName.Equals(""))
                            {
                                // The message appears only when a MessageWrapper exists, but the
                                // result is false either way; the using disposes the context after
                                // Show.
                                if (this.MessageWrapper != null)
                                {
                                    IContext context = this.MessageWrapper.CreateLazyContext(new torneTec.PlatformBase.Messages.IDS_INVALID_ASSIGNMENT_PARAMS_BOARD_NAME());
                                    using (context)
                                    {
                                        context.Show();
                                    }
                                }
                                ret = false;
                            }
                            break;
                        case (long)torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib.DeviceAssignmentMode.dSDEVASSIGN_LOCATION:
                            // Location mode treats serial number 0 as unset: 0 gives false, while
                            // for example 5 passes.
                            if (serialNumber == 0)
                            {
                                if (this.MessageWrapper != null)
                                {
                                    IContext context2 = MessageWrapper.CreateLazyContext(new IDS_INVALID_ASSIGNMENT_PARAMS_SERIAL_NUMBER());
                                    using (context2)
                                    {
                                        context2.Show();
                                    }
                                }
                                ret = false;
                            }
                            break;
                    }
                }
            }
            return ret;
        }
    }
}
