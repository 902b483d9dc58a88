// Stand-in for the game server's client library: the wire shared by the
// client and the stand-in server. TCP, one JSON object per line (UTF-8), in both directions:
//   client -> server: {"t":"login","user":..,"password":..,"zone":..}  {"t":"join","room":..}
//                     {"t":"ext","cmd":..,"p":{..}}  {"t":"ping","n":seq}
//   server -> client: {"t":"login","id":..,"name":..}  {"t":"login_error","message":..}
//                     {"t":"join","id":..,"name":..,"users":[{"id":..,"name":..}]}  {"t":"join_error","message":..}
//                     {"t":"ext","cmd":..,"p":{..}}  {"t":"pong","n":seq}
using System.IO;
using System.Text;
using Sfs2X.Entities.Data;

namespace Sfs2X
{
	public static class Wire
	{
		public const string LOGIN = "login";
		public const string LOGIN_ERROR = "login_error";
		public const string JOIN = "join";
		public const string JOIN_ERROR = "join_error";
		public const string EXT = "ext";
		public const string PING = "ping";
		public const string PONG = "pong";
		public static readonly Encoding Utf8 = new UTF8Encoding (false);

		public static SFSObject Envelope (string type)
		{
			SFSObject message = new SFSObject ();
			message.PutUtfString ("t", type);
			return message;
		}

		public static SFSObject Extension (string cmd, ISFSObject parameters)
		{
			SFSObject message = Envelope (EXT);
			message.PutUtfString ("cmd", cmd);
			message.PutSFSObject ("p", parameters ?? new SFSObject ());
			return message;
		}

		// Writes one message as one line; callers serialize writes to the same writer.
		public static void Write (TextWriter writer, ISFSObject message)
		{
			writer.Write (message.ToJson () + "\n");
			writer.Flush ();
		}

		// The next message, or null at the end of the stream; blank lines are skipped.
		public static SFSObject Read (TextReader reader)
		{
			string line;
			while ((line = reader.ReadLine ()) != null) {
				if (line.Trim ().Length > 0) {
					return SFSObject.FromJson (line);
				}
			}
			return null;
		}
	}
}
