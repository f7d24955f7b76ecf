// Stand-in for the Windows window manager behind user32.dll: the managed side of stubs/User32. At start the host
// registers these callbacks with the native library; each imported call (FindWindow, SendMessage, EnableWindow,
// SetForegroundWindow) then works on the forms of this process, a message running the target form's window
// procedure synchronously on the form's thread, as SendMessage does.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WordStandIn
{
    static class Messaging
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate IntPtr FindWindowProc(string className, string windowName);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate int SendMessageProc(int hWnd, uint msg, int wParam, IntPtr lParam);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate int EnableWindowProc(IntPtr hWnd, int enable);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate int WindowProc(IntPtr hWnd);

        [DllImport("libUser32Stub.so")]
        static extern void User32_Register(IntPtr find, IntPtr send, IntPtr enable, IntPtr foreground);

        const int WM_COPYDATA = 0x004A;

        /// <summary>Window class of the host window, as Word's main window is named.</summary>
        internal const string WordWindowClass = "OpusApp";

        /// <summary>Window class Windows gives a WinForms form.</summary>
        const string FormWindowClass = "WindowsForms10.Window.8.app.0";

        static readonly MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic,
            null, new[] { typeof(Message).MakeByRefType() }, null);

        // Held for the life of the process so the native side's function pointers stay valid.
        static readonly Delegate[] callbacks = { new FindWindowProc(FindWindow), new SendMessageProc(SendMessage),
            new EnableWindowProc(EnableWindow), new WindowProc(SetForegroundWindow) };

        internal static void Register()
        {
            IntPtr[] pointers = callbacks.Select(Marshal.GetFunctionPointerForDelegate).ToArray();
            User32_Register(pointers[0], pointers[1], pointers[2], pointers[3]);
        }

        /// <summary>The forms of this process that have a window, shown or hidden (Mono's window table).</summary>
        internal static Form[] Windows()
        {
            Hashtable table = (Hashtable)typeof(NativeWindow).GetField("window_collection", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            lock (table)
            {
                return table.Keys.Cast<IntPtr>().Select(Control.FromHandle).OfType<Form>().Distinct().ToArray();
            }
        }

        static IntPtr FindWindow(string className, string windowName)
        {
            Form form = Windows().FirstOrDefault(f =>
                (className == null || className == (f is HostWindow ? WordWindowClass : FormWindowClass))
                && (windowName == null || f.Text == windowName));
            return form == null ? IntPtr.Zero : form.Handle;
        }

        static int SendMessage(int hWnd, uint msg, int wParam, IntPtr lParam)
        {
            Control target = Control.FromHandle((IntPtr)hWnd);
            if (target == null) return 0;
            // lParam is a pointer for WM_COPYDATA; for the other messages it carries a 32-bit number.
            Message m = Message.Create(target.Handle, (int)msg, (IntPtr)wParam, msg == WM_COPYDATA ? lParam : (IntPtr)(int)lParam.ToInt64());
            Func<int> run = () =>
            {
                object[] args = { m };
                try
                {
                    wndProc.Invoke(target, args);
                }
                catch (TargetInvocationException e)
                {
                    // As a window procedure's exception in WinForms: reported to the application's thread
                    // exception handler, and the message's result stays as it was.
                    Application.OnThreadException(e.InnerException);
                }
                return ((Message)args[0]).Result.ToInt32();
            };
            return target.InvokeRequired ? (int)target.Invoke(run) : run();
        }

        /// <summary>Enables or disables the window's input; nonzero if it was disabled before.</summary>
        static int EnableWindow(IntPtr hWnd, int enable)
        {
            Control target = Control.FromHandle(hWnd);
            if (target == null) return 0;
            Func<int> run = () =>
            {
                bool wasDisabled = !target.Enabled;
                target.Enabled = enable != 0;
                return wasDisabled ? 1 : 0;
            };
            return target.InvokeRequired ? (int)target.Invoke(run) : run();
        }

        static int SetForegroundWindow(IntPtr hWnd)
        {
            Form target = Control.FromHandle(hWnd) as Form;
            if (target == null) return 0;
            target.Invoke(new Action(target.Activate));
            return 1;
        }
    }
}
