/* Stand-in for the Win32 user32.dll functions the add-in imports (FindWindow, SendMessage, EnableWindow,
 * SetForegroundWindow). Each call is handed to a managed callback that the Word stand-in registers at start
 * (stubs/Word/Host/Messaging.cs), which works on the windows (forms) of this process. Before that (no host in the
 * process) there are no windows: each call answers as for a missing window. */
#include <stdint.h>

typedef intptr_t (*FindWindowProc)(const char *className, const char *windowName);
typedef int32_t (*SendMessageProc)(int32_t hWnd, uint32_t msg, int32_t wParam, intptr_t lParam);
typedef int32_t (*EnableWindowProc)(intptr_t hWnd, int32_t bEnable);
typedef int32_t (*WindowProc)(intptr_t hWnd);

static FindWindowProc findWindow;
static SendMessageProc sendMessage;
static EnableWindowProc enableWindow;
static WindowProc setForegroundWindow;

void User32_Register(FindWindowProc find, SendMessageProc send, EnableWindowProc enable, WindowProc foreground)
{
    findWindow = find;
    sendMessage = send;
    enableWindow = enable;
    setForegroundWindow = foreground;
}

/* The window handle of the first window with this class and title (either may be NULL), or 0. */
intptr_t FindWindow(const char *lpClassName, const char *lpWindowName)
{
    return findWindow ? findWindow(lpClassName, lpWindowName) : 0;
}

/* Runs the window's procedure with the message and returns its result. lParam is a pointer for WM_COPYDATA and
 * a 32-bit number for the other messages the add-in sends. */
int32_t SendMessage(int32_t hWnd, uint32_t Msg, int32_t wParam, intptr_t lParam)
{
    return sendMessage ? sendMessage(hWnd, Msg, wParam, lParam) : 0;
}

/* Enables or disables input to the window; returns nonzero if it was disabled before. */
int32_t EnableWindow(intptr_t hWnd, int32_t bEnable)
{
    return enableWindow ? enableWindow(hWnd, bEnable) : 0;
}

/* Brings the window to the front and activates it; nonzero on success. */
int32_t SetForegroundWindow(intptr_t hWnd)
{
    return setForegroundWindow ? setForegroundWindow(hWnd) : 0;
}
