using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SetupApiWrapper
{
    /// <summary>
    /// The SetupAPI INF functions of setupapi.dll. Each sets the thread's last error on failure.
    /// </summary>
    public static class Native
    {
        /// <summary>
        /// What SetupOpenInfFile returns when it fails; also marks an InfFile that is not open.
        /// </summary>
        public static readonly IntPtr INVALID_HANDLE = new IntPtr(-1);

        /// <summary>
        /// Points at one line of an open INF file.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct INFCONTEXT
        {
            public IntPtr Inf;
            public IntPtr CurrentInf;
            public uint Section;
            public uint Line;
        }

        /// <summary>
        /// Opens and parses an INF file; errorLine gets the line that could not be parsed.
        /// </summary>
        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr SetupOpenInfFile(string fileName, string infClass, int infStyle, out uint errorLine);

        /// <summary>
        /// Gives the name of the index-th section; fails with ERROR_NO_MORE_ITEMS past the last.
        /// </summary>
        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int SetupEnumInfSections(IntPtr infHandle, uint index, StringBuilder returnBuffer, int returnBufferSize, out uint requiredSize);

        /// <summary>
        /// Finds the first line of a section with the given key, or its first line when key is
        /// null.
        /// </summary>
        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int SetupFindFirstLine(IntPtr infHandle, string section, string key, ref INFCONTEXT context);

        /// <summary>
        /// Releases a handle from SetupOpenInfFile.
        /// </summary>
        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern void SetupCloseInfFile(IntPtr infHandle);

        /// <summary>
        /// The number of values on a line, not counting its key.
        /// </summary>
        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int SetupGetFieldCount(ref INFCONTEXT context);

        /// <summary>
        /// Copies field fieldIndex of a line (0 the key) into returnBuffer; requiredSize counts
        /// the terminating NUL.
        /// </summary>
        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int SetupGetStringField(ref INFCONTEXT context, int fieldIndex, StringBuilder returnBuffer, int returnBufferSize, out int requiredSize);
    }
}
