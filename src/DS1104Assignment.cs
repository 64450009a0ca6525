/*
 * Exposes a DS1104 board assignment both to a property grid and to COM automation. The overridden
 * Internal properties only re-surface base values with Browsable(true) for the grid, while the
 * explicit IPmDS1104Assignment members form the automation path. Each automation member first asks
 * m_STAInvoker whether the call must be handed off. If so, it rebuilds itself as a delegate and
 * lets m_STAInvoker.Call run it; otherwise it does the work inside an AutomationFlag scope.
 * Setters also check the ConfigurationAllowed slot in the AppDomain and may refuse the change
 * before the underlying property is touched.
 */
namespace torneTec.PlatformObjects
{
    using torneTec.Common.Automation;
    using torneTec.PlatformManagement;
    using torneTec.PlatformManagement.Automation;
    using torneTec.PlatformManagement.PlatformObjects;
    using torneTec.PlatformObjects.RDV;
    using torneTec.Visualization;
    using torneTec.Visualization.PropertyGrid;
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// COM-visible with IPmDS1104Assignment as its default interface, and ExpandableObjectConverter
    /// lets a property grid open it as a nested node. All stored state lives in AssignmentBase;
    /// this class adds only the automation wrappers.
    /// </summary>
    [ComDefaultInterface(typeof(IPmDS1104Assignment)), ComVisible(true), TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class DS1104Assignment : AssignmentBase, IPmDS1104Assignment
    {
        /// <summary>
        /// One invoker per instance, shared by every explicit interface member below; it decides
        /// whether a call has to be redirected before it runs here.
        /// </summary>
        private torneTec.Common.Automation.STAInvoker m_STAInvoker = new torneTec.Common.Automation.STAInvoker();
       

        /// <summary>
        /// Nothing of its own to set up; the controller is handed to AssignmentBase.
        /// </summary>
        public DS1104Assignment(AssignmentControllerBase assignmentController) : base(assignmentController)
        {
            
        }

        /// <summary>
        /// The override only attaches Browsable(true) so the grid lists the property; reads and
        /// writes pass straight to the base, as they do for SerialNumberInternal below.
        /// </summary>
        [Browsable(true)]
        public override string BoardNameInternal
        {
            get
            {
                return base.BoardNameInternal;
            }
            set
            {
                base.BoardNameInternal = value;
            }
        }

        [Browsable(true)]
        public override string SerialNumberInternal
        {
            get
            {
                return base.SerialNumberInternal;
            }
            set
            {
                base.SerialNumberInternal = value;
            }
        }

        /// <summary>
        /// Automation entry for the board name. Every explicit member in this class repeats this
        /// pattern: marshal through m_STAInvoker when required, else act locally under
        /// AutomationFlag.
        /// </summary>
        string IPmDS1104Assignment.BoardName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The delegate is bound to this very accessor by its explicit-implementation
                    // metadata name, so Call re-enters this member. If the string stops matching
                    // the interface's full name, CreateDelegate throws ArgumentException at run
                    // time, not at compile time.
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<string> call =
                        (torneTec.Common.Automation.STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmDS1104Assignment.get_BoardName");
                    return m_STAInvoker.Call(call);
                }
                // The using block ends the flag when the read returns or throws. this.BoardName
                // reaches the class's ordinary member, not this explicit one, because explicit
                // implementations can't be reached through this, so there is no recursion.
                using (new AutomationFlag(true))
                {
                    return this.BoardName;
                }
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<string> call = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<string>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<string>), this, "torneTec.PlatformManagement.Automation.IPmDS1104Assignment.set_BoardName");
                    m_STAInvoker.Call(call, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // Configuration gate: the slot must hold an object[] of exactly two
                        // entries with a bool first. Only {false, some string} blocks the change,
                        // throwing InvalidOperationException with that string as the message.
                        // {true, anything}, {false, null}, a missing slot or any other shape lets
                        // the write go through.
                        object[] data = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                        if (((data != null) && (data.Length == 2)) && (data[0] is bool))
                        {
                            if (!((bool)data[0]))
                            {
                                string str = data[1] as string;
                                if (str != null)
                                {
                                    throw new InvalidOperationException(str);
                                }
                            }
                        }
                        this.BoardName = value;
                    }
                }
            }
        }

        /// <summary>
        /// Same marshal, flag and gate sequence as BoardName, here for the serial number as an int.
        /// </summary>
        int IPmDS1104Assignment.SerialNumber
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<int> call =
                        (torneTec.Common.Automation.STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<int>), this, "torneTec.PlatformManagement.Automation.IPmDS1104Assignment.get_SerialNumber");
                    return m_STAInvoker.Call(call);
                }
                using (new AutomationFlag(true))
                {
                    return this.SerialNumber;
                }
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<int> call = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<int>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<int>), this, "torneTec.PlatformManagement.Automation.IPmDS1104Assignment.set_SerialNumber");
                    m_STAInvoker.Call(call, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        object[] data = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                        if (((data != null) && (data.Length == 2)) && (data[0] is bool))
                        {
                            if (!((bool)data[0]))
                            {
                                string str = data[1] as string;
                                if (str != null)
                                {
                                    throw new InvalidOperationException(str);
                                }
                            }
                        }
                        this.SerialNumber = value;
                    }
                }
            }
        }

        /// <summary>
        /// Mode follows the identical pattern; the gate runs before the mode is written, so a
        /// blocked change leaves the old mode in place.
        /// </summary>
        AssignmentMode IPmDS1104Assignment.Mode
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.PlatformManagement.Automation.AssignmentMode> call =
                        (torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.PlatformManagement.Automation.AssignmentMode>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.PlatformManagement.Automation.AssignmentMode>), this, "torneTec.PlatformManagement.Automation.IPmDS1104Assignment.get_Mode");
                    return m_STAInvoker.Call(call);
                }
                using (new AutomationFlag(true))
                {
                    return this.Mode;
                }
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<torneTec.PlatformManagement.Automation.AssignmentMode> call
                        = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<torneTec.PlatformManagement.Automation.AssignmentMode>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<torneTec.PlatformManagement.Automation.AssignmentMode>), this, "torneTec.PlatformManagement.Automation.IPmDS1104Assignment.set_Mode");
                    m_STAInvoker.Call(call, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        object[] data = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                        if (((data != null) && (data.Length == 2)) && (data[0] is bool))
                        {
                            if (!((bool)data[0]))
                            {
                                string str = data[1] as string;
                                if (str != null)
                                {
                                    throw new InvalidOperationException(str);
                                }
                            }
                        }
                        this.Mode = value;
                    }
                }
            }
        }

        /// <summary>
        /// A query only, so there is no configuration gate; when marshalling is required, the Mode
        /// argument travels through Call as the delegate's parameter.
        /// </summary>
        bool IPmDS1104Assignment.SupportsAssignmentMode(torneTec.PlatformManagement.Automation.AssignmentMode Mode)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                torneTec.Common.Automation.STAInvoker.STACallWrapper<bool, torneTec.PlatformManagement.Automation.AssignmentMode> call =
                    (torneTec.Common.Automation.STAInvoker.STACallWrapper<bool, torneTec.PlatformManagement.Automation.AssignmentMode>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<bool, torneTec.PlatformManagement.Automation.AssignmentMode>), this, "torneTec.PlatformManagement.Automation.IPmDS1104Assignment.SupportsAssignmentMode");
                return m_STAInvoker.Call(call, Mode);
            }
            using (new AutomationFlag(true))
            {
                // Resolves to the class's ordinary SupportsAssignmentMode, not this explicit
                // method, so the call doesn't loop.
                return this.SupportsAssignmentMode(Mode);
            }
        }
    }
}
