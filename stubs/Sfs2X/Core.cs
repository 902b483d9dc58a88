// Stand-in for the game server's client library: the events the client
// queues and dispatches, with the parameters the program reads.
using System.Collections.Generic;

namespace Sfs2X.Core
{
	public delegate void EventListenerDelegate (BaseEvent evt);

	public class BaseEvent
	{
		public string Type { get; private set; }
		public IDictionary<string, object> Params { get; private set; }

		public BaseEvent (string type, IDictionary<string, object> parameters)
		{
			Type = type;
			Params = parameters ?? new Dictionary<string, object> ();
		}
	}

	public class SFSEvent : BaseEvent
	{
		public const string CONNECTION = "connection";
		public const string CONNECTION_LOST = "connectionLost";
		public const string LOGIN = "login";
		public const string LOGIN_ERROR = "loginError";
		public const string ROOM_JOIN = "roomJoin";
		public const string ROOM_JOIN_ERROR = "roomJoinError";
		public const string EXTENSION_RESPONSE = "extensionResponse";
		public const string PING_PONG = "pingPong";

		public SFSEvent (string type, IDictionary<string, object> parameters) : base (type, parameters)
		{
		}
	}
}
