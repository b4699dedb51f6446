/*
 * Maps a character to the WPF key and modifier flags that type it on the current keyboard layout,
 * via Win32 VkKeyScan.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Windows.Input;

namespace CLI_Helper
{
	public class KeyProcessHelper
	{
        [StructLayout(LayoutKind.Sequential)]
        public struct InternalKey
        {
            public char cOriginal;
            public System.Windows.Input.Key k;
            public bool bShift, bCtrl, bAlt, bHankaku;
        }

        [DllImport("user32.dll")]
        private static extern short VkKeyScan(char ch);

        public static InternalKey ResolveKey ( char charToResolve ) {
            short value = VkKeyScan(charToResolve);

            // Low byte is the virtual-key code, high byte the modifier bits; the shift keeps the
            // sign, so a result of -1 gives low 0xFF and high -1, with every flag set.
            int low = value & 0xFF, high = value >> 8;

            InternalKey ik;

            ik.cOriginal = charToResolve;
            ik.k = KeyInterop.KeyFromVirtualKey(low);
            ik.bShift = ( (high & 1) != 0 );
            ik.bCtrl = ( (high & 2) != 0 );
            ik.bAlt = ( (high & 4) != 0 );
            ik.bHankaku = ( (high & 8) != 0 );

            return ik;
        }
    }
}
