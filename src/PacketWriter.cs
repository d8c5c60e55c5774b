using System.IO;

public enum RemoteMessage { Invalid }

/// <summary>
/// Frames each message as one type byte, a 4-byte little-endian body length, then the body built in
/// memory.
/// </summary>
public class PacketWriter
{

    // The binary writer for the packet...
    private BinaryWriter writer;

    // The memory stream for the packet...
    private MemoryStream packet;

    // The message that was created:
    private RemoteMessage message;

    // The memory buffer for writing...
    private byte[] buffer = new byte[1024 * 128];

    // Create a new writer:
    public PacketWriter()
    {
        // Setup the memory stream
        packet = new MemoryStream();

        // And our other stuff, too!
        writer = new BinaryWriter(packet);
        // The type stays Invalid until BeginMessage and goes back to it after EndMessage.
        message = RemoteMessage.Invalid;
    }

    // Begin writing a message:
    public void BeginMessage(RemoteMessage message)
    {

        // Set the message:
        this.message = message;

        // Reset the packet:
        packet.Position = 0;
        // Setting Position alone would leave older bytes past a shorter new body inside Length.
        packet.SetLength(0);
    }

    // Write details to a stream:
    public void EndMessage(Stream stream)
    {

        // Write message type,:
        stream.WriteByte((byte)message);

        // Write packet length:
        uint packetLength = (uint)packet.Length;
        // Low byte first. Worked example: a 300-byte body (0x12C) is sent as 2C 01 00 00.
        stream.WriteByte((byte)((packetLength >> 0) & 0xFF));
        stream.WriteByte((byte)((packetLength >> 8) & 0xFF));
        stream.WriteByte((byte)((packetLength >> 16) & 0xFF));
        stream.WriteByte((byte)((packetLength >> 24) & 0xFF));

        // Write the packet:
        packet.Position = 0;
        // The stream is rewound first, or the copy would start at the end of the body. The 128 KiB
        // buffer is reused for every message.
        Utils.CopyToStream(packet, stream, buffer, (int)packet.Length);

        // Set the message back to nothing:
        message = RemoteMessage.Invalid;
    }

    // Write a bool:
    public void Write(bool value)
    {
        writer.Write(value);
    }

    // Write an int:
    public void Write(int value)
    {
        // BinaryWriter writes little-endian, the same order as the length header.
        writer.Write(value);
    }

    // Write a uint:
    public void Write(uint value)
    {
        writer.Write(value);
    }

    // Write a long:
    public void Write(long value)
    {
        writer.Write(value);
    }

    // Write a ulong:
    public void Write(ulong value)
    {
        writer.Write(value);
    }

    // Write a float:
    public void Write(float value)
    {
        writer.Write(value);
    }

    // Write a double:
    public void Write(double value)
    {
        writer.Write(value);
    }

    // Write bytes:
    public void Write(byte[] value)
    {
        // Raw bytes with no length prefix. The reader must already know the count.
        writer.Write(value);
    }

    // Write a string:
    public void Write(string value)
    {
        // A null value throws here, before anything is written.
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(value);
        writer.Write((uint)bytes.Length);
        writer.Write(bytes);
    }

}
