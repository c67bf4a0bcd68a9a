using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace SetupApiWrapper
{
    /// <summary>
    /// Keeps the Win32 error of the last SetupAPI call made through a derived class, and the text
    /// that goes with it. A successful call resets both.
    /// </summary>
    public class InfError
    {
        /// <summary>
        /// The text of the last error; derived classes may replace it with a fuller one.
        /// </summary>
        protected string _lastMessage;

        /// <summary>
        /// The text of the last error, or an empty string after a successful call.
        /// </summary>
        public string LastMessage
        {
            get
            {
                return _lastMessage ?? string.Empty;
            }
        }

        /// <summary>
        /// The Win32 error code of the last call, 0 after a successful one.
        /// </summary>
        public uint LastError { get; private set; }

        /// <summary>
        /// Takes the error that the last P/Invoke call left (the SetupAPI codes such as
        /// 0xE0000102 come back as negative ints and are kept as their uint bits) and its
        /// system text.
        /// </summary>
        protected void GetLastError()
        {
            int code = Marshal.GetLastWin32Error();
            LastError = unchecked((uint)code);
            _lastMessage = new Win32Exception(code).Message;
        }

        /// <summary>
        /// Marks the last call as successful.
        /// </summary>
        protected void ResetError()
        {
            LastError = 0;
            _lastMessage = string.Empty;
        }
    }
}
