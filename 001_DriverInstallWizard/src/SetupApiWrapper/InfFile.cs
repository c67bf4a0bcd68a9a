/*
 * Wraps a SetupAPI INF file handle. The path is stored at construction, Open must run before
 * EnumSection or FindFirstKey, and Close or Dispose releases the handle. Each operation records
 * its outcome in the inherited error members: it resets them on success, and on failure it puts
 * the file, the arguments and the system message into _lastMessage. A successful search returns an
 * InfLine that carries the search context, section and file path; a failed one returns null.
 */
using System;
using System.Text;

namespace SetupApiWrapper
{
    public class InfFile : InfError, IDisposable
    {
        private string _file;
        private bool disposed;
        /// <summary>
        /// INVALID_HANDLE marks the closed state, and IsOpen and Close both test against it.
        /// </summary>
        private IntPtr _handle = Native.INVALID_HANDLE;

        public InfFile(string path)
        {
            _file = path;
        }

        public string FilePath
        {
            get
            {
                return _file ?? "<null>";
            }
        }

        public bool IsOpen
        {
            get
            {
                return _handle != Native.INVALID_HANDLE;
            }
        }

        public override string ToString()
        {
            return FilePath;
        }

        public uint Open(out uint errorLineNumber)
        {
            // INF_STYLE_OLDNT | INF_STYLE_WIN4
            _handle = Native.SetupOpenInfFile(_file, null, 3, out errorLineNumber);
            if (_handle == Native.INVALID_HANDLE)
            {
                GetLastError();
                _lastMessage = string.Format("Error opening file '{0}',\r\n  bad line = {1},\r\n  message = \"{2}\"", FilePath, errorLineNumber, LastMessage);
            }
            else
            {
                ResetError();
                errorLineNumber = 0;
            }
            return LastError;
        }

        public uint Open()
        {
            uint errorLineNumber;
            return Open(out errorLineNumber);
        }

        public uint EnumSection(uint index, out string section)
        {
            uint requiredSize = 0;
            var buffer = new StringBuilder(100);
            int result = Native.SetupEnumInfSections(_handle, index, buffer, buffer.Capacity, out requiredSize);
            // A section name that does not fit in 100 characters is fetched once more with a
            // buffer of the reported size, for example capacity 140 after a requiredSize of 140.
            if (requiredSize > buffer.Capacity)
            {
                buffer.Capacity = (int)requiredSize;
                result = Native.SetupEnumInfSections(_handle, index, buffer, buffer.Capacity, out requiredSize);
            }
            // Past the last section the call fails, so enumeration ends at the first index that
            // yields an error and a null section.
            if (result == 0)
            {
                section = null;
                GetLastError();
                _lastMessage = string.Format("Error enumerating section {0} of file '{1}',\r\n  message = \"{2}\"", index, FilePath, LastMessage);
            }
            else
            {
                ResetError();
                section = buffer.ToString();
            }
            return LastError;
        }

        public string EnumSection(uint index)
        {
            string section;
            EnumSection(index, out section);
            return section;
        }

        public InfLine FindFirstLine(string section)
        {
            // A null key makes SetupFindFirstLine return the first line of the section.
            return FindFirstKey(section, null);
        }

        public InfLine FindFirstKey(string section, string key)
        {
            FoundLine line = null;
            var context = default(Native.INFCONTEXT);
            if (Native.SetupFindFirstLine(_handle, section, key, ref context) == 0)
            {
                GetLastError();
                _lastMessage = string.Format("Error finding key '{0}' in section '{1}' of file '{2}',\r\n  message = \"{3}\"", key ?? "<null>", section, FilePath, LastMessage);
            }
            else
            {
                ResetError();
                line = new FoundLine(context, section, _file);
            }
            return line;
        }

        public void Close()
        {
            if (_handle != Native.INVALID_HANDLE)
            {
                Native.SetupCloseInfFile(_handle);
                _handle = Native.INVALID_HANDLE;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag keeps Close from running twice. Dispose and the finalizer share this
        /// path, and disposing is not consulted because the only resource is the native handle.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                Close();
                disposed = true;
            }
        }

        ~InfFile()
        {
            Dispose(false);
        }

        /// <summary>
        /// Fills InfLine's fields from the context of a successful search.
        /// </summary>
        private class FoundLine : InfLine
        {
            public FoundLine(Native.INFCONTEXT context, string section, string file)
            {
                _context = context;
                _section = section;
                _file = file;
            }
        }
    }
}
