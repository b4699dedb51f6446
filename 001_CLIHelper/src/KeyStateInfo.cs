/*
 * Holds one key's pressed and toggled flags as a fixed snapshot: the constructor sets all three
 * fields once, and the properties only return them.
 */
using System.Windows.Forms;

namespace CLI_Helper
{
	/// <summary>
    /// The state of one key as KeyboardInfo.GetKeyState read it.
	/// </summary>
	public class KeyStateInfo
	{
        Keys m_key;
        bool m_isPressed;
        bool m_isToggled;

        public KeyStateInfo(Keys key, bool ispressed, bool istoggled)
        {
            m_key = key;
            m_isPressed = ispressed;
            m_isToggled = istoggled;
        }

        public Keys Key { get { return m_key; } }
        public bool IsPressed { get { return m_isPressed; } }
        public bool IsToggled { get { return m_isToggled; } }
	}
}
