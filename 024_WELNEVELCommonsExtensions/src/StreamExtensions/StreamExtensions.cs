using System;
using System.IO;
using System.Text;
using WELNEVEL.Commons.Extensions.StringExtensions;

namespace WELNEVEL.Commons.Extensions.StreamExtensions;

public static class StreamExtensions
{
    public static byte ReadOneByte(this Stream input)
    {
        var data = input.ReadByte();
        // The message always states 1 byte left.
        if(data < 0)
            throw new EndOfStreamException($"End of stream reached with {1} bytes left to read");
        return (byte)data;
    }
        
    /// <summary>
    /// Reads use BitConverter, so byte order is the machine's native order, matching the Write
    /// methods below.
    /// </summary>
    public static short ReadInt16(this Stream input)
    {
        var data = new byte[2];
        input.ReadWholeArray(data);
        return BitConverter.ToInt16(data, 0);
    }

    public static ushort ReadUInt16(this Stream input)
    {
        var data = new byte[2];
        input.ReadWholeArray(data);
        return BitConverter.ToUInt16(data, 0);
    }

    public static int ReadInt32(this Stream input)
    {
        var data = new byte[4];
        input.ReadWholeArray(data);
        return BitConverter.ToInt32(data, 0);
    }

    public static long ReadInt64(this Stream input)
    {
        var data = new byte[8];
        input.ReadWholeArray(data);
        return BitConverter.ToInt64(data, 0);
    }

    public static void WriteInt16(this Stream output, short value)
    {
        var bytes = BitConverter.GetBytes(value);
        output.Write(bytes, 0, bytes.Length);
    }

    public static void WriteInt32(this Stream output, int value)
    {
        var bytes = BitConverter.GetBytes(value);
        output.Write(bytes, 0, bytes.Length);
    }

    public static void WriteInt64(this Stream output, long value)
    {
        var bytes = BitConverter.GetBytes(value);
        output.Write(bytes, 0, bytes.Length);
    }
        
    /// <summary>
    /// Buffer is capped at the input length; an empty input gives a zero-length buffer and nothing
    /// is copied. Length requires a seekable stream.
    /// </summary>
    public static void CopyTo(this Stream input, Stream output)
    {            
        var bufferSize = 32768;
        if (input.Length < bufferSize)
            bufferSize = (int)input.Length;
        CopyTo(input, output, bufferSize);
    }

    /// <summary>
    /// This overload always restores the input position afterwards.
    /// </summary>
    public static void CopyTo(this Stream input, Stream output, int bufferSize)
    {
        input.CopyTo(output, bufferSize: bufferSize, resetPosition: true);
    }

    public static void CopyTo(this Stream input, Stream output, int bufferSize, bool resetPosition)
    {
        // Copies from the current position to the end; restoring position needs a seekable input.
        var buffer = new byte[bufferSize];
        var position = resetPosition ? input.Position : 0;
        while (true)
        {
            var read = input.Read(buffer, 0, buffer.Length);
            if (read <= 0)
                break;
            output.Write(buffer, 0, read);
        }
        if (resetPosition)
            input.Position = position;
    }

    /// <summary>
    /// Reads from a stream until the array is entirely filled.
    /// </summary>
    /// <exception cref="EndOfStreamException">The stream ends
    /// before the array is filled.</exception>
    /// <exception cref="IOException">An I/O error occurs.</exception>
    /// <param name="stream">Stream to read from</param>
    /// <param name="data">Array to fill</param>
    public static void ReadWholeArray(this Stream stream, byte[] data)
    {
        stream.ReadWholeArray(data, 0, data.Length);
    }

    /// <summary>
    /// Writes the whole byte array to a stream.
    /// </summary>
    /// <exception cref="IOException">An I/O error occurs.</exception>
    /// <param name="stream">Stream to write to</param>
    /// <param name="data">Array to write</param>
    public static void WriteWholeArray(this Stream stream, byte[] data)
    {
        stream.Write(data, 0, data.Length);
    }
        
    /// <summary>
    /// Reads from a stream until the array is entirely filled
    /// starting from arbitrary position within the array
    /// </summary>
    /// <exception cref="EndOfStreamException">The stream ends
    /// before the array is filled.</exception>
    /// <exception cref="IOException">An I/O error occurs.</exception>
    /// <param name="stream">Stream to read from</param>
    /// <param name="data">Array to fill</param>
    /// <param name="offset">Offset within data to begin copying data</param>
    /// <param name="count">Number of bytes to read</param>
    public static void ReadWholeArray(this Stream stream, byte[] data, int offset, int count)
    {
        var count1 = count;
        while (count1 > 0)
        {
            // Read may return fewer bytes than requested, so the loop continues until count bytes
            // are filled.
            var data1 = stream.Read(data, offset, count1);
            if (data1 <= 0)
                throw new EndOfStreamException($"End of stream reached with {count1} bytes left to read");
            count1 -= data1;
            offset += data1;
        }
    }
        
    /// <summary>
    /// Reads a stream to the end, returning the data as a byte array
    /// </summary>
    /// <returns>Returns the array of data read from the stream</returns>
    /// <param name="stream">The stream to read all available data from</param>
    public static byte[] ReadFully(this Stream stream)
    {
        // Reads from the current position until Read returns zero.
        var buffer = new byte[32768];
        using var memoryStream = new MemoryStream();
        while (true)
        {
            var count = stream.Read(buffer, 0, buffer.Length);
            if (count <= 0)
                break;
            memoryStream.Write(buffer, 0, count);
        }

        return memoryStream.ToArray();
    }

    /// <summary>
    /// Reads a stream to the end, returning the data as a byte array
    /// using an initial array having the given length if the length of a stream is unknown
    /// </summary>
    /// <returns>Returns the array of data read from the stream</returns>
    /// <param name="stream">The stream to read all available data from</param>
    /// <param name="initialLength">Initial size of the buffer</param>
    public static byte[] ReadFully(this Stream stream, int initialLength)
    {
        // Values below 1 fall back to 32768.
        if (initialLength < 1)
            initialLength = 32768;
        var bytes = new byte[initialLength];
        var offset = 0;
        int read;
        while ((read = stream.Read(bytes, offset, bytes.Length - offset)) > 0) 
        {
            offset += read;
            // A full buffer is probed with one extra byte so an exact-length stream returns the
            // buffer without a copy.
            if(offset == bytes.Length) 
            {
                var next = stream.ReadByte();
                if(next == -1) 
                    return bytes;
                // Capacity doubles; the probed byte goes into the first new slot.
                var newBuf = new byte[bytes.Length * 2];
                Array.Copy(bytes, newBuf, bytes.Length);
                newBuf[offset] = (byte)next;
                bytes = newBuf;
                offset++;
            }
        }
        var result = new byte[offset];
        Array.Copy(bytes, result, offset);
        return result;
    }

    /// <summary>
    /// Reads a single UTF-8 (terminated by LF or CRLF) encoded line from the stream
    /// 
    /// ATTANTION Stream must support Seek to be able reset position to get right offset
    /// </summary>
    /// <param name="stream">The stream to read date line</param>
    /// <returns>UTF-8 string or NULL if cannot read from the stream</returns>
    public static string ReadLine(this Stream stream)
    {
        // Reading overshoots in 256-byte blocks, so the position must be moved back to just after
        // the line end.
        if(!stream.CanSeek)
            throw new IOException("Stream must support 'Seek' operation.");
        long startPos;
        var skipSymbolFound = 0;
        var buffer = new byte[256];

        startPos = stream.Position;

        // total buffer len at beginning 256
        var count = stream.Read(buffer, 0, buffer.Length);
        if (count <= 0)
            return null;

        using var lineData = new MemoryStream(128);
        var lineEnd = false;

        // loop while read >0
        while (count > 0 && !lineEnd)
        {
            for (var i = 0; i < count; i++)
            {
                // Each byte is cast to char only to find line ends; bytes of multi-byte UTF-8
                // characters never equal CR or LF.
                var ch = (char)buffer[i];
                if (ch == '\n')
                {
                    skipSymbolFound++;
                    lineEnd = true;
                    break;
                }
                if (ch == '\r')
                {
                    if (skipSymbolFound > 0)
                    {
                        lineEnd = true;
                        break;
                    }
                    skipSymbolFound++;
                    continue;
                }
                // A lone '\r' followed by another character also ends the line; that character is
                // not consumed.
                if (skipSymbolFound > 0)
                {
                    lineEnd = true;
                    break;
                }
                lineData.WriteByte(buffer[i]);
            }
            // Read again
            if (!lineEnd)
                count = stream.Read(buffer, 0 , buffer.Length);
        }

        // Reset position after future read
        stream.Seek(startPos + lineData.Length + skipSymbolFound, SeekOrigin.Begin);
        var readedLine = Encoding.UTF8.GetString(lineData.ToArray());

        return readedLine;
    }

    /// <summary>
    /// Writes a string to a file.
    /// </summary>
    /// <param name="data">The string to write</param>
    /// <param name="fileName">The destination file</param>
    public static void WriteToFile(this string data, string fileName) => WriteToFile(data, fileName, Encoding.Default);

    /// <summary>
    /// Writes a string to a file.
    /// </summary>
    /// <param name="data">The string to write</param>
    /// <param name="fileName">The destination file</param>
    /// <param name="encoding">Encoding of the written text</param>
    public static void WriteToFile(this string data, string fileName, Encoding encoding) => WriteToFile(encoding.GetBytes(data), fileName);

    /// <summary>
    /// Writes data to a file.
    /// </summary>
    /// <param name="data">The data to write</param>
    /// <param name="fileName">The destination file</param>
    public static void WriteToFile(this byte[] data, string fileName)
    {
        // FileMode.Create truncates an existing file.
        var file = new FileStream(fileName, FileMode.Create);
        try
        {
            file.Write(data, 0, data.Length);
        }
        finally
        {
            file.Close();
        }
    }

    /// <summary>
    /// Writes a string to a stream.
    /// </summary>
    /// <param name="stream">Target stream</param>
    /// <param name="data">Data to be writted</param>
    public static void Write(this System.IO.Stream stream, string data)
    {
        stream.Write(data: data, flush: true);
    }

    /// <summary>
    /// Writes a string to a stream.
    /// </summary>
    /// <param name="stream">Target stream</param>
    /// <param name="data">Data to be writted</param>
    /// <param name="flush">Flush stream after write operation</param>
    public static void Write(this System.IO.Stream stream, string data, bool flush)
    {
        // Null or empty data writes nothing and does not flush.
        if (string.IsNullOrEmpty(data)) 
            return;
        var buffer = data.GetBytes();
        stream.Write(buffer, 0, buffer.Length);
        if (flush)
            stream.Flush();
    }
}
