/*
 * Stand-in for user32.dll under Mono: the two calls KeyboardInfo makes, GetAsyncKeyState and
 * GetKeyState, answered from the keyboard of the X display (DISPLAY) through Xlib. Not the
 * Windows library.
 *
 * As GetAsyncKeyState documents: 0x8000 while the key is down now, and the low bit when it
 * went down since the previous call for that key. GetKeyState: 0x8000 while the key is down,
 * and the low bit while Caps Lock is on (the display's Lock modifier), the one toggle key
 * mapped here. Only the virtual-key codes a caller names with one Keys value are mapped
 * (letters, digits, Shift, Control, Menu, Caps Lock, Escape, Space, Return); any other code,
 * or no display, answers 0.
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

/* 1 while a key of the code is down, 0 when none is, -1 for an unmapped code or no display. */
static int IsDown(int vKey)
{
	KeySym sym[2];
	char keys[32];
	int n = KeysymsFor(vKey, sym), down = 0, i;

	if (n == 0)
		return -1;
	if (s_display == NULL && (s_display = XOpenDisplay(NULL)) == NULL)
		return -1;
	XQueryKeymap(s_display, keys);
	for (i = 0; i < n; i++) {
		KeyCode code = XKeysymToKeycode(s_display, sym[i]);
		if (code != 0 && (keys[code / 8] & (1 << (code % 8))))
			down = 1;
	}
	return down;
}

short GetAsyncKeyState(int vKey)
{
	int down = IsDown(vKey);
	short state;

	if (down < 0)
		return 0;
	state = down ? (short)0x8000 : 0;
	if (down && !s_wasDown[vKey & 0xFF])
		state |= 1;
	s_wasDown[vKey & 0xFF] = (char)down;
	return state;
}

short GetKeyState(int vKey)
{
	Window root, child;
	int rootX, rootY, x, y;
	unsigned int mask = 0;
	int down = IsDown(vKey);

	if (down < 0)
		return 0;
	if (vKey == 0x14)
		XQueryPointer(s_display, DefaultRootWindow(s_display), &root, &child, &rootX, &rootY, &x, &y, &mask);
	return (short)((down ? 0x8000 : 0) | ((mask & LockMask) ? 1 : 0));
}
