// Stand-in for MiniRpcLib: an instance on which actions are registered and then invoked across the
// network. Host and client are one process here, so a call to the server serializes the message and
// hands the copy read back from those bytes to the server's handler, with the sending (local) user.
using System.Linq;
using System.Runtime.CompilerServices;
using MiniRpcLib.Action;
using RoR2;
using UnityEngine.Networking;

namespace MiniRpcLib
{
	public enum Target { Server }

	public static class MiniRpc
	{
		public static MiniRpcInstance CreateInstance(string guid)
		{
			return new MiniRpcInstance();
		}
	}

	public class MiniRpcInstance
	{
		public IRpcAction<T> RegisterAction<T>(Target target, System.Action<NetworkUser, T> action) where T : MessageBase
		{
			return new RpcAction<T> { action = action };
		}

		private class RpcAction<T> : IRpcAction<T> where T : MessageBase
		{
			internal System.Action<NetworkUser, T> action;

			public void Invoke(T argument)
			{
				NetworkWriter writer = new NetworkWriter();
				argument.Serialize(writer);
				T copy = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
				copy.Deserialize(new NetworkReader(writer.ToArray()));
				action(NetworkUser.readOnlyInstancesList.FirstOrDefault(user => user.isLocalPlayer), copy);
			}
		}
	}
}

namespace MiniRpcLib.Action
{
	public interface IRpcAction<T>
	{
		void Invoke(T argument);
	}
}
