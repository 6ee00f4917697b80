// Stand-in for UNet (UnityEngine.Networking): whether this process hosts or joins, network ids,
// and messages written to and read from real bytes.
using System.IO;

namespace UnityEngine.Networking
{
	public static class NetworkServer
	{
		public static bool active;
	}

	public static class NetworkClient
	{
		public static bool active;
	}

	public struct NetworkInstanceId
	{
		public uint Value { get; }

		public NetworkInstanceId(uint value)
		{
			Value = value;
		}
	}

	public class NetworkBehaviour : MonoBehaviour
	{
		private static uint lastNetId;

		/// <summary>
		/// Taken from a static counter when the component is created, whereas UNet assigns the id
		/// when the object is spawned.
		/// </summary>
		public NetworkInstanceId netId { get; } = new NetworkInstanceId(++lastNetId);
		public bool isLocalPlayer;
	}

	public abstract class MessageBase
	{
		public virtual void Serialize(NetworkWriter writer)
		{
		}

		public virtual void Deserialize(NetworkReader reader)
		{
		}
	}

	public class NetworkWriter
	{
		private MemoryStream stream = new MemoryStream();
		private BinaryWriter writer;

		public NetworkWriter()
		{
			writer = new BinaryWriter(stream);
		}

		public void Write(int value) => writer.Write(value);
		public void Write(uint value) => writer.Write(value);
		public byte[] ToArray() => stream.ToArray();
	}

	public class NetworkReader
	{
		private BinaryReader reader;

		public NetworkReader(byte[] buffer)
		{
			reader = new BinaryReader(new MemoryStream(buffer));
		}

		public int ReadInt32() => reader.ReadInt32();
		public uint ReadUInt32() => reader.ReadUInt32();
	}
}
