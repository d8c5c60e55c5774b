/*
 * Checks the message helpers on in-memory streams. PacketWriter collects a body between
 * BeginMessage and EndMessage, then writes it to a stream behind a header. ReadCustomString reads
 * a length-prefixed string back. Utils.CopyToStream moves a count of bytes through a
 * caller-supplied buffer.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

public class MessageTests
{
	[Fact]
	public void Job24_PacketWriterFramesAMessageThatTheReaderTakesBack()
	{
		PacketWriter writer = new PacketWriter();
		writer.BeginMessage(RemoteMessage.Invalid);
		writer.Write("skål");
		writer.Write(300);
		MemoryStream stream = new MemoryStream();
		writer.EndMessage(stream);

		byte[] frame = stream.ToArray();
		// The header is the type byte, then the body length as four little-endian bytes. Here it
		// is 13: a 4-byte length, "skål" as 5 UTF-8 bytes ("å" takes two), and a 4-byte int.
		Assert.Equal(new byte[] { (byte)RemoteMessage.Invalid, 13, 0, 0, 0 }, frame.Take(5).ToArray());
		BinaryReader reader = new BinaryReader(new MemoryStream(frame, 5, frame.Length - 5));
		Assert.Equal("skål", reader.ReadCustomString());
		Assert.Equal(300, reader.ReadInt32());
	}

	[Fact]
	public void ANewMessageDropsTheLongerBodyBeforeIt()
	{
		PacketWriter writer = new PacketWriter();
		writer.BeginMessage(RemoteMessage.Invalid);
		writer.Write(new byte[300]);
		writer.EndMessage(new MemoryStream());
		writer.BeginMessage(RemoteMessage.Invalid);
		writer.Write(true);
		MemoryStream stream = new MemoryStream();
		writer.EndMessage(stream);

		// The second frame carries only the single byte for true, length 1, with none of the
		// earlier 300 bytes left over.
		Assert.Equal(new byte[] { 0, 1, 0, 0, 0, 1 }, stream.ToArray());
	}

	[Fact]
	public void ReadCustomStringStopsAtTheEndOfAShortStream()
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		// The prefix claims 10 bytes but only 3 follow, and the reader returns the 3 it finds.
		writer.Write(10u);
		writer.Write(new byte[] { (byte)'o', (byte)'a', (byte)'r' });
		stream.Position = 0;

		Assert.Equal("oar", new BinaryReader(stream).ReadCustomString());
	}

	[Fact]
	public void CopyToStreamCopiesTheCountThroughASmallBuffer()
	{
		byte[] data = Enumerable.Range(0, 100).Select(i => (byte)i).ToArray();
		MemoryStream destination = new MemoryStream();

		// 90 bytes through a 7-byte buffer takes 12 full reads and a last read of 6.
		Utils.CopyToStream(new MemoryStream(data), destination, new byte[7], 90);

		Assert.Equal(data.Take(90).ToArray(), destination.ToArray());

		MemoryStream shortCopy = new MemoryStream();
		// The source holds 5 of the 10 bytes asked for; the copy must return within 5 s with those
		// 5.
		Assert.True(Task.Run(() => Utils.CopyToStream(new MemoryStream(data, 0, 5), shortCopy, new byte[7], 10)).Wait(5000));
		Assert.Equal(data.Take(5).ToArray(), shortCopy.ToArray());
	}
}
