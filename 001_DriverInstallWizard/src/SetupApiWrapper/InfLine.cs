using System;
using System.Text;

namespace SetupApiWrapper
{
    /// <summary>
    /// One line of an open INF file, found by InfFile.FindFirstLine or FindFirstKey. Field 0 is
    /// the line's key, fields 1 and up its comma-separated values. The line is only valid while
    /// its InfFile is open.
    /// </summary>
    public class InfLine
    {
        /// <summary>
        /// The SetupAPI context that points at this line.
        /// </summary>
        protected Native.INFCONTEXT _context;

        /// <summary>
        /// The section the line was found in.
        /// </summary>
        protected string _section;

        /// <summary>
        /// The INF file the line was found in.
        /// </summary>
        protected string _file;

        /// <summary>
        /// Made empty; InfFile fills the context, section and file of the lines it finds.
        /// </summary>
        public InfLine()
        {
        }

        /// <summary>
        /// The number of values on the line, not counting the key; 0 when it cannot be read.
        /// </summary>
        public int GetFieldCount()
        {
            return Native.SetupGetFieldCount(ref _context);
        }

        /// <summary>
        /// Returns field index of the line (0 the key, 1 and up the values) with its %strings%
        /// already replaced, or null when the line has no such field.
        /// </summary>
        public string GetString(int index)
        {
            int requiredSize;
            var buffer = new StringBuilder(256);
            int result = Native.SetupGetStringField(ref _context, index, buffer, buffer.Capacity, out requiredSize);
            // Retries once with the size SetupAPI reports when the buffer is too small.
            if (result == 0 && requiredSize > buffer.Capacity)
            {
                buffer.Capacity = requiredSize;
                result = Native.SetupGetStringField(ref _context, index, buffer, buffer.Capacity, out requiredSize);
            }
            return (result == 0) ? null : buffer.ToString();
        }
    }
}
