using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace CLI_Helper
{
	/// <summary>
    /// Provides information about the global keyboard state.
	/// </summary>
	public class KeyboardInfo
	{
        /// <summary>
        /// Gets the key state for any given Keys value
        /// </summary>
        /// <param name="vKey">Virtual-Key Code</param>
        [DllImport("user32")]
        private static extern short GetAsyncKeyState(int vKey);

        /// <summary>
        /// Gets the key state as this thread's input last saw it; its low bit is the toggle state
        /// </summary>
        /// <param name="vKey">Virtual-Key Code</param>
        [DllImport("user32", EntryPoint = "GetKeyState")]
        private static extern short NativeGetKeyState(int vKey);
 
        private KeyboardInfo(){}
 
        /// <summary>
        /// Retrieves the current state of the specified global keyboard key.
        /// </summary>
        /// <param name="key">Key for which state to check</param>        
        /// <returns>KeyStateInfo object containing the information retrieved</returns>
        public static KeyStateInfo GetKeyState(Keys key)
        {
            // GetAsyncKeyState reports the physical key state at the moment of the call,
            // independent of this thread's message queue.
            short iKeyState = GetAsyncKeyState((int)key);
 
            // determine if key is toggled on or off
            byte[] ba = BitConverter.GetBytes(iKeyState);
            // BitConverter follows machine byte order; on little-endian Windows ba[0] is the low
            // byte and ba[1] the high byte. GetAsyncKeyState's low bit only says that the key went
            // down since the last call, so the toggle state is GetKeyState's low bit.
            bool bToggled = (NativeGetKeyState((int)key) & 1) == 1;
                         
            // determine if key currently depressed
            bool bPressed = ba[1] == 128;
            
            // Pressed is true only when the high byte is exactly 128, the sign bit of the short.
            return new KeyStateInfo(key, bPressed,bToggled);
        }
	}
}
