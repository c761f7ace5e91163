/*
 * Wraps a FileStream opened with the given mode and access, and adds a writer, a reader or both
 * depending on that access, so that all of them can be closed together.
 */
using System;
using System.IO;

namespace GarveNo
{
    public class TStream
    {
        public String filename;
        public FileStream fileStream;
        public StreamWriter sw;
        public StreamReader sr;
        public bool eof;

        public TStream(string filename, FileMode mode, FileAccess access)
        {
            this.filename = filename;
            this.fileStream = new FileStream(filename, mode, access);
            this.sw = null;
            this.sr = null;
            this.eof = false;
            // ReadWrite gets both; Read leaves sw null and Write leaves sr null.
            if (access == FileAccess.Write || access == FileAccess.ReadWrite)
                this.sw = new StreamWriter(this.fileStream);
            if (access == FileAccess.Read || access == FileAccess.ReadWrite)
                this.sr = new StreamReader(this.fileStream);
        }

        /// <summary>
        /// Closes the writer, then the reader, then the underlying stream, so buffered writer
        /// output is flushed before the file closes.
        /// </summary>
        public void Close()
        {
            if (this.sw != null)
                this.sw.Close();
            if (this.sr != null)
                this.sr.Close();
            this.fileStream.Close();
        }
    }
}
