/*
 * Stand-in for the low-level keyboard hook of user32.dll that KeyCapture imports
 * (SetWindowsHookEx with WH_KEYBOARD_LL, CallNextHookEx, UnhookWindowsHookEx), for running
 * under Mono on Linux, where user32.dll resolves to libuser32.so on LD_LIBRARY_PATH.
 * X's RECORD extension reports the key presses and releases of every client; each is handed to
 * the hook procedure, on a thread of this library, as WM_KEYDOWN/WM_KEYUP with the Windows
 * virtual-key code of the key.
 */
#include <poll.h>
#include <pthread.h>
#include <stdint.h>
#include <X11/Xlib.h>
#include <X11/XKBlib.h>
#include <X11/keysym.h>
#include <X11/extensions/record.h>

typedef struct {
	int vkCode, scanCode, flags, time;
	void *dwExtraInfo;
} KBDLLHOOKSTRUCT;
typedef void *(*HOOKPROC)(int nCode, intptr_t wParam, KBDLLHOOKSTRUCT *lParam);

static HOOKPROC hook_proc;
static Display *ctl, *rec;	/* the recording connection is used by the hook thread alone */
static XRecordContext context;
static pthread_t thread;
static volatile int recording;	/* from the server's start of data to its end of data */
static int vk_of_keycode[256];

static const unsigned long keysym_vk[][2] = {
	{XK_BackSpace, 0x08}, {XK_Tab, 0x09}, {XK_Return, 0x0D}, {XK_Pause, 0x13},
	{XK_Caps_Lock, 0x14}, {XK_Escape, 0x1B}, {XK_space, 0x20}, {XK_Prior, 0x21},
	{XK_Next, 0x22}, {XK_End, 0x23}, {XK_Home, 0x24}, {XK_Left, 0x25}, {XK_Up, 0x26},
	{XK_Right, 0x27}, {XK_Down, 0x28}, {XK_Print, 0x2C}, {XK_Insert, 0x2D}, {XK_Delete, 0x2E},
	{XK_Super_L, 0x5B}, {XK_Super_R, 0x5C}, {XK_Menu, 0x5D}, {XK_KP_Multiply, 0x6A},
	{XK_KP_Add, 0x6B}, {XK_KP_Subtract, 0x6D}, {XK_KP_Decimal, 0x6E}, {XK_KP_Divide, 0x6F},
	{XK_KP_Enter, 0x0D}, {XK_Num_Lock, 0x90}, {XK_Scroll_Lock, 0x91},
	{XK_Shift_L, 0xA0}, {XK_Shift_R, 0xA1}, {XK_Control_L, 0xA2}, {XK_Control_R, 0xA3},
	{XK_Alt_L, 0xA4}, {XK_Alt_R, 0xA5}, {XK_Meta_L, 0xA4}, {XK_ISO_Level3_Shift, 0xA5},
	{XK_semicolon, 0xBA}, {XK_equal, 0xBB}, {XK_comma, 0xBC}, {XK_minus, 0xBD},
	{XK_period, 0xBE}, {XK_slash, 0xBF}, {XK_grave, 0xC0}, {XK_bracketleft, 0xDB},
	{XK_backslash, 0xDC}, {XK_bracketright, 0xDD}, {XK_apostrophe, 0xDE},
};

static int vk_of_keysym(KeySym ks)
{
	unsigned i;
	if (ks >= XK_a && ks <= XK_z)
		return 0x41 + (int)(ks - XK_a);
	if (ks >= XK_0 && ks <= XK_9)
		return 0x30 + (int)(ks - XK_0);
	if (ks >= XK_F1 && ks <= XK_F24)
		return 0x70 + (int)(ks - XK_F1);
	if (ks >= XK_KP_0 && ks <= XK_KP_9)
		return 0x60 + (int)(ks - XK_KP_0);
	for (i = 0; i < sizeof keysym_vk / sizeof keysym_vk[0]; i++)
		if (keysym_vk[i][0] == ks)
			return (int)keysym_vk[i][1];
	return 0;
}

static void on_record(XPointer unused, XRecordInterceptData *d)
{
	if (d->category == XRecordStartOfData || d->category == XRecordEndOfData) {
		recording = d->category == XRecordStartOfData;
	} else if (d->category == XRecordFromServer) {
		const unsigned char *ev = d->data;
		int type = ev[0] & 0x7F, keycode = ev[1];
		KBDLLHOOKSTRUCT k = {vk_of_keycode[keycode], keycode, 0, (int)d->server_time, 0};
		if ((type == KeyPress || type == KeyRelease) && k.vkCode)
			hook_proc(0, type == KeyPress ? 0x100 : 0x101, &k);
	}
	XRecordFreeData(d);
}

/* Waits up to 100 ms for the recording connection, then hands what came to on_record. */
static void process_replies(void)
{
	struct pollfd fd = {ConnectionNumber(rec), POLLIN, 0};
	poll(&fd, 1, 100);
	XRecordProcessReplies(rec);
}

static void *record_thread(void *unused)
{
	while (recording)
		process_replies();
	return NULL;
}

void *SetWindowsHookEx(int idHook, HOOKPROC lpfn, void *hMod, int dwThreadId)
{
	XRecordClientSpec clients = XRecordAllClients;
	XRecordRange *range;
	int kc, min, max;

	if (idHook != 13 || hook_proc || !(ctl = XOpenDisplay(NULL)))
		return NULL;
	if (!(rec = XOpenDisplay(NULL))) {
		XCloseDisplay(ctl);
		return NULL;
	}
	/* Xlib must not be called on the recording connection inside the callback:
	   look every keycode's virtual-key code up now. */
	XDisplayKeycodes(ctl, &min, &max);
	for (kc = min; kc <= max && kc < 256; kc++)
		vk_of_keycode[kc] = vk_of_keysym(XkbKeycodeToKeysym(ctl, kc, 0, 0));
	range = XRecordAllocRange();
	range->device_events.first = KeyPress;
	range->device_events.last = KeyRelease;
	context = XRecordCreateContext(ctl, 0, &clients, 1, &range, 1);
	XFree(range);
	XSync(ctl, False);
	hook_proc = lpfn;
	/* recording has started once the server says so: a disable can't overtake it then */
	XRecordEnableContextAsync(rec, context, on_record, NULL);
	while (!recording)
		process_replies();
	pthread_create(&thread, NULL, record_thread, NULL);
	return &hook_proc;
}

void *CallNextHookEx(void *hHook, int nCode, intptr_t wParam, KBDLLHOOKSTRUCT *lParam)
{
	return NULL;
}

int UnhookWindowsHookEx(void *hHook)
{
	if (!hook_proc)
		return 0;
	XRecordDisableContext(ctl, context);
	XSync(ctl, False);
	pthread_join(thread, NULL);
	XRecordFreeContext(ctl, context);
	XCloseDisplay(rec);
	XCloseDisplay(ctl);
	hook_proc = NULL;
	return 1;
}
