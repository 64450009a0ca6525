/*
 * Represents one board platform to the platform-management layer and to COM automation clients,
 * and maps its settings onto device properties. Grid-facing properties lazily create sub-objects
 * (settings, memory, board details, inventory, assignment, real-time application) and cache them
 * in fields. Each explicit IPmDS1104Platform member first checks m_STAInvoker; when a hand-off is
 * needed it re-invokes itself by name on the invoker's thread, otherwise it opens an
 * AutomationFlag scope and calls the matching public member. Device callbacks arrive through the
 * On* methods, which raise the matching .NET events and return FireEvent's result as the
 * callback's result. Register, AssignFromRegisterInfo and SetConnectionProperties write register
 * data into device properties, and m_RegisterInfo is shared between them, RegisterInfo and the
 * ConnectionType getter.
 */
using System;
using System.Collections;
using torneTec.InterfaceDefinitions.PlatformManagement;
using System.Collections.Generic;
using torneTec.InterfaceDefinitions.PlatformManagement.Automation5;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.Common.Messages.Interfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Properties;
using System.Runtime.InteropServices;
using Resources = torneTec.PlatformObjects.RDV.Resources.RDVResources;
using CommonResources = torneTec.PlatformObjects.Common.Resources.CommonResources;
using torneTec.PlatformObjects.RDV;
using torneTec.Visualization.PropertyGrid;
using torneTec.Visualization;
using System.Reflection;
using System.ComponentModel;
using torneTec.Common.Automation;
using torneTec.PlatformManagement.Foundation;

namespace torneTec.PlatformObjects
{
	/// <summary>
	/// Extension for the DS1104 platform device.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	[ComDefaultInterface(typeof(IPmDS1104Platform))]
	[ComVisible(true)]
	public class DS1104Platform : PhsPlatformBase, IMenuEntryCallback, IPmDS1104Platform,
		IPlatformCalibration, IPlatformMeasurement, IRTPEvents, IConnectionEvents, ICalibrationEvents, IMeasurementEvents,
		torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib.IRTPDeviceEvents,
		torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib.IConnectionDeviceEvents,
		torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib.ICalibrationDeviceEvents,
		torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib.IMeasurementDeviceEvents,
		IPlatformRegister, IFlashSupportingPlatform
	{
		/// <summary>
		/// Decides per call whether the current thread must hand work to another thread; every
		/// explicit COM member asks InvokeRequired before doing anything else.
		/// </summary>
		private STAInvoker m_STAInvoker = new STAInvoker();

		/// <summary>
		/// Static, so every instance reports the same value through GetSubModuleNumber.
		/// </summary>
		private static int m_siSubModuleNumber = 400;

		/// <summary>
		/// Cached sub-objects for the property grid and automation; each stays null until its
		/// property is first read, and is then reused for the life of the platform.
		/// </summary>
		private DS1104GeneralSettings m_generalSettings = null;
		private DS1104MemoryInfo m_memoryInfo = null;
		private DS1104BoardDetails m_boardDetails = null;
		private InventoryInformation m_inventoryInformation = null;
		private RealTimeApplication m_RealTimeApplication = null;
		/// <summary>
		/// Created only inside the Assignment getter, and only while the platform is not assignable
		/// and a controller exists.
		/// </summary>
		private DS1104Assignment m_DS1104Assignment = null;
		private AssignmentControllerBase m_assignmentController = null;

		public DS1104Platform() : base()
		{
			// Created before any property can be read, so AssignmentInfo and Assignment can rely
			// on a controller being present.
			m_assignmentController = new DS1104AssignmentController( this );
		}

		#region PlatformBase impl

		/// <summary>
		/// Called by framework to get wizard pages for intial configuration.
		/// </summary>
		/// <param name="purpose">intended purpose of the wizard pages.</param>
		/// <param name="commandID">platform command id. This identifies the platform command to use in context in <paramref name="purpose"/>.</param>
		/// <returns>Wizard pages for initial configuration.</returns>
		public override object[] ProvideWizardPages(WizardPurpose purpose, int commandID)
		{
			// Only the Initialize purpose yields pages, the assignment object followed by a new
			// configure page; any other purpose yields null. In assignable mode the Assignment
			// getter returns null (or throws when automated), so the first array element can be
			// null.
			if( purpose == WizardPurpose.Initialize )
				return new object[] { this.Assignment, new DS1104PlatformConfigure( this ) };
			return null;
		}

		protected override Guid GetDeviceGuid()
		{
			// The Guid constructor accepts this parenthesised form; the value is fixed, so every
			// instance reports the same device identity.
			return new Guid("(CABF3B23-0F11-41a3-84A9-18E99D5AD32C)");
		}

		protected override int GetSubModuleNumber()
		{
			return m_siSubModuleNumber;
		}

		[Browsable(false)]
		public override PlatformType ProvidedPlatformType
		{
			get { return PlatformType.DS1104; }
		}

		/// <summary>
		/// Overridden only to attach Browsable(true) so the grid shows it; the value still comes
		/// from the base class.
		/// </summary>
		[Browsable(true)]
		public override String ActiveVariableDescriptionInternal
		{
			get
			{
				return base.ActiveVariableDescriptionInternal;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Shown read-only in the grid, so changes come from automation or code rather than the
		/// grid.
		/// </summary>
		[LocalizableDisplayName("IDS_DISPLAY_NAME_CONNECTION_TYPE", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
		[LocalizableDescription("IDS_DESCRIPTION_CONNECTION_TYPE", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
		[LocalizableCategory("IDS_CATEGORY_CONNECTION_SETTINGS", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase", 17000)]
		[SortOrder(17500)]
		[ReadOnly(true)]
		[HelpID( 50405376 )]
		public InterfaceConnectionType ConnectionType
		{
			get 
			{
				try
				{
					// When register info exists its integer connection type is cast straight to
					// the enum; unregistered platforms report COM.
					if(RegisterInfo != null)
						return (InterfaceConnectionType)RegisterInfo.ConnectionType;

					return (InterfaceConnectionType)torneTec.PlatformManagement.Automation.CDS_CONNECTIONTYPE.CntCOM;
				}
				catch (Exception ex)
				{
					// Interactive callers never see the exception; they fall through to the COM
					// default below, while automated callers get it rethrown.
					if(IsAutomated)
					{
						throw ex;
					}
				}
				return (InterfaceConnectionType)torneTec.PlatformManagement.Automation.CDS_CONNECTIONTYPE.CntCOM;
			}
			set 
			{
				// The connected check throws inside this try, so an interactive caller changing
				// the type while connected gets a silent no-op; only an automated caller sees the
				// COMException.
				try
				{
						// do NOT allow changes while the platform is connected
					if(ConnectionState == ConnectionState.Connected)
						throw new System.Runtime.InteropServices.COMException("Can't change Property while Device is connected.");

					// get the .NET values
					switch((torneTec.PlatformManagement.Automation.CDS_CONNECTIONTYPE)value)
					{
						case CDS_CONNECTIONTYPE.CntCOM:
							SetDevicePropertyValue("DeviceConnection",torneTec.Common.InterfaceDefinitions.DeviceInterfacesEnums.DeviceConnectionType.DEVICECONNTYPE_COM);
							break;
						case CDS_CONNECTIONTYPE.CntPCI:
							SetDevicePropertyValue("DeviceConnection",torneTec.Common.InterfaceDefinitions.DeviceInterfacesEnums.DeviceConnectionType.DEVICECONNTYPE_PCI);
							break;
					}
				}
				catch (Exception ex)
				{
					if(IsAutomated)
					{
						throw ex;
					}
				}
			}
		}

		/// <summary>
		/// Overridden only to hide the property from the grid; the value comes from the base class,
		/// and the COM DisplayName member returns it through this override.
		/// </summary>
		[Browsable(false)]
		public override string DisplayName
		{
			get
			{
				return base.DisplayName;
			}
		}

		[Browsable(true)]
		public override String TypeInternal
		{
			get
			{
				return base.TypeInternal;
			}
		}

		[LocalizableCategory("IDS_CATEGORY_GENERAL_SETTINGS", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase", -10000)]
		public IPmDS1104GeneralSettings GeneralSettings
		{
			// Returns null in assignable mode for interactive callers and throws for automated
			// ones; otherwise creates the object once. A cached instance is kept but not returned
			// while the platform is assignable.
			get
			{
				// no GeneralSettings if the platform is assignable
				if(!IsAssignablePlatform)
				{
					// create property grid objects only after real platform has been set
					if(m_generalSettings == null)
						m_generalSettings = new DS1104GeneralSettings(this);
				}
				else
				{
					// no property grid in 'assignable' mode
					if(IsAutomated)
						throw new System.Runtime.InteropServices.COMException(Resources.IDS_PROPERTY_NOT_AVAILABLE);

					return null;
				}

				return m_generalSettings;
			}
		}

		[LocalizableCategory("IDS_CATEGORY_MEMORY", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase", 18000)]
		public IPmDS1104MemoryInfo MemoryInfo
		{
			// Created regardless of assignable mode or connection state, unlike GeneralSettings
			// and Assignment.
			get
			{
				// create all sub-PO's always
				if(m_memoryInfo == null)
					m_memoryInfo = new DS1104MemoryInfo(this);
			
				return m_memoryInfo;
			}
		}

		[LocalizableCategory("IDS_CATEGORY_BOARD_DETAILS", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase", 19000)]
		public IPmDS1104BoardDetails BoardDetails
		{
			get
			{
				// create all sub-PO's always
				if(m_boardDetails == null)
					m_boardDetails = new DS1104BoardDetails(this);
			
				return m_boardDetails;		
			}
		}

		[LocalizableCategory("IDS_CATEGORY_VERSION", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase", 13000)]
		public IPmInventoryInformation InventoryInformation
		{
			get
			{
				// Device is cast with "as", so a device lacking the version-stream interface
				// passes null to the constructor. If construction throws, the field stays null,
				// interactive callers get null, and the next read tries again.
				try
				{
					if(m_inventoryInformation == null)
						m_inventoryInformation = new InventoryInformation((Device as torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib.IDeviceVersionStream));
				}
				catch (Exception ex)
				{
					if(IsAutomated)
					{
						throw ex;
					}
				}
				return m_inventoryInformation;
			}
		}

		[LocalizableDisplayName("IDS_DISPLAY_NAME_ASSIGNMENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
		[LocalizableDescription("IDS_DESCRIPTION_ASSIGNMENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
		[LocalizableCategory("IDS_CATEGORY_ASSIGNMENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase", 20000)]
		[HelpID( 50405381 )]
		public IPmDS1104Assignment Assignment
		{
			// Same mode rule as GeneralSettings, with the extra requirement that the controller
			// exists before the assignment object is built around it.
			get
			{
				// no Assignment if the platform is assignable
				if(!IsAssignablePlatform)
				{
					// create property grid objects only after real platform has been set
					if(m_DS1104Assignment == null && m_assignmentController != null)
						m_DS1104Assignment = new DS1104Assignment( m_assignmentController );
				}
				else
				{
					// no property grid in 'assignable' mode
					if(IsAutomated)
						throw new System.Runtime.InteropServices.COMException(Resources.IDS_PROPERTY_NOT_AVAILABLE);

					return null;		
				}

				return m_DS1104Assignment;
			}
		}

		[LocalizableCategory("IDS_CATEGORY_REALTIME_APPLICATION", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase", 16000)]
		[LocalizableDescription("IDS_DESCRIPTION_REALTIME_APPLICATION", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
		[LocalizableDisplayName("IDS_DISPLAY_NAME_REALTIME_APPLICATION", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
		[HelpID( 50405377 )]
		[Browsable(true)]
		public IPmRealTimeApplication RealTimeApplicationInternal
		{
			// Grid variant with no state checks; it shares m_RealTimeApplication with
			// RealTimeApplication, so both properties hand out the same instance once it exists.
			get
			{
				if(m_RealTimeApplication == null)
					m_RealTimeApplication = new RealTimeApplication(this);

				return m_RealTimeApplication;
			}
		}

		[Browsable(false)]
		public IPmRealTimeApplication RealTimeApplication
		{
			// Automation variant: throws whenever the board is disconnected or unplugged, whatever
			// the automation state, and returns null unless the processor is Loaded or Started.
			// GetProcessorState may be queried twice, once per comparison.
			get
			{
				// check for connection state
				if(ConnectionState == ConnectionState.Disconnected || PlugState == PlugState.Unplugged)
					throw new System.Runtime.InteropServices.COMException(Resources.IDS_PROPERTY_NOT_AVAILABLE);

				if(GetProcessorState() == ProcessorState.Loaded || GetProcessorState() == ProcessorState.Started)
				{
					// create all sub-PO's always
					if(m_RealTimeApplication == null)
						m_RealTimeApplication = new RealTimeApplication(this);
			
					return m_RealTimeApplication;
				}
				else
					return null;
			}
		}

		#region properties to call through COM

		/// <summary>
		/// Pattern shared by every explicit member below: when a hand-off is needed, a delegate is
		/// bound to this object by the explicit implementation's full name
		/// ("namespace.interface.get_X") and run by the invoker, which re-enters this same member
		/// on the other thread where no hand-off is needed. Renaming the interface, namespace or
		/// member breaks only the string, and Delegate.CreateDelegate then throws at run time.
		/// </summary>
		IPmDS1104MemoryInfo IPmDS1104Platform.MemoryInfo
		{
			get 
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<IPmDS1104MemoryInfo> stawrapper =
						(STAInvoker.STACallWrapper<IPmDS1104MemoryInfo>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmDS1104MemoryInfo>), this,
																"torneTec.PlatformManagement.Automation.IPmDS1104Platform.get_MemoryInfo");

					return m_STAInvoker.Call<IPmDS1104MemoryInfo>(stawrapper);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return MemoryInfo;
					}
				}
			}
		}

		IPmDS1104BoardDetails IPmDS1104Platform.BoardDetails
		{
			get 
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<IPmDS1104BoardDetails> stawrapper =
						(STAInvoker.STACallWrapper<IPmDS1104BoardDetails>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmDS1104BoardDetails>), this,
																"torneTec.PlatformManagement.Automation.IPmDS1104Platform.get_BoardDetails");

					return m_STAInvoker.Call<IPmDS1104BoardDetails>(stawrapper);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return BoardDetails;
					}
				}
			}
		}

		IPmDS1104GeneralSettings IPmDS1104Platform.GeneralSettings
		{
			get 
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<IPmDS1104GeneralSettings> stawrapper =
						(STAInvoker.STACallWrapper<IPmDS1104GeneralSettings>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmDS1104GeneralSettings>), this,
																"torneTec.PlatformManagement.Automation.IPmDS1104Platform.get_GeneralSettings");

					return m_STAInvoker.Call<IPmDS1104GeneralSettings>(stawrapper);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return GeneralSettings;
					}
				}
			}
		}

		IPmDS1104Assignment IPmDS1104Platform.Assignment
		{
			get 
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<IPmDS1104Assignment> stawrapper =
						(STAInvoker.STACallWrapper<IPmDS1104Assignment>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmDS1104Assignment>), this,
																"torneTec.PlatformManagement.Automation.IPmDS1104Platform.get_Assignment");

					return m_STAInvoker.Call<IPmDS1104Assignment>(stawrapper);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return Assignment;
					}
				}
			}
		}

		/// <summary>
		/// Goes to base.Name directly, so no override in this class takes part.
		/// </summary>
		string IPmDS1104Platform.Name
		{
			get 
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<System.String> stawrapper =
						(STAInvoker.STACallWrapper<System.String>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<System.String>), this,
																"torneTec.PlatformManagement.Automation.IPmDS1104Platform.get_Name");

					return m_STAInvoker.Call<System.String>(stawrapper);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return base.Name;
					}
				}
			}
		}

		/// <summary>
		/// Reaches base.DisplayName through the grid-hidden override above.
		/// </summary>
		string IPmDS1104Platform.DisplayName
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<System.String> stawrapper =
						(STAInvoker.STACallWrapper<System.String>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<System.String>), this,
																"torneTec.PlatformManagement.Automation.IPmDS1104Platform.get_DisplayName");

					return m_STAInvoker.Call<System.String>(stawrapper);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return DisplayName;
					}
				}
			}
		}

		string IPmDS1104Platform.UniqueName
		{
			get 
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<System.String> stawrapper =
						(STAInvoker.STACallWrapper<System.String>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<System.String>), this,
																"torneTec.PlatformManagement.Automation.IPmDS1104Platform.get_UniqueName");

					return m_STAInvoker.Call<System.String>(stawrapper);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return UniqueName;
					}
				}
			}
		}

		/// <summary>
		/// Returns IsAssignable, the counterpart of the IsAssignablePlatform check that hides
		/// GeneralSettings and Assignment.
		/// </summary>
		bool IPmDS1104Platform.IsAssignable
		{
			get 
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<System.Boolean> stawrapper =
						(STAInvoker.STACallWrapper<System.Boolean>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<System.Boolean>), this,
																"torneTec.PlatformManagement.Automation.IPmDS1104Platform.get_IsAssignable");

					return m_STAInvoker.Call<System.Boolean>(stawrapper);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return IsAssignable;
					}
				}
			}
		}

		/// <summary>
		/// The same ConnectionState that blocks ConnectionType changes and RealTimeApplication
		/// reads.
		/// </summary>
		ConnectionState IPmDS1104Platform.ConnectionState
		{
			get 
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<ConnectionState> stawrapper =
						(STAInvoker.STACallWrapper<ConnectionState>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<ConnectionState>), this,
																"torneTec.PlatformManagement.Automation.IPmDS1104Platform.get_ConnectionState");

					return m_STAInvoker.Call<ConnectionState>(stawrapper);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return ConnectionState;
					}
				}
			}
		}

		Capabilities IPmDS1104Platform.Capabilities
		{
			get 
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<Capabilities> stawrapper =
						(STAInvoker.STACallWrapper<Capabilities>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<Capabilities>), this,
																"torneTec.PlatformManagement.Automation.IPmDS1104Platform.get_Capabilities");

					return m_STAInvoker.Call<Capabilities>(stawrapper);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return base.Capabilities;
					}
				}
			}
		}

		PlatformType IPmDS1104Platform.Type
		{
			get 
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<PlatformType> stawrapper =
						(STAInvoker.STACallWrapper<PlatformType>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<PlatformType>), this,
																"torneTec.PlatformManagement.Automation.IPmDS1104Platform.get_Type");

					return m_STAInvoker.Call<PlatformType>(stawrapper);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return base.Type;
					}
				}
			}
		}

		PlatformCalibrationState IPmDS1104Platform.CalibrationState
		{
			get 
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<PlatformCalibrationState> stawrapper =
						(STAInvoker.STACallWrapper<PlatformCalibrationState>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<PlatformCalibrationState>), this,
																"torneTec.PlatformManagement.Automation.IPmDS1104Platform.get_CalibrationState");

					return m_STAInvoker.Call<PlatformCalibrationState>(stawrapper);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return CalibrationState;
					}
				}
			}
		}

		PlatformProposedCalibrationState IPmDS1104Platform.ProposedCalibrationState
		{
			get 
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<PlatformProposedCalibrationState> stawrapper =
						(STAInvoker.STACallWrapper<PlatformProposedCalibrationState>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<PlatformProposedCalibrationState>), this,
																"torneTec.PlatformManagement.Automation.IPmDS1104Platform.get_ProposedCalibrationState");

					return m_STAInvoker.Call<PlatformProposedCalibrationState>(stawrapper);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return ProposedCalibrationState;
					}
				}
			}
		}

		IPmInventoryInformation IPmDS1104Platform.InventoryInformation
		{
			get 
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<IPmInventoryInformation> stawrapper =
						(STAInvoker.STACallWrapper<IPmInventoryInformation>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmInventoryInformation>), this,
																"torneTec.PlatformManagement.Automation.IPmDS1104Platform.get_InventoryInformation");

					return m_STAInvoker.Call<IPmInventoryInformation>(stawrapper);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return InventoryInformation;
					}
				}
			}
		}

		MeasurementState IPmDS1104Platform.MeasurementState
		{
			get 
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<MeasurementState> stawrapper =
						(STAInvoker.STACallWrapper<MeasurementState>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<MeasurementState>), this,
																"torneTec.PlatformManagement.Automation.IPmDS1104Platform.get_MeasurementState");

					return m_STAInvoker.Call<MeasurementState>(stawrapper);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return MeasurementState;
					}
				}
			}
		}

		/// <summary>
		/// Forwards to the checked RealTimeApplication, so COM callers get an exception when
		/// disconnected and null when no application is loaded or running.
		/// </summary>
		IPmRealTimeApplication IPmDS1104Platform.RealTimeApplication
		{
			get 
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<IPmRealTimeApplication> stawrapper =
						(STAInvoker.STACallWrapper<IPmRealTimeApplication>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmRealTimeApplication>), this,
																"torneTec.PlatformManagement.Automation.IPmDS1104Platform.get_RealTimeApplication");

					return m_STAInvoker.Call<IPmRealTimeApplication>(stawrapper);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return RealTimeApplication;
					}
				}
			}
		}

		object IPmDS1104Platform.VariableDescriptions
		{
			get 
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<object> stawrapper =
						(STAInvoker.STACallWrapper<object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<object>), this,
																"torneTec.PlatformManagement.Automation.IPmDS1104Platform.get_VariableDescriptions");

					return m_STAInvoker.Call<object>(stawrapper);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return VariableDescriptions;
					}
				}
			}
		}

		object IPmDS1104Platform.ActiveVariableDescription
		{
			get 
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<object> stawrapper =
						(STAInvoker.STACallWrapper<object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<object>), this,
																"torneTec.PlatformManagement.Automation.IPmDS1104Platform.get_ActiveVariableDescription");

					return m_STAInvoker.Call<object>(stawrapper);
				}
				else
				{
					using (new AutomationFlag(true))
					{
						return ActiveVariableDescription;
					}
				}
			}
		}

		
		/// <summary>
		/// Void members use STACallWrapperVoid, so the invoker's Call returns nothing; any
		/// exception from StopRTP goes to the caller.
		/// </summary>
		void IPmDS1104Platform.StopRTP()
		{
			if (m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapperVoid stawrapper =
					(STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this,
											"torneTec.PlatformManagement.Automation.IPmDS1104Platform.StopRTP");

				m_STAInvoker.Call(stawrapper);
			}
			else
			{
				using (new AutomationFlag(true))
				{
					StopRTP();
				}
			}
		}

		Boolean IPmDS1104Platform.CanStartMeasurement()
		{
			if (m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapper<System.Boolean> stawrapper =
					(STAInvoker.STACallWrapper<System.Boolean>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<System.Boolean>), this,
															"torneTec.PlatformManagement.Automation.IPmDS1104Platform.CanStartMeasurement");

				return m_STAInvoker.Call<System.Boolean>(stawrapper);
			}
			else
			{
				using (new AutomationFlag(true))
				{
					return CanStartMeasurement();
				}
			}
		}

		Boolean IPmDS1104Platform.CanStopMeasurement()
		{
			if (m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapper<System.Boolean> stawrapper =
					(STAInvoker.STACallWrapper<System.Boolean>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<System.Boolean>), this,
															"torneTec.PlatformManagement.Automation.IPmDS1104Platform.CanStopMeasurement");

				return m_STAInvoker.Call<System.Boolean>(stawrapper);
			}
			else
			{
				using (new AutomationFlag(true))
				{
					return CanStopMeasurement();
				}
			}
		}

		void IPmDS1104Platform.StartMeasurement()
		{
			if (m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapperVoid stawrapper =
					(STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.PlatformManagement.Automation.IPmDS1104Platform.StartMeasurement");

				m_STAInvoker.Call(stawrapper);
			}
			else
			{
				using (new AutomationFlag(true))
				{
					StartMeasurement();
				}
			}
		}

		void IPmDS1104Platform.StopMeasurement()
		{
			if (m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapperVoid stawrapper =
					(STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.PlatformManagement.Automation.IPmDS1104Platform.StopMeasurement");

				m_STAInvoker.Call(stawrapper);
			}
			else
			{
				using (new AutomationFlag(true))
				{
					StopMeasurement();
				}
			}
		}

		void IPmDS1104Platform.Connect()
		{
			if (m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapperVoid stawrapper =
					(STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.PlatformManagement.Automation.IPmDS1104Platform.Connect");

				m_STAInvoker.Call(stawrapper);
			}
			else
			{
				using (new AutomationFlag(true))
				{
					Connect();
				}
			}
		}

		void IPmDS1104Platform.Disconnect()
		{
			if (m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapperVoid stawrapper =
					(STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.PlatformManagement.Automation.IPmDS1104Platform.Disconnect");

				m_STAInvoker.Call(stawrapper);
			}
			else
			{
				using (new AutomationFlag(true))
				{
					Disconnect();
				}
			}
		}

		void IPmDS1104Platform.ClearCompleteFlash()
		{
			if (m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapperVoid stawrapper =
					(STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.PlatformManagement.Automation.IPmDS1104Platform.ClearCompleteFlash");

				m_STAInvoker.Call(stawrapper);
			}
			else
			{
				using (new AutomationFlag(true))
				{
					ClearCompleteFlash();
				}
			}
		}

		/// <summary>
		/// One-argument variant: the path travels as the invoker's call argument and comes back as
		/// the parameter when this member is re-entered.
		/// </summary>
		void IPmDS1104Platform.LoadRealTimeApplicationToFlash(string ApplicationFullPath)
		{
			if (m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapperVoid<string> stawrapper =
					(STAInvoker.STACallWrapperVoid<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<string>), this,
													"torneTec.PlatformManagement.Automation.IPmDS1104Platform.LoadRealTimeApplicationToFlash");

				m_STAInvoker.Call<string>(stawrapper, ApplicationFullPath);
			}
			else
			{
				using (new AutomationFlag(true))
				{
					LoadRealTimeApplicationToFlash(ApplicationFullPath);
				}
			}

		}

		Boolean IPmDS1104Platform.CanStartOnlineCalibration()
		{
			if (m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapper<Boolean> stawrapper =
					(STAInvoker.STACallWrapper<Boolean>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<Boolean>), this,
												"torneTec.PlatformManagement.Automation.IPmDS1104Platform.CanStartOnlineCalibration");

				return m_STAInvoker.Call<Boolean>(stawrapper);

			}
			else
			{
				using (new AutomationFlag(true))
				{
					return CanStartOnlineCalibration();
				}
			}
		}

		Boolean IPmDS1104Platform.CanStopOnlineCalibration()
		{
			if (m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapper<Boolean> stawrapper =
					(STAInvoker.STACallWrapper<Boolean>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<Boolean>), this,
												"torneTec.PlatformManagement.Automation.IPmDS1104Platform.CanStopOnlineCalibration");

				return m_STAInvoker.Call<Boolean>(stawrapper);

			}
			else
			{
				using (new AutomationFlag(true))
				{
					return CanStopOnlineCalibration();
				}
			}
		}

		void IPmDS1104Platform.StartOnlineCalibration()
		{
			if (m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapperVoid stawrapper =
					(STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.PlatformManagement.Automation.IPmDS1104Platform.StartOnlineCalibration");

				m_STAInvoker.Call(stawrapper);
			}
			else
			{
				using (new AutomationFlag(true))
				{
					StartOnlineCalibration();
				}
			}

		}

		void IPmDS1104Platform.StopOnlineCalibration()
		{
			if (m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapperVoid stawrapper =
					(STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this,
											"torneTec.PlatformManagement.Automation.IPmDS1104Platform.StopOnlineCalibration");

				m_STAInvoker.Call(stawrapper);
			}
			else
			{
				using (new AutomationFlag(true))
				{
					StopOnlineCalibration();
				}
			}
		}

		/// <summary>
		/// Same one-argument hand-off as LoadRealTimeApplicationToFlash, forwarding the path to
		/// LoadRealtimeApplication.
		/// </summary>
		void IPmDS1104Platform.LoadRealtimeApplication(string ApplicationFullPath)
		{
			if (m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapperVoid<string> stawrapper =
					(STAInvoker.STACallWrapperVoid<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<string>), this,
													"torneTec.PlatformManagement.Automation.IPmDS1104Platform.LoadRealtimeApplication");

				m_STAInvoker.Call<string>(stawrapper, ApplicationFullPath);
			}
			else
			{
				using (new AutomationFlag(true))
				{
					LoadRealtimeApplication(ApplicationFullPath);
				}
			}
		}
		
		#endregion
		#endregion

		#region Events for publishing

		/// <summary>
		/// Raised from OnRealTimeApplication* with the application details the device supplies.
		/// </summary>
		public event System.EventHandler<RTPEventArgs> RealTimeApplicationLoaded;
		public event System.EventHandler<RTPEventArgs> RealTimeApplicationStarted;
		public event System.EventHandler<RTPEventArgs> RealTimeApplicationStopped;
		public event System.EventHandler<RTPEventArgs> RealTimeApplicationUnloaded;

		/// <summary>
		/// Connection and plug-state notifications, raised from the matching On* callbacks with
		/// plain EventArgs.
		/// </summary>
		public event System.EventHandler<System.EventArgs> PlatformConnected;
		public event System.EventHandler<System.EventArgs> PlatformDisconnected;
		public event System.EventHandler<System.EventArgs> PlatformPlugged;
		public event System.EventHandler<System.EventArgs> PlatformUnplugged;

		/// <summary>
		/// Online-calibration lifecycle: Starting, then Started, or StartingFailed, and finally
		/// Stopped.
		/// </summary>
		public event System.EventHandler<System.EventArgs> PlatformOnlineCalibrationStarted;
		public event System.EventHandler<System.EventArgs> PlatformOnlineCalibrationStarting;
		public event System.EventHandler<System.EventArgs> PlatformOnlineCalibrationStartingFailed;
		public event System.EventHandler<System.EventArgs> PlatformOnlineCalibrationStopped;

		/// <summary>
		/// Measurement lifecycle, plus DataLost for data reported as lost during a measurement.
		/// </summary>
		public event System.EventHandler<System.EventArgs> PlatformMeasurementDataLost;
		public event System.EventHandler<System.EventArgs> PlatformMeasurementStarted;
		public event System.EventHandler<System.EventArgs> PlatformMeasurementStarting;
		public event System.EventHandler<System.EventArgs> PlatformMeasurementStartingFailed;
		public event System.EventHandler<System.EventArgs> PlatformMeasurementStopped;

		#endregion

		#region Internal event methods
		/// <summary>
		/// Device callback: passes the event and the application name, path, date and in-flash flag
		/// to FireRealTimeEvent, and returns its result to the device as the callback result.
		/// </summary>
		public int OnRealTimeApplicationLoaded(string realTimeApplicationName, string realTimeApplicationPath, object realTimeApplicationDate, bool realTimeApplicationInFlash)
		{
			return FireRealTimeEvent(RealTimeApplicationLoaded, realTimeApplicationName, realTimeApplicationPath, realTimeApplicationDate, realTimeApplicationInFlash);
		}

		public int OnRealTimeApplicationStarted(string realTimeApplicationName, string realTimeApplicationPath, object realTimeApplicationDate, bool realTimeApplicationInFlash)
		{
			return FireRealTimeEvent(RealTimeApplicationStarted, realTimeApplicationName, realTimeApplicationPath, realTimeApplicationDate, realTimeApplicationInFlash);
		}

		public int OnRealTimeApplicationStopped(string realTimeApplicationName, string realTimeApplicationPath, object realTimeApplicationDate, bool realTimeApplicationInFlash)
		{
			return FireRealTimeEvent(RealTimeApplicationStopped, realTimeApplicationName, realTimeApplicationPath, realTimeApplicationDate, realTimeApplicationInFlash);
		}

		public int OnRealTimeApplicationUnloaded(string realTimeApplicationName, string realTimeApplicationPath, object realTimeApplicationDate, bool realTimeApplicationInFlash)
		{
			return FireRealTimeEvent(RealTimeApplicationUnloaded, realTimeApplicationName, realTimeApplicationPath, realTimeApplicationDate, realTimeApplicationInFlash);
		}

			// connection events
		public int OnPlatformConnected()
		{
			return FireEvent(PlatformConnected);
		}

		public int OnPlatformDisconnected()
		{
			return FireEvent(PlatformDisconnected);
		}

		public int OnPlatformPlugged()
		{
			return FireEvent(PlatformPlugged);
		}

		public int OnPlatformUnplugged()
		{
			return FireEvent(PlatformUnplugged);
		}

			// calibration events
		public int OnPlatformOnlineCalibrationStarted()
		{
			return FireEvent(PlatformOnlineCalibrationStarted);
		}

		public int OnPlatformOnlineCalibrationStarting()
		{
			return FireEvent(PlatformOnlineCalibrationStarting);
		}

		public int OnPlatformOnlineCalibrationStartingFailed()
		{
			return FireEvent(PlatformOnlineCalibrationStartingFailed);
		}

		public int OnPlatformOnlineCalibrationStopped()
		{
			return FireEvent(PlatformOnlineCalibrationStopped);
		}

			// Measurement events
		public int OnPlatformMeasurementDataLost()
		{
			return FireEvent(PlatformMeasurementDataLost);
		}

		public int OnPlatformMeasurementStarted()
		{
			return FireEvent(PlatformMeasurementStarted);
		}

		public int OnPlatformMeasurementStarting()
		{
			return FireEvent(PlatformMeasurementStarting);
		}

		public int OnPlatformMeasurementStartingFailed()
		{
			return FireEvent(PlatformMeasurementStartingFailed);
		}

		public int OnPlatformMeasurementStopped()
		{
			return FireEvent(PlatformMeasurementStopped);
		}
	
		#endregion

		/// <summary>
		/// Refreshes grid rows only for sub-objects that already exist. For example,
		/// "LoadedApplication" refreshes FullPath and Name, and "LoadedApplicationDate" refreshes
		/// the build date. ProcessorStatus triggers the processor-state refresh only once board
		/// details have been created. Always returns 0.
		/// </summary>
		public override int OnSingleDevicePropertyChanged( String propertyName )
		{
			if(m_RealTimeApplication != null) 
			{
				switch(propertyName)
				{
					case "LoadedApplication":
						m_RealTimeApplication.UpdateGridProperty("FullPath");
						m_RealTimeApplication.UpdateGridProperty("Name");
						break;

					case "LoadedApplicationDate":
						m_RealTimeApplication.UpdateGridProperty("BuildDateTimeInternal");
						break;
				}
			}
		
			if(m_boardDetails != null) 
			{
				if(propertyName == "ProcessorStatus")
				{
					// Update property grid
					OnProcessorStateChanged();
				}	
				else if(propertyName == "SlaveProcessorStatus")
					m_boardDetails.UpdateGridProperty("SlaveProcessorStateInternal");
			}

			return 0;
		}
		#region IPlatformRegister Members

		[Browsable(false)]
		public override torneTec.InterfaceDefinitions.PlatformManagement.Assignment.IAssignmentInfo AssignmentInfo
		{
			get
			{
				// Builds a new object on each read from the controller's current mode and a facade
				// over the controller, so callers get a snapshot and writing to it does not change
				// the platform.
				return new torneTec.PlatformManagement.PlatformObjects.AssignmentInfo( m_assignmentController.AssignmentMode, new RDV.PlatformRegisterInfoFacade( m_assignmentController ) );
			}
			set
			{
				// A null value is ignored; otherwise the info is converted to register form and
				// applied with its own mode.
				if( value != null )
				{
					IPlatformRegisterInfo registerInfo = torneTec.PlatformManagement.Foundation.PlatformRegisterInfo.Create( value );
					AssignFromRegisterInfo( value.Mode, registerInfo );
				}
			}
		}

		/// <summary>
		/// Writes the five register properties in order. A null info stores serial -1, empty
		/// strings and zeros. A serial such as "1234" is stored as 1234, and an unparsable one such
		/// as "A12" as 0, since TryParse yields 0 on failure.
		/// </summary>
		void IPlatformRegister.Register(IPlatformRegisterInfo registerInfo)
		{
			// save properties in platform
			int iSerialNumber;
			if(registerInfo != null)
				Int32.TryParse(registerInfo.SerialNumber, out iSerialNumber);
			else
				iSerialNumber= -1;
			SetDevicePropertyValue("RegisterSerialNumber", iSerialNumber);

			string sBoardName = registerInfo != null ? registerInfo.BoardName : "";
			SetDevicePropertyValue("RegisterBoardName", sBoardName);

			int iPortAddress = registerInfo != null ? (int)registerInfo.PortAddress : 0;
			SetDevicePropertyValue("RegisterPortAddress", iPortAddress);

			string sIPAddress = registerInfo != null ? registerInfo.IPAddress : "";
			SetDevicePropertyValue("RegisterIPAddress", sIPAddress);

			int iConnectionType = registerInfo != null ? (int)registerInfo.ConnectionType : 0;
			SetDevicePropertyValue("RegisterConnectionType", iConnectionType);

			// ProcessorName is copied only when the configuration has that key; otherwise the
			// current processor name stays unchanged.
			if( registerInfo != null )
			{
				if( registerInfo.Configuration.ContainsKey( "ProcessorName" ) )
				{
					SetProperty( PlatformProperty.ProcessorName, registerInfo.Configuration[ "ProcessorName" ] );
				}
			}
			
			// hang on to the register info
			m_RegisterInfo = registerInfo;
		}

		[Browsable(false)]
		public IPlatformRegisterInfo RegisterInfo
		{
			get
			{
				return m_RegisterInfo;
			}
		}

		#endregion

		#region AssignmentControllerUser Members

		/// <summary>
		/// Called when the assignment was imported or loaded.
		/// Switches to assigned or unassigned mode according to <paramref name="registerInfo"/>, the platform register may be changed.
		/// </summary>
		/// <param name="registerInfo">The register info to restore.</param>
		public override void AssignFromRegisterInfo(AssignmentMode mode, IPlatformRegisterInfo registerInfo)
		{
			// A null argument falls back to the stored register info, and when both are null
			// nothing changes, not even the mode.
			IPlatformRegisterInfo info = registerInfo != null ? registerInfo : m_RegisterInfo;
			if(info != null)
			{
				// set up the mode first, since it acts on the transducers etc.
				SetProperty(PlatformProperty.AssignmentMode, mode);
				switch(mode)
				{
					// Virtual keeps only connection type and IP address from the info; port, board
					// name and serial are cleared.
					case AssignmentMode.Virtual:
					{
						SetProperty(PlatformProperty.ConnectionType, (int)info.ConnectionType);
						SetProperty(PlatformProperty.IPAddress, info.IPAddress);

						SetProperty(PlatformProperty.PortAddress, 0);
						SetProperty(PlatformProperty.BoardName, "");
						SetProperty(PlatformProperty.SerialNumber, 0);
					}
					break;

					// Hardware keeps connection type, IP, port and board name from the info.
					case AssignmentMode.Hardware:
					{
						SetProperty(PlatformProperty.ConnectionType, (int)info.ConnectionType);
						SetProperty(PlatformProperty.IPAddress, info.IPAddress);
						SetProperty(PlatformProperty.PortAddress, (int)info.PortAddress);

						SetProperty(PlatformProperty.BoardName, info.BoardName);

						// reset the serial number (for backwards .xml compatibility)
						SetProperty(PlatformProperty.SerialNumber, 0);
					}
					break;

					// Intelligent identifies the board by serial rather than board name; an
					// unparsable serial string becomes 0.
					case AssignmentMode.Intelligent:
					{
						// set up the connection related properties first
						SetProperty(PlatformProperty.ConnectionType, (int)info.ConnectionType);
						SetProperty(PlatformProperty.IPAddress, info.IPAddress);
						SetProperty(PlatformProperty.PortAddress, (int)info.PortAddress);

						// parse the serial number
						int iSerial;
						Int32.TryParse(info.SerialNumber, out iSerial);								
						
						SetProperty(PlatformProperty.SerialNumber, iSerial);
						
						// always reset the owner tag
						SetProperty(PlatformProperty.BoardName, "");
					}
					break;
				}
			}
		}

		/// <summary>
		/// Called by the AssignmentController to set the properties to describe the connection type.
		/// </summary>
		/// <param name="registerInfo">The register info describing the information.</param>
		protected override void SetConnectionProperties(IPlatformRegisterInfo registerInfo)
		{
			// A null info resets the register properties to zero or empty, including serial 0,
			// whereas Register writes -1 for the serial in the same case.
			if(registerInfo == null)
			{
				SetDevicePropertyValue("RegisterSerialNumber", 0);
				SetDevicePropertyValue("RegisterBoardName", String.Empty);
				SetDevicePropertyValue("RegisterPortAddress", 0);
				SetDevicePropertyValue("RegisterIPAddress", String.Empty);
				SetDevicePropertyValue("RegisterConnectionType", 0);
			}
			else
			{
				// save properties in platform
				int iSerialNumber;
				// Within this branch registerInfo is always non-null, so each value is copied from
				// it; an unparsable serial again becomes 0.
				if(registerInfo != null)
					Int32.TryParse(registerInfo.SerialNumber, out iSerialNumber);
				else
					iSerialNumber= 0;
				SetDevicePropertyValue("RegisterSerialNumber", iSerialNumber);

				string sBoardName = registerInfo != null ? registerInfo.BoardName : "";
				SetDevicePropertyValue("RegisterBoardName", sBoardName);

				int iPortAddress = registerInfo != null ? (int)registerInfo.PortAddress : 0;
				SetDevicePropertyValue("RegisterPortAddress", iPortAddress);

				string sIPAddress = registerInfo != null ? registerInfo.IPAddress : "";
				SetDevicePropertyValue("RegisterIPAddress", sIPAddress);

				int iConnectionType = registerInfo != null ? (int)registerInfo.ConnectionType : 0;
				SetDevicePropertyValue("RegisterConnectionType", iConnectionType);
			}
		}
		#endregion

		public bool ClearFlash( FlashOption options )
		{
			// LoadedApplication is checked first, so when both bits are set, as in the value
			// Options reports, only the complete clear runs. Each clear receives a callback that
			// always returns true and two callbacks that do nothing. Returns false when neither
			// bit is set.
			if( ( options & FlashOption.LoadedApplication ) == FlashOption.LoadedApplication )
			{
				ClearCompleteFlash( delegate( IEnumerable<String> affected, Object tag ) { return true; }, delegate( IEnumerable<String> affected, Object tag ) { }, delegate( IEnumerable<String> affected, Object tag ) { } );
				return true;
			}
			else if(( options & FlashOption.Application ) == FlashOption.Application )
			{
				ClearFlashApplicationMemory( delegate( IEnumerable<String> affected, Object tag ) { return true; }, delegate( IEnumerable<String> affected, Object tag ) { }, delegate( IEnumerable<String> affected, Object tag ) { } );
				return true;
			}
			return false;
		}

		[Browsable( false )]
		public FlashOption Options
		{
			// Reports both flash options; the caller can pass this value unchanged to ClearFlash,
			// which then takes the complete-clear branch.
			get { return FlashOption.Application | FlashOption.LoadedApplication; }
		}

		[Browsable( false )]
		public string RTApplication
		{
			get
			{
				// Returns "" when the internal interfaces lack device properties, when the value
				// is not a string, or when it matches the no-application text, compared
				// case-insensitively; otherwise returns the flash application text.
				string value = "";
				torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib.IDeviceProperties commonProperties = this.PoInternalInterfaces as torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib.IDeviceProperties;
				if( commonProperties != null )
				{
					object loadedApplication;
					commonProperties.GetProperty( "ApplicationInFlash", out loadedApplication );
					if( loadedApplication is string && String.Compare( (string)loadedApplication, "No Application loaded.", true ) != 0 )
					{
						value = loadedApplication as string;
					}
				}
				return value;
			}
		}

		/// <summary>
		/// Both menu callbacks forward unchanged to the internal handlers, passing the ref
		/// parameters through so their updates reach the caller.
		/// </summary>
		public void GetMenuEntryState( Object platform, String selectedNode, ref Int32 menuId )
		{
			GetMenuEntryStateInternal( platform,  selectedNode, ref menuId );
		}
		
		public void HandleMenuEntry( Object platform, String selectedNode, Int32 menuId, Int32 menuCmd, ref Object param1, ref Object param2, ref Object param3, ref Object param4 )
		{
			HandleMenuEntryInternal( platform, selectedNode, menuId, menuCmd, ref param1, ref param2, ref param3, ref param4 );
		}	
	}
}
