/*
 * Reads back the length-prefixed UTF-8 strings that PacketWriter.Write(string) produces, and
 * copies a bounded number of bytes between streams in buffer-sized chunks, as
 * PacketWriter.EndMessage does with its packet.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.IO;

public static class Utils
{

    // Read custom string, aww yay!
    public static string ReadCustomString(this BinaryReader reader)
    {
        uint remaining = reader.ReadUInt32();
        using (MemoryStream bytes = new MemoryStream())
        {
            byte[] chunk = new byte[4096];
            while (remaining > 0)
            {
                // Reads at most 4096 bytes per pass, so a 10000-byte string takes passes of 4096,
                // 4096, then 1808 when each read returns all it asks for.
                int numRead = reader.Read(chunk, 0, (int)Math.Min((uint)chunk.Length, remaining));
                if (numRead <= 0)
                    break;
                bytes.Write(chunk, 0, numRead);
                remaining -= (uint)numRead;
            }
            return System.Text.Encoding.UTF8.GetString(bytes.GetBuffer(), 0, (int)bytes.Length);
        }
    }

    public static void CopyToStream(Stream src, Stream dst, byte[] buffer, int numBytes)
    {
        while (numBytes > 0)
        {
            // Each read is capped at the caller's buffer size, so a larger numBytes is copied over
            // several passes.
            int readThisTime = Math.Min(buffer.Length, numBytes);
            int numRead = src.Read(buffer, 0, readThisTime);
            // At end of stream it stops with the bytes it got.
            if (numRead <= 0)
                break;
            dst.Write(buffer, 0, numRead);
            numBytes -= numRead;
        }
    }

}
