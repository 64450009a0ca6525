/*
 * Presents read-only details of a DS1104 board to a property grid and to COM automation: processor
 * type and state, slave processor state, frequencies, board version and serial number. The
 * Internal overrides re-expose base values with Browsable(true) for the grid, and the explicit
 * IPmDS1104BoardDetails getters are the automation path. Each getter either hands itself to
 * m_STAInvoker as a delegate when it reports InvokeRequired, or reads the value inside an
 * AutomationFlag scope. No member here writes anything, so unlike the assignment and general
 * settings classes there is no configuration gate.
 */
using torneTec.Common.Automation;
using torneTec.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.Visualization;
using torneTec.Visualization.PropertyGrid;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace torneTec.PlatformObjects
{
    /// <summary>
    /// COM-visible with IPmDS1104BoardDetails as its default interface; the values themselves come
    /// from BoardDetailsBase.
    /// </summary>
    [ComDefaultInterface(typeof(IPmDS1104BoardDetails))]
    [ComVisible(true)]
    public class DS1104BoardDetails : torneTec.PlatformObjects.RDV.BoardDetailsBase, IPmDS1104BoardDetails
    {
        /// <summary>
        /// Per-instance invoker, consulted by every explicit getter below before it reads anything.
        /// </summary>
        private torneTec.Common.Automation.STAInvoker m_STAInvoker = new torneTec.Common.Automation.STAInvoker();

        /// <summary>
        /// Passes the platform to BoardDetailsBase and keeps no state of its own.
        /// </summary>
        public DS1104BoardDetails(DS1104Platform device) : base(device)
        {
        }

        /// <summary>
        /// Each Internal override here is getter-only and only adds Browsable(true), so the grid
        /// shows the base value as read-only.
        /// </summary>
        [Browsable(true)]
        public override string BoardVersionInternal
        {
            get
            {
                return base.BoardVersionInternal;
            }
        }

        [Browsable(true)]
        public override string BusFrequencyInternal
        {
            get
            {
                return base.BusFrequencyInternal;
            }
        }

        [Browsable(true)]
        public override string ProcessorFrequencyInternal
        {
            get
            {
                return base.ProcessorFrequencyInternal;
            }
        }

        [Browsable(true)]
        public override string ProcessorTypeInternal
        {
            get
            {
                return base.ProcessorTypeInternal;
            }
        }

        [Browsable(true)]
        public override string SerialNumberInternal
        {
            get
            {
                return base.SerialNumberInternal;
            }
        }

        /// <summary>
        /// On the grid side the state entries keep the automation ProcessorState enum type, unlike
        /// the string-typed frequency, version and serial entries.
        /// </summary>
        [Browsable(true)]
        public override torneTec.PlatformManagement.Automation.ProcessorState ProcessorStateInternal
        {
            get
            {
                return base.ProcessorStateInternal;
            }
        }

        [Browsable(true)]
        public override torneTec.PlatformManagement.Automation.ProcessorState SlaveProcessorStateInternal
        {
            get
            {
                return base.SlaveProcessorStateInternal;
            }
        }

        /// <summary>
        /// Automation read of the processor type. The delegate names this accessor by its full
        /// explicit-implementation name, so Call re-enters it; if that string doesn't match,
        /// CreateDelegate throws ArgumentException.
        /// </summary>
        string IPmDS1104BoardDetails.ProcessorType
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> call = (torneTec.Common.Automation.STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmDS1104BoardDetails.get_ProcessorType");
                    return m_STAInvoker.Call(call);
                }
                // this.ProcessorType is the class's ordinary member, because the explicit one
                // can't be reached through this; the flag ends when the using block exits.
                using (new AutomationFlag(true))
                {
                    return this.ProcessorType;
                }
            }
        }

        /// <summary>
        /// Same marshal-or-read sequence, returning the processor state enum.
        /// </summary>
        torneTec.PlatformManagement.Automation.ProcessorState IPmDS1104BoardDetails.ProcessorState
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.PlatformManagement.Automation.ProcessorState> call =
                        (torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.PlatformManagement.Automation.ProcessorState>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.PlatformManagement.Automation.ProcessorState>), this, "torneTec.PlatformManagement.Automation.IPmDS1104BoardDetails.get_ProcessorState");
                    return m_STAInvoker.Call(call);
                }
                using (new AutomationFlag(true))
                {
                    return this.ProcessorState;
                }
            }
        }

        /// <summary>
        /// The slave processor state follows the same pattern and reads SlaveProcessorState.
        /// </summary>
        torneTec.PlatformManagement.Automation.ProcessorState IPmDS1104BoardDetails.SlaveProcessorState
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.PlatformManagement.Automation.ProcessorState> call = (torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.PlatformManagement.Automation.ProcessorState>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.PlatformManagement.Automation.ProcessorState>), this, "torneTec.PlatformManagement.Automation.IPmDS1104BoardDetails.get_SlaveProcessorState");
                    return m_STAInvoker.Call(call);
                }
                using (new AutomationFlag(true))
                {
                    return this.SlaveProcessorState;
                }
            }
        }

        /// <summary>
        /// Automation reports the frequency as a double, while the grid-facing
        /// ProcessorFrequencyInternal is a string; each comes from its own base member.
        /// </summary>
        double IPmDS1104BoardDetails.ProcessorFrequency
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<double> call = (torneTec.Common.Automation.STAInvoker.STACallWrapper<double>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<double>), this, "torneTec.PlatformManagement.Automation.IPmDS1104BoardDetails.get_ProcessorFrequency");
                    return m_STAInvoker.Call(call);
                }
                using (new AutomationFlag(true))
                {
                    return this.ProcessorFrequency;
                }
            }
        }

        /// <summary>
        /// The serial number is an int for automation but a string for the grid.
        /// </summary>
        int IPmDS1104BoardDetails.SerialNumber
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<int> call = (torneTec.Common.Automation.STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<int>), this, "torneTec.PlatformManagement.Automation.IPmDS1104BoardDetails.get_SerialNumber");
                    return m_STAInvoker.Call(call);
                }
                using (new AutomationFlag(true))
                {
                    return this.SerialNumber;
                }
            }
        }

        /// <summary>
        /// The board version is a string on both sides.
        /// </summary>
        string IPmDS1104BoardDetails.BoardVersion
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> call = (torneTec.Common.Automation.STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmDS1104BoardDetails.get_BoardVersion");
                    return m_STAInvoker.Call(call);
                }
                using (new AutomationFlag(true))
                {
                    return this.BoardVersion;
                }
            }
        }

        /// <summary>
        /// The bus frequency is a double here and mirrors ProcessorFrequency.
        /// </summary>
        double IPmDS1104BoardDetails.BusFrequency
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<double> call = (torneTec.Common.Automation.STAInvoker.STACallWrapper<double>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<double>), this, "torneTec.PlatformManagement.Automation.IPmDS1104BoardDetails.get_BusFrequency");
                    return m_STAInvoker.Call(call);
                }
                using (new AutomationFlag(true))
                {
                    return this.BusFrequency;
                }
            }
        }
    }
}
