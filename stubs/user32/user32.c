/*
 * Stand-in for user32.dll under Mono: the one call KeyboardInfo makes, GetAsyncKeyState,
 * answered from the keyboard of the X display (DISPLAY) through Xlib. Not the Windows library.
 *
 * As GetAsyncKeyState documents: 0x8000 while the key is down now, and the low bit when it
 * went down since the previous call for that key. Only the virtual-key codes a caller names
 * with one Keys value are mapped (letters, digits, Shift, Control, Menu, Caps Lock, Escape,
 * Space, Return); any other code, or no display, answers 0.
 */
#include <X11/Xlib.h>
#include <X11/keysym.h>

static Display *s_display;
static char s_wasDown[256];

static int KeysymsFor(int vKey, KeySym *sym)
{
	if (vKey >= 'A' && vKey <= 'Z') { sym[0] = XK_a + (vKey - 'A'); return 1; }
	if (vKey >= '0' && vKey <= '9') { sym[0] = XK_0 + (vKey - '0'); return 1; }
	switch (vKey) {
	case 0x10: sym[0] = XK_Shift_L; sym[1] = XK_Shift_R; return 2;
	case 0x11: sym[0] = XK_Control_L; sym[1] = XK_Control_R; return 2;
	case 0x12: sym[0] = XK_Alt_L; sym[1] = XK_Alt_R; return 2;
	case 0x14: sym[0] = XK_Caps_Lock; return 1;
	case 0x1B: sym[0] = XK_Escape; return 1;
	case 0x20: sym[0] = XK_space; return 1;
	case 0x0D: sym[0] = XK_Return; return 1;
	}
	return 0;
}

short GetAsyncKeyState(int vKey)
{
	KeySym sym[2];
	char keys[32];
	int n = KeysymsFor(vKey, sym), down = 0, i;
	short state;

	if (n == 0)
		return 0;
	if (s_display == NULL && (s_display = XOpenDisplay(NULL)) == NULL)
		return 0;
	XQueryKeymap(s_display, keys);
	for (i = 0; i < n; i++) {
		KeyCode code = XKeysymToKeycode(s_display, sym[i]);
		if (code != 0 && (keys[code / 8] & (1 << (code % 8))))
			down = 1;
	}
	state = down ? (short)0x8000 : 0;
	if (down && !s_wasDown[vKey & 0xFF])
		state |= 1;
	s_wasDown[vKey & 0xFF] = (char)down;
	return state;
}
