/*
 * Helpers for streams and byte arrays used for images and embedded resources. Streams are copied
 * into memory or read into arrays, arrays are wrapped as StreamImageSource objects, and an
 * embedded resource is opened from the assembly of a given type. Several helpers catch every
 * exception and return null instead of throwing, so callers must check for null.
 */
using System;
using System.IO;
using System.Reflection;
using Xamarin.Forms;

namespace Wedding.Extensions
{
    public static class CommonExtensions
    {
        public static MemoryStream AsCopy(this Stream stream)
        {
            if (stream == null)
                throw new ObjectDisposedException(nameof(stream));

            var clone = new MemoryStream();
            stream.CopyTo(clone);
            // Rewinding lets the caller read the copy from the start, while the source stream is
            // left at its end.
            clone.Position = 0;
            return clone;
        }

        public static byte[] ReadBytes(this Stream stream, long offset = 0)
        {
            if (stream == null)
                throw new ObjectDisposedException(nameof(stream));

            // The length is cast to int, so the stream must be seekable and report its Length. For
            // example, offset 10 on a 100-byte stream gives 90 bytes.
            int length = (int)(stream.Length - offset);
            byte[] bytes = new byte[length];

            // Reading starts at the offset whatever the current position is. Afterwards the stream
            // is set to position 0, not back to where it was.
            stream.Seek(offset, SeekOrigin.Begin);
            stream.Read(bytes, 0, length);

            // Set the position of the stream back to start
            stream.Seek(0, SeekOrigin.Begin);

            return bytes;
        }

        public static byte[] AsByteArray(this StreamImageSource streamImageSource)
        {
            var cancellationToken = System.Threading.CancellationToken.None;

            // The stream factory runs with no cancellation, and the call blocks on Result. The
            // returned stream is disposed once its bytes are read.
            using (var stream = streamImageSource.Stream.Invoke(cancellationToken).Result)
                return stream.ReadBytes();
        }

        public static StreamImageSource AsImageSource(this byte[] byteArray)
        {
            try
            {
                if (byteArray == null)
                    return null;

                // The lambda creates a new MemoryStream over the same array each time the image is
                // loaded, so the source can be read more than once.
                return ImageSource.FromStream(() => new MemoryStream(byteArray)) as StreamImageSource;
            }
            catch
            {
                return null;
            }
        }

        public static byte[] AsByteArray(this Stream stream, bool disposeStream = false)
        {
            try
            {
                using (var memoryStream = new MemoryStream())
                {
                    stream.CopyTo(memoryStream);

                    // The source is disposed only after a successful copy and only when
                    // disposeStream is true. If the copy throws, the source stays open and null is
                    // returned.
                    if (disposeStream)
                        stream.Dispose();     

                    return memoryStream.ToArray();
                }
            }
            catch
            {
                return null;
            }
        }

        public static Stream GetResourceStream(string fullPathFileNameEmbeddedResource, Type type)
        {
            try
            {
                // The name must be the full manifest resource name. A name not found in the
                // assembly gives null.
                return type.GetTypeInfo().Assembly.GetManifestResourceStream(fullPathFileNameEmbeddedResource);
            }
            catch
            {
                return null;
            }
        }
    }
}
