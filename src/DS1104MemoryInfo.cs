/*
 * Exposes a DS1104 platform's flash EPROM and global RAM sizes both as display strings for a
 * property grid and as byte counts for automation clients. The string properties read raw values
 * from the owning platform object and show "---" when the value is missing, empty or a single
 * dash. The hidden integer properties refuse to read while disconnected, then parse those strings,
 * such as "16 MByte", into bytes. The interface getters go through the STAInvoker when it reports
 * InvokeRequired, and UpdateGUI raises change notifications so bound views reread the values.
 */
using System;

using System.ComponentModel;
using System.Runtime.InteropServices;

using torneTec.Common.Automation;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects.Common.Resources;

namespace torneTec.PlatformObjects
{
  [ComVisible (true)]
  [ComDefaultInterface (typeof (IPmDS1104MemoryInfo))]
  [torneTec.Visualization.PropertyGrid.LocalizableDisplayNameAttribute ("IDS_DISPLAY_NAME_MEMORY_INFO",
    "torneTec.PlatformObjects.Properties.Resources", "torneTec.PlatformBase")]
  [TypeConverter (typeof (ExpandableObjectConverter))]
  public class DS1104MemoryInfo : IPmDS1104MemoryInfo, INotifyPropertyChanged
  {
    /// <summary>
    /// Owning platform, source of raw values, connection state and the IsAutomated flag; the
    /// constructor stores it without a null check.
    /// </summary>
    private DS1104Platform m_device;
    private STAInvoker m_STAInvoker = new STAInvoker ();
    private static string IDS_FLASH_EPROM_SIZE = "FlashEPROMSize";
    private static string IDS_GLOBAL_RAM_SIZE = "GlobalRAMSize";
    /// <summary>
    /// Placeholder for unavailable values; it has no numeric part, so the integer getters report it
    /// as an invalid internal value.
    /// </summary>
    private static string IDS_DEFAULT_VALUE = "---";

    /// <summary>
    /// Initialize the DS1104MemoryInfo instance.
    /// </summary>
    /// <param name="device">
    /// Is the platform instance the memory info object belongs to.
    /// </param>
    public DS1104MemoryInfo (DS1104Platform device)
    {
      m_device = device;
    }

    #region IPmDS1104MemoryInfo Member
    /// <summary>
    /// Provides access to the size of the flash EEPROM.
    /// </summary>
    /// <remarks>
    /// This is a read-only property.
    /// </remarks>
    int IPmDS1104MemoryInfo.FlashEPROMSize
    {
      get
      {
        // The delegate calls this same interface getter, so the read runs through the invoker
        // instead of on the current thread.
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapper<int> del =
            new STAInvoker.STACallWrapper<int> (() => ((IPmDS1104MemoryInfo)this).FlashEPROMSize);
          return m_STAInvoker.Call (del);
        }

        // The AutomationFlag scope is disposed when the getter returns or throws.
        using (new AutomationFlag (true))
          return this.FlashEPROMSize;
      }
    }

    /// <summary>
    /// Provides access to the size of the built-in global RAM.
    /// </summary>
    /// <remarks>
    /// This is a read-only property.
    /// </remarks>
    int IPmDS1104MemoryInfo.GlobalRAMSize
    {
      get
      {
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapper<int> del =
            new STAInvoker.STACallWrapper<int> (() => ((IPmDS1104MemoryInfo)this).GlobalRAMSize);
          return m_STAInvoker.Call (del);
        }

        using (new AutomationFlag (true))
          return this.GlobalRAMSize;
      }
    }

    /// <summary>
    /// Expects "&lt;integer&gt; &lt;unit&gt;" split by one space, with GByte, MByte or KByte in any
    /// case; "64 MByte" gives 64*1024*1024 = 67108864. A value without a unit, like "512", fails on
    /// parts[1], and a double space leaves parts[1] empty and is rejected.
    /// </summary>
    private int GetByteInterpretation (string strRep)
    {
      string[] parts = strRep.Split (new char[] { ' ' });
      int result = 0;
      if (int.TryParse (parts[0], out result))
      {
        StringComparer comp = StringComparer.OrdinalIgnoreCase;
        if (comp.Compare (parts[1], "GByte") == 0)
        {
          // Checked arithmetic throws OverflowException instead of wrapping: "1 GByte" gives
          // 1073741824, but "2 GByte" exceeds int.MaxValue.
          result = checked (result * 1024 * 1024 * 1024);
        }
        else if (comp.Compare (parts[1], "MByte") == 0)
        {
          result = checked (result * 1024 * 1024);
        }
        else if (comp.Compare (parts[1], "KByte") == 0)
        {
          result = checked (result * 1024);
        }
        else
        {
          throw new Exception ();
        }
        return result;
      }
      else
      {
        throw new Exception ();
      }
    }
    #endregion

    #region Helper methods
    /// <summary>
    /// Triggers GUI to refresh.
    /// </summary>
    public void UpdateGUI ()
    {
      // Exceptions thrown by subscribers are swallowed, so a refresh never fails for the caller.
      try
      {
        if (PropertyChanged != null)
        {
          PropertyChanged (this, new PropertyChangedEventArgs ("FlashEPROMSizeInternal"));
          PropertyChanged (this, new PropertyChangedEventArgs ("GlobalRAMSizeInternal"));
          PropertyChanged (this, new PropertyChangedEventArgs ("L2CachSize"));
        }
      }
      catch(Exception)
      {       
      }
    }
    #endregion

    #region Properties
    [torneTec.Visualization.PropertyGrid.LocalizableDescriptionAttribute ("IDS_DESCRIPTION_FLASH_EEPROM_SIZE",
      "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
    [torneTec.Visualization.PropertyGrid.LocalizableDisplayNameAttribute ("IDS_DISPLAY_NAME_FLASH_EEPROM_SIZE",
      "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
    [torneTec.Visualization.PropertyGrid.SortOrder (18500)]
    [torneTec.Visualization.HelpID (50405378)]
    public string FlashEPROMSizeInternal
    {
      get
      {
        object obj;
        try
        {
          bool bres = m_device.GetDevicePropertyValue (IDS_FLASH_EPROM_SIZE, out obj);
          if (bres)
          {
            // The casts assume the platform stores a string; any other type throws
            // InvalidCastException, handled by the catch below. A null value is returned
            // unchanged.
            if ("-" == (string)obj || "" == (string)obj)
              obj = IDS_DEFAULT_VALUE;
          }
          else
          {
            obj = IDS_DEFAULT_VALUE;
          }
        }
        catch (Exception ex)
        {
          // Under automation the error reaches the caller; in the GUI it is shown as the
          // placeholder.
          if (m_device.IsAutomated) throw ex;
          obj = IDS_DEFAULT_VALUE;
        }

        return (string)obj;
      }
    }

    [torneTec.Visualization.PropertyGrid.LocalizableDescriptionAttribute ("IDS_DESCRIPTION_GLOBAL_RAM_SIZE",
      "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
    [torneTec.Visualization.PropertyGrid.LocalizableDisplayNameAttribute ("IDS_DISPLAY_NAME_GLOBAL_RAM_SIZE",
      "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
    [torneTec.Visualization.PropertyGrid.SortOrder (18400)]
    [torneTec.Visualization.HelpID (50405379)]
    public string GlobalRAMSizeInternal
    {
      get
      {
        Object obj;
        try
        {
          // Same lookup and placeholder rules as the flash EPROM getter, under the global RAM key.
          bool bres = m_device.GetDevicePropertyValue (IDS_GLOBAL_RAM_SIZE, out obj);
          if (bres)
          {
            if ("-" == (string)obj || "" == (string)obj)
              obj = IDS_DEFAULT_VALUE;
          }
          else
          {
            obj = IDS_DEFAULT_VALUE;
          }
        }
        catch (Exception ex)
        {
          if (m_device.IsAutomated) throw ex;
          obj = IDS_DEFAULT_VALUE;
        }
        return (string)obj;
      }
    }
    #endregion

    #region Properties hidden from GUI
    [System.ComponentModel.Browsable (false)]
    private int FlashEPROMSize
    {
      get
      {
        // Checked before reading, so a disconnected caller gets the not-readable message rather
        // than the invalid-value one the placeholder would produce.
        if (m_device.ConnectionState == ConnectionState.Disconnected)
        {
          throw new COMException (CommonResources.IDS_EXCEPT_PROP_NOT_READABLE_WHILE_DISCONNECTED);
        }
        string str = this.FlashEPROMSizeInternal;
        int iResult = 0;
        try
        {
          // Every parse failure, including overflow, a missing unit or a null string, is reported
          // as an invalid internal value.
          iResult = this.GetByteInterpretation (str);
        }
        catch (Exception)
        {
          throw new COMException (CommonResources.IDS_EXCEPT_PROP_INVALID_INTERNAL_VALUE);
        }
        return iResult;
      }
    }

    [System.ComponentModel.Browsable (false)]
    private int GlobalRAMSize
    {
      get
      {
        // Same order as the flash EPROM getter: connection check, string read, then parse.
        if (m_device.ConnectionState == ConnectionState.Disconnected)
        {
          throw new COMException (CommonResources.IDS_EXCEPT_PROP_NOT_READABLE_WHILE_DISCONNECTED);
        }
        string str = this.GlobalRAMSizeInternal;
        int iResult = 0;
        try
        {
          iResult = this.GetByteInterpretation (str);
        }
        catch (Exception)
        {
          throw new COMException (CommonResources.IDS_EXCEPT_PROP_INVALID_INTERNAL_VALUE);
        }
        return iResult;
      }
    }
    #endregion

    #region INotifyPropertyChanged Members

    /// <summary>
    /// Raised here only by UpdateGUI; the string properties have no setters and never raise it
    /// themselves.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

  }
}
