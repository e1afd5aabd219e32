/*
 * Frames strings and byte arrays on a stream as a 4-byte length followed by the payload, which is
 * how PipePair exchanges each text field. Strings are encoded as UTF-16 through Encoding.Unicode.
 * A null value travels as length -1 and comes back as null, and an empty value travels as length 0
 * and comes back empty. Reader and writer must call these methods in the same order, since only
 * the length prefix marks where a field ends.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace INextimage.Pipes {
    static class StreamExtensions
    {
        public static async Task<string> ReadStringAsync(this Stream stream, CancellationToken cancellationToken = default)
        {
            var buffer = await stream.ReadBufferAsync(cancellationToken);
            return buffer == null ? null : Encoding.Unicode.GetString(buffer);
        }
        public static async Task WriteStringAsync(this Stream stream, string value, CancellationToken cancellationToken = default)
        {
            // Two bytes per character: "Scan" becomes 8 bytes, sent as prefix 8 followed by those
            // bytes.
            var buffer = value == null ? null : Encoding.Unicode.GetBytes(value);
            await stream.WriteBufferAsync(buffer, cancellationToken);
        }
        public static async Task<byte[]> ReadBufferAsync(this Stream stream, CancellationToken cancellationToken = default)
        {
            var length = await stream.ReadIntAsync(cancellationToken);
            if (length < 0) {
                return null;
            }
            using (var buffer = new MemoryStream()) {
                // The chunk is capped at 81920 bytes, so a 200000-byte payload takes at least
                // three reads. For length 0 the chunk is empty and the loop is skipped, returning
                // an empty array.
                var chunk = new byte[Math.Min(length, 81920)];
                var remaining = length;
                while (remaining > 0) {
                    var count = await stream.ReadAsync(chunk, 0, Math.Min(remaining, chunk.Length), cancellationToken);
                    // A zero count means the stream ended; the bytes read so far are returned,
                    // shorter than the announced length.
                    if (count == 0) {
                        break;
                    }
                    buffer.Write(chunk, 0, count);
                    remaining -= count;
                }
                return buffer.ToArray();
            }
        }
        public static async Task WriteBufferAsync(this Stream stream, byte[] value, CancellationToken cancellationToken = default)
        {
            var length = value?.Length ?? -1;
            await stream.WriteIntAsync(length, cancellationToken);
            // Null (-1) and empty (0) values both send only the prefix.
            if (length > 0) {
                await stream.WriteAsync(value, 0, length, cancellationToken);
            }
        }
        public static async Task<int> ReadIntAsync(this Stream stream, CancellationToken cancellationToken = default)
        {
            var buffer = new byte[4];
            await stream.ReadAsync(buffer, 0, 4, cancellationToken);
            // BitConverter uses the host's byte order, the same order WriteIntAsync writes in on
            // such a host.
            return BitConverter.ToInt32(buffer, 0);
        }
        public static async Task WriteIntAsync(this Stream stream, int value, CancellationToken cancellationToken = default)
        {
            var buffer = BitConverter.GetBytes(value);
            await stream.WriteAsync(buffer, 0, 4, cancellationToken);
        }
    }
}
