// Stand-in for the game server's client library: the requests the program
// sends. Each one is written on the wire as one JSON line (see Wire.cs).
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
	public interface IRequest
	{
		// The envelope sent on the wire.
		SFSObject Message { get; }
	}

	public class LoginRequest : IRequest
	{
		public SFSObject Message { get; private set; }

		public LoginRequest (string userName, string password, string zoneName)
		{
			Message = Wire.Envelope (Wire.LOGIN);
			Message.PutUtfString ("user", userName);
			Message.PutUtfString ("password", password);
			Message.PutUtfString ("zone", zoneName);
		}
	}

	public class JoinRoomRequest : IRequest
	{
		public SFSObject Message { get; private set; }

		public JoinRoomRequest (string roomName)
		{
			Message = Wire.Envelope (Wire.JOIN);
			Message.PutUtfString ("room", roomName);
		}
	}

	public class ExtensionRequest : IRequest
	{
		public SFSObject Message { get; private set; }

		public ExtensionRequest (string extCmd, ISFSObject parameters)
		{
			Message = Wire.Extension (extCmd, parameters);
		}
	}
}
