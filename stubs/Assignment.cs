// Stand-in for the host program's assignment framework: register info, assignment info and the base of the
// assignment page, which shows and changes the values of the platform's assignment controller.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Assignment;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects.RDV;

namespace torneTec.PlatformManagement.Foundation
{
    public class PlatformRegisterInfo : IPlatformRegisterInfo
    {
        public string SerialNumber { get; set; } = "";
        public string BoardName { get; set; } = "";
        public int PortAddress { get; set; }
        public string IPAddress { get; set; } = "";
        public InterfaceConnectionType ConnectionType { get; set; }
        public IDictionary<string, object> Configuration { get; set; } = new Dictionary<string, object>();

        /// <summary>
        /// A copy of the register info of <paramref name="assignmentInfo"/>; null when it has none.
        /// </summary>
        public static PlatformRegisterInfo Create(IAssignmentInfo assignmentInfo)
        {
            IPlatformRegisterInfo source = assignmentInfo.RegisterInfo;
            if (source == null)
                return null;
            PlatformRegisterInfo copy = new PlatformRegisterInfo();
            copy.SerialNumber = source.SerialNumber;
            copy.BoardName = source.BoardName;
            copy.PortAddress = source.PortAddress;
            copy.IPAddress = source.IPAddress;
            copy.ConnectionType = source.ConnectionType;
            copy.Configuration = new Dictionary<string, object>(source.Configuration);
            return copy;
        }
    }
}

namespace torneTec.PlatformManagement.PlatformObjects
{
    public class AssignmentInfo : IAssignmentInfo
    {
        public AssignmentInfo(AssignmentMode mode, IPlatformRegisterInfo registerInfo)
        {
            Mode = mode;
            RegisterInfo = registerInfo;
        }

        public AssignmentMode Mode { get; private set; }
        public IPlatformRegisterInfo RegisterInfo { get; private set; }
    }

    /// <summary>
    /// The assignment page: the values of the platform's assignment controller.
    /// </summary>
    public class AssignmentBase
    {
        public AssignmentBase(AssignmentControllerBase assignmentController)
        {
            Controller = assignmentController;
        }

        [Browsable(false)]
        public AssignmentControllerBase Controller { get; private set; }

        [Browsable(false)]
        public string BoardName
        {
            get { return Controller.BoardName; }
            set { Controller.BoardName = value; }
        }

        [Browsable(false)]
        public int SerialNumber
        {
            get { return Controller.SerialNumber; }
            set { Controller.SerialNumber = value; }
        }

        public AssignmentMode Mode
        {
            get { return Controller.AssignmentMode; }
            set { Controller.AssignmentMode = value; }
        }

        [Browsable(false)]
        public virtual string BoardNameInternal
        {
            get { return BoardName; }
            set { BoardName = value; }
        }

        [Browsable(false)]
        public virtual string SerialNumberInternal
        {
            get { return SerialNumber.ToString(); }
            set { SerialNumber = Int32.Parse(value); }
        }

        public bool SupportsAssignmentMode(AssignmentMode mode)
        {
            return Enum.IsDefined(typeof(AssignmentMode), mode);
        }
    }
}
