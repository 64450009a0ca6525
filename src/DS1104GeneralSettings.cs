/*
 * Holds DS1104 general settings for a property grid and COM automation. The overrides decide what
 * the grid shows: the online calibration start behavior is visible, while the variable observer
 * and online measurement observation switches are hidden and still handled by GeneralSettingsBase.
 * Automation reaches the start behavior through explicit IPmDS1104GeneralSettings members, which
 * marshal through m_STAInvoker when required. The setter refuses a change when the AppDomain's
 * ConfigurationAllowed slot says so. The support check is reachable through two interfaces, one
 * with that marshalling and one without.
 */
namespace torneTec.PlatformObjects
{
    using torneTec.Common.Automation;
    using torneTec.PlatformBase;
    using torneTec.PlatformBase.Messages;
    using torneTec.PlatformManagement;
    using torneTec.PlatformManagement.Automation;
    using torneTec.PlatformManagement.Automation.Internal;
    using torneTec.PlatformManagement.Foundation;
    using torneTec.PlatformManagement.PlatformObjects;
    using torneTec.Visualization;
    using torneTec.Visualization.PropertyGrid;
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// COM-visible with IPmDS1104GeneralSettings as its default interface;
    /// ExpandableObjectConverter lets the grid expand it.
    /// </summary>
    [ComVisible(true), ComDefaultInterface(typeof(IPmDS1104GeneralSettings)), TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class DS1104GeneralSettings : GeneralSettingsBase, IPmStartOnlineCalibrationBehaviorSettings, IRestrictEnumeration, IPmDS1104GeneralSettings
    {
        /// <summary>
        /// Invoker shared by the explicit IPmDS1104GeneralSettings members; the
        /// IPmStartOnlineCalibrationBehaviorSettings method doesn't use it.
        /// </summary>
        private torneTec.Common.Automation.STAInvoker m_STAInvoker = new torneTec.Common.Automation.STAInvoker();

        public DS1104GeneralSettings(DS1104Platform device) : base(device)
        {
        }

        /// <summary>
        /// The explicit setter below arrives here through this.StartOnlineCalibrationBehavior, so
        /// grid edits and automation writes both land in the base setter.
        /// </summary>
        [Browsable(true)]
        public override torneTec.PlatformManagement.Automation.OnlineCalibrationBehavior StartOnlineCalibrationBehavior
        {
            get
            {
                return base.StartOnlineCalibrationBehavior;
            }
            set
            {
                base.StartOnlineCalibrationBehavior = value;
            }
        }

        /// <summary>
        /// Browsable(false) hides this switch from the grid only; code can still read and write it.
        /// </summary>
        [Browsable(false)]
        public override bool EnableVariableObserver
        {
            get
            {
                return base.EnableVariableObserver;
            }
            set
            {
                base.EnableVariableObserver = value;
            }
        }

        /// <summary>
        /// Hidden from the grid in the same way.
        /// </summary>
        [Browsable(false)]
        public override bool EnableObserveMeasurementsOnline
        {
            get
            {
                return base.EnableObserveMeasurementsOnline;
            }
            set
            {
                base.EnableObserveMeasurementsOnline = value;
            }
        }

        torneTec.PlatformManagement.Automation.OnlineCalibrationBehavior IPmDS1104GeneralSettings.StartOnlineCalibrationBehavior
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The delegate is bound to this accessor by its full explicit name and is
                    // re-entered by Call; the string must match exactly or CreateDelegate throws
                    // ArgumentException.
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.PlatformManagement.Automation.OnlineCalibrationBehavior> call
                        = (torneTec.Common.Automation.STAInvoker.STACallWrapper<OnlineCalibrationBehavior>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<OnlineCalibrationBehavior>), this, "torneTec.PlatformManagement.Automation.IPmDS1104GeneralSettings.get_StartOnlineCalibrationBehavior");
                    return m_STAInvoker.Call(call);
                }
                using (new AutomationFlag(true))
                {
                    return this.StartOnlineCalibrationBehavior;
                }
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<torneTec.PlatformManagement.Automation.OnlineCalibrationBehavior> call
                        = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<OnlineCalibrationBehavior>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<OnlineCalibrationBehavior>), this, "torneTec.PlatformManagement.Automation.IPmDS1104GeneralSettings.set_StartOnlineCalibrationBehavior");
                    m_STAInvoker.Call(call, value);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // Gate: only an object[] of length 2 holding {false, string} blocks the
                        // write, throwing InvalidOperationException with that string. {true, ...},
                        // {false, null}, no slot or any other shape lets it through. Grid edits go
                        // through the public override and skip this check.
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
                        this.StartOnlineCalibrationBehavior = value;
                    }
                }
            }
        }

        /// <summary>
        /// Query path for automation: marshalled when required, then answered by the base
        /// implementation inside an AutomationFlag scope.
        /// </summary>
        bool IPmDS1104GeneralSettings.SupportsStartOnlineCalibrationBehavior(torneTec.PlatformManagement.Automation.OnlineCalibrationBehavior behavior)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                torneTec.Common.Automation.STAInvoker.STACallWrapper<bool, torneTec.PlatformManagement.Automation.OnlineCalibrationBehavior> call
                    = (torneTec.Common.Automation.STAInvoker.STACallWrapper<bool, OnlineCalibrationBehavior>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<bool, OnlineCalibrationBehavior>), this, "torneTec.PlatformManagement.Automation.IPmDS1104GeneralSettings.SupportsStartOnlineCalibrationBehavior");
                return m_STAInvoker.Call(call, behavior);
            }
            using (new AutomationFlag(true))
            {
                return base.SupportsStartOnlineCalibrationBehavior(behavior);
            }
        }

        /// <summary>
        /// Gives the same answer without the invoker or the flag, so it runs as-is on the caller's
        /// thread.
        /// </summary>
        bool IPmStartOnlineCalibrationBehaviorSettings.SupportsStartOnlineCalibrationBehavior(torneTec.PlatformManagement.Automation.OnlineCalibrationBehavior OnlineCalibBehavior)
        {
            return base.SupportsStartOnlineCalibrationBehavior(OnlineCalibBehavior);
        }

    }
}
