/*
 * A stream that forwards Write, Flush and Close to the stream passed to its constructor and
 * supports no reading, seeking or length.
 */
namespace Selmevik.Web.Base.Helpers.StreamHelpers
{
    using System.IO;

    /// <summary>
    /// A response filter that hands everything written to it on to the filter it wraps, unchanged.
    /// </summary>
    public class PassThroughFilter : Stream
    {
        private readonly Stream innerFilter;

        public PassThroughFilter(Stream innerFilter)
        {
            this.innerFilter = innerFilter;
        }

        public override bool CanRead
        {
            // The stream is write-only: reads and seeks are refused, so CanRead and CanSeek are
            // false and the matching members throw NotSupportedException.
            get { return false; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            // The stream is writable exactly when the wrapped stream is.
            get { return this.innerFilter.CanWrite; }
        }

        public override long Length
        {
            // Length and Position are unsupported, which matches CanSeek being false.
            get { throw new System.NotSupportedException(); }
        }

        public override long Position
        {
            get { throw new System.NotSupportedException(); }
            set { throw new System.NotSupportedException(); }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // Bytes are passed on untouched, in the same slice of the buffer.
            this.innerFilter.Write(buffer, offset, count);
        }

        public override void Flush()
        {
            this.innerFilter.Flush();
        }

        public override void Close()
        {
            // The wrapped stream is closed first, and then base.Close runs this stream's own
            // disposal.
            this.innerFilter.Close();
            base.Close();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new System.NotSupportedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new System.NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new System.NotSupportedException();
        }
    }
}
