// Stand-in for the host program's device extension base (torneTec.Platform): the platform's access to the
// properties and the connection of the board attached to it.
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using torneTec.Common.Automation;
using torneTec.Devices;
using torneTec.PlatformManagement.Automation;

namespace torneTec.Platform
{
    public abstract class DeviceExtensionBase
    {
        internal DS1104Board m_board;

        internal DS1104Board Board
        {
            get
            {
                if (m_board == null)
                    throw new COMException("No board is attached to the platform.");
                return m_board;
            }
        }

        /// <summary>
        /// Reads the board's property <paramref name="name"/>; false when there is no board or no such property.
        /// </summary>
        public bool GetDevicePropertyValue(string name, out object value)
        {
            value = null;
            return m_board != null && m_board.GetProperty(name, out value);
        }

        public void SetDevicePropertyValue(string name, object value)
        {
            Board.SetProperty(name, value);
        }

        /// <summary>
        /// The board's property <paramref name="name"/> as text; empty when there is none.
        /// </summary>
        internal string GetDevicePropertyText(string name)
        {
            object value;
            GetDevicePropertyValue(name, out value);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public ConnectionState ConnectionState
        {
            get { return m_board != null ? m_board.ConnectionState : ConnectionState.Disconnected; }
        }

        /// <summary>
        /// Whether the current call comes from an automation client.
        /// </summary>
        public bool IsAutomated
        {
            get { return AutomationFlag.IsSet; }
        }
    }
}
