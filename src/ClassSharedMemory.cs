/*
 * Shares one line of UTF-8 text between processes through a named memory-mapped region guarded by
 * a named mutex. TryOpenExisting (or Open) opens or creates both objects, and Write needs it
 * called first, since Write returns false while no mapping is held. Read maps the region itself on
 * demand. Both Write and Read look the mutex up by name, wait on it, work from the start of the
 * view and release it whether they succeed or throw. Close drops both handles and resets the flag
 * that Exists reports.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace MarinePlotter
{
    public class ClassSharedMemory : IDisposable
    {
        private readonly SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, true);

        /// <summary>
        /// The only constructor overwrites all three of these values.
        /// </summary>
        private readonly string mmfName = "Multi-Process MarinePlotter";
        private readonly string mutexName = "Multi-Process MarinePlotter Mutex";
        private readonly int mmfSize = 256;

        private bool disposed = false;
        /// <summary>
        /// True only when TryOpenExisting had to create the named mutex itself. Exists returns it,
        /// and Close resets it.
        /// </summary>
        private bool bCreated = false;
        private MemoryMappedFile mmf;
        private Mutex mutex;

        public ClassSharedMemory(string mmfName, string mutexName, int mmfSize)
        {
            this.mutexName = mutexName;
            this.mmfName = mmfName;
            this.mmfSize = mmfSize;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    handle.Dispose();
                    if (mutex != null) mutex.Dispose();
                    if (mmf != null) mmf.Dispose();
                }
                disposed = true;
            }
        }

        public void TryOpenExisting()
        {
            // An existing mutex is reused. Only when none exists is one created, unowned (false),
            // and bCreated records whether this call made it.
            if (!Mutex.TryOpenExisting(mutexName, out mutex))
            {
                mutex = new Mutex(false, mutexName, out bCreated);
            }
            try
            {
                mmf = MemoryMappedFile.CreateOrOpen(mmfName, mmfSize, MemoryMappedFileAccess.ReadWrite);
            }
            catch (Exception) { throw; }
        }

        public bool Write(string line)
        {
            try
            {
                if (mmf == null)
                    return false;

                // The mutex is looked up by name on every call, which replaces the field.
                mutex = Mutex.OpenExisting(mutexName);
                if (mutex == null)
                    return false;

                mutex.WaitOne();

                using (MemoryMappedViewStream s = mmf.CreateViewStream())
                {
                    StreamWriter sw = new StreamWriter(s, Encoding.UTF8);
                    // CR and LF are stripped so the text stays a single line that Read's ReadLine
                    // returns whole, e.g. "A\r\nB" is written as "AB".
                    line = line.Replace("\r", "");
                    line = line.Replace("\n", "");
                    // Each write starts at offset 0 and does not clear the view. A shorter line
                    // leaves old bytes after its newline, which ReadLine never reaches.
                    sw.WriteLine(line);
                    sw.Flush();
                }
            }
            catch (Exception)
            {
                // The mutex is released before rethrowing so waiters in other processes are not
                // blocked.
                mutex.ReleaseMutex();
                throw;
            }
            mutex.ReleaseMutex();
            return true;
        }

        public string Read()
        {
            // Unlike Write, which returns false without a mapping, Read creates or opens the
            // mapping itself.
            if (mmf == null)
            {
                try
                {
                    mmf = MemoryMappedFile.CreateOrOpen(mmfName, mmfSize, MemoryMappedFileAccess.ReadWrite);
                }
                catch (Exception)
                {
                    throw;
                }
            }

            if (mmf == null)
                return "";

            mutex = Mutex.OpenExisting(mutexName);
            if (mutex == null)
                return "";

            // This blocks until no other holder in any process owns the mutex.
            mutex.WaitOne();
            string line = "";
            try
            {
                using (MemoryMappedViewStream s = mmf.CreateViewStream())
                {
                    StreamReader sr = new StreamReader(s, Encoding.UTF8);
                    line = sr.ReadLine();
                }
            }
            catch (Exception)
            {
                mutex.ReleaseMutex();
                throw;
            }
            mutex.ReleaseMutex();
            return line;
        }

        public void Close()
        {
            if (mmf != null)
            {
                mmf.Dispose();
                mmf = null;
            }
            if (mutex != null)
            {
                mutex.Dispose();
                mutex = null;
            }
            // After Close, Exists reports false until a later TryOpenExisting creates the mutex
            // again.
            bCreated = false;
        }

        public void Open()
        {
            TryOpenExisting();
        }

        public bool Exists()
        {
            return bCreated;
        }

        public bool Running()
        {
            // True when a mutex of this name exists in any process. The out argument also replaces
            // the field, setting it to null when none exists.
            return (Mutex.TryOpenExisting(mutexName, out mutex));
        }

        public bool IsDisposed()
        {
            return disposed;
        }
    }
}
