/*
 * Provides a hidden Win32 window with its own message loop, used as a base by the classes that
 * receive window messages. Callers attach handlers to a dictionary keyed by message id. WndProc
 * tries that handler first and falls back to its own switch and DefWindowProcA only when there is
 * no handler or the handler returns null. Run creates the window and pumps messages on the calling
 * thread, and Dispose destroys it and frees the ANSI name strings.
 */
using PriorityCharge.Helpers;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PriorityCharge.Models
{
    internal class InvisibleWindow : IDisposable
    {
        private nint _className;
        private nint _windowTitle;
        private readonly nint _instance;
        protected nint WindowHandle { get; private set; }
        private bool _disposed = false;
        /// <summary>
        /// Holds at most one handler per message id; Add throws on a duplicate key.
        /// </summary>
        private Dictionary<uint, Func<nuint, nint, nint?>> _funcDic = new();
        /// <summary>
        /// Kept in a field so that the delegate handed to native code is not garbage-collected
        /// while the window class still points at it.
        /// </summary>
        private NativeMethods.WNDPROC? _wndProc;

        public InvisibleWindow(string className, string windowTitle)
        {
            _className = Marshal.StringToHGlobalAnsi(className);
            _windowTitle = Marshal.StringToHGlobalAnsi(windowTitle);
            _instance = NativeMethods.GetModuleHandleA(0);
        }

        public void AddFuncForWindowMessage(uint msg, Func<nuint, nint, nint?> func)
        {
            _funcDic.Add(msg, func);
        }

        public bool RemoveFuncForWindowMessage(uint msg)
        {
            return _funcDic.Remove(msg);
        }

        /// <summary>
        /// Returns null both when no handler is registered and when the handler declines. For
        /// example, a handler that returns 1 makes WndProc return 1 without calling DefWindowProcA.
        /// </summary>
        public nint? InvokeFuncForWindowMessage(uint msg, nuint wParam, nint lParam)
        {
            nint? result = null;
            if (_funcDic.ContainsKey(msg))
            {
                result = _funcDic[msg]?.Invoke(wParam, lParam);
            }

            return result;
        }

        public int Run()
        {
            if (_disposed)
            {
                return -1;
            }

            _wndProc = new NativeMethods.WNDPROC(WndProc);

            NativeMethods.WNDCLASSEXA wc = new NativeMethods.WNDCLASSEXA();
            wc.hInstance = _instance;
            wc.lpszClassName = _className;
            wc.lpfnWndProc = _wndProc;

            _ = NativeMethods.RegisterClassExA(ref wc);

            WindowHandle = NativeMethods.CreateWindowExA(0, _className, _windowTitle, 0x00CF0000 /* WS_OVERLAPPEDWINDOW */,
                                                       0, 0, 0, 0, 0, 0, _instance, 0);
            if (WindowHandle == 0)
            {
                return -1;
            }

            NativeMethods.MSG msg = new NativeMethods.MSG();
            // GetMessageA returns 0 for the quit message and -1 on error, so either one stops the
            // loop.
            while (NativeMethods.GetMessageA(ref msg, WindowHandle, 0, 0) > 0)
            {
                _ = NativeMethods.DispatchMessageA(ref msg);
            }
            return 0;
        }

        public virtual nint WndProc(nint hWnd, uint msg, nuint wParam, nint lParam)
        {
            var funcResult = InvokeFuncForWindowMessage(msg, wParam, lParam);
            if (funcResult != null)
            {
                return funcResult.Value;
            }

            switch (msg)
            {
                case NativeMethods.WM_CLOSE:
                    NativeMethods.DestroyWindow(hWnd);
                    break;
                case NativeMethods.WM_DESTROY:
                    NativeMethods.PostQuitMessage(0);
                    break;
            }
            return NativeMethods.DefWindowProcA(hWnd, msg, wParam, lParam);
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;

            NativeMethods.DestroyWindow(WindowHandle);

            // Each string is zeroed after it is freed, and together with the _disposed flag this
            // keeps a repeated Dispose from freeing it twice.
            if (_className != 0)
            {
                Marshal.FreeHGlobal(_className);
                _className = 0;
            }
            if (_windowTitle != 0)
            {
                Marshal.FreeHGlobal(_windowTitle);
                _windowTitle = 0;
            }
        }
    }
}
