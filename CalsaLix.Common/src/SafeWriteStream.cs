using System;
using System.IO;

namespace CalsaLix.Common
{
    /// <summary>
    /// Writes to a temporary file beside the target. Done() marks the content complete; on
    /// dispose the target is then replaced by the temporary file, otherwise the temporary file
    /// is deleted and the target is left as it was. Data written after Done() (e.g. a writer
    /// flushing on its own dispose) still reaches the file.
    /// </summary>
    public class SafeWriteStream : Stream
    {
        private readonly string _path;
        private readonly string _tempPath;
        private Stream _stream;
        private bool _done;

        public SafeWriteStream(string path, IFileSystem fileSystem)
        {
            _path = path;
            _tempPath = path + ".tmp";
            _stream = fileSystem.CreateFileForWriting(_tempPath);
        }

        public void Done()
        {
            _done = true;
        }

        public override bool CanRead
        {
            get { return false; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override long Length
        {
            get { return _stream.Length; }
        }

        public override long Position
        {
            get { return _stream.Position; }
            set { throw new NotSupportedException(); }
        }

        public override void Flush()
        {
            _stream.Flush();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            _stream.Write(buffer, offset, count);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _stream != null)
            {
                _stream.Dispose();
                _stream = null;
                if (_done)
                    File.Move(_tempPath, _path, true);
                else
                    File.Delete(_tempPath);
            }
            base.Dispose(disposing);
        }
    }
}
