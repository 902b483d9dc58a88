/*
 * Wraps a SmartFox client for the game server. Login throws away any earlier client, builds a new
 * one, registers every handler and connects. Success then leads to the login request, which leads
 * to the lobby join. Handlers run only when Update calls ProcessEvents, so they run in Unity's
 * frame loop. Connection and login failures stop the login loader and show an alert. Extension
 * responses and lag values go out through two events for other components to handle.
 */
using System;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;

namespace Aptitude
{
	// The connection to the game server: login, rooms, extension requests and the lag monitor.
	public class SFSConnect : MonoBehaviour
	{
		private static SFSConnect sfsConnect;

		public static SFSConnect Instance {
			get {
				if (sfsConnect == null) {
					// Finds the first SFSConnect in the scene and caches it. The property stays
					// null if there is none and searches again on the next read.
					sfsConnect = FindObjectOfType<SFSConnect> ();
				}
				return sfsConnect;
			}
		}

		// The server's game rooms, in the order of GameUtil.GameType.
		static readonly string[] rooms = { "TC1", "STW1", "STW2", "DC1", "DCI1", "AB1", "JJ1", "SC1", "FC1", "RT1", "ABC1", "TFC1" };

		public const int PORT = 9933;
		public string zone = "Printer";

		public delegate void ExtensionResponse (string cmd, ISFSObject dt);

		public event ExtensionResponse onExtensionResponse;

		public event Action<int> onPingPong;

		SmartFox sfs;
		string userName, password;

		void Update ()
		{
			if (sfs != null) {
				// ProcessEvents dispatches queued client events to the handlers registered in
				// Login; without this call none of them runs.
				sfs.ProcessEvents ();
			}
		}

		public void Login (string userName, string password)
		{
			this.userName = userName;
			this.password = password;
			if (sfs != null) {
				// The old client's listeners are removed before it disconnects, so its
				// lost-connection event cannot raise an alert during the new attempt.
				sfs.RemoveAllEventListeners ();
				sfs.Disconnect ();
			}
			sfs = new SmartFox ();
			sfs.AddEventListener (SFSEvent.CONNECTION, OnConnection);
			sfs.AddEventListener (SFSEvent.CONNECTION_LOST, OnConnectionLost);
			sfs.AddEventListener (SFSEvent.LOGIN, OnLogin);
			sfs.AddEventListener (SFSEvent.LOGIN_ERROR, OnLoginError);
			sfs.AddEventListener (SFSEvent.ROOM_JOIN, OnRoomJoin);
			sfs.AddEventListener (SFSEvent.ROOM_JOIN_ERROR, OnRoomJoinError);
			sfs.AddEventListener (SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
			sfs.AddEventListener (SFSEvent.PING_PONG, OnPingPong);
			sfs.Connect (Constants.SERVER_IP, PORT);
		}

		void OnConnection (BaseEvent evt)
		{
			if ((bool)evt.Params ["success"]) {
				// The credentials stored by Login are sent only once the connection succeeds.
				sfs.Send (new LoginRequest (userName, password, zone));
			} else {
				LoginFailed ("Error Connecting to server");
			}
		}

		void OnConnectionLost (BaseEvent evt)
		{
			LoginFailed ("Unable to connect server...");
		}

		void OnLogin (BaseEvent evt)
		{
			// Turns the lag monitor on at a 3-second interval. Its PING_PONG events reach
			// onPingPong.
			sfs.EnableLagMonitor (true, 3);
			sfs.Send (new JoinRoomRequest ("Lobby"));
		}

		void OnLoginError (BaseEvent evt)
		{
			LoginFailed ((string)evt.Params ["errorMessage"]);
		}

		void LoginFailed (string message)
		{
			UIManager.Instance.login.GetComponent<Login> ().StopLoaderAnim ();
			UIManager.Instance.ShowAlertDialog (message);
		}

		void OnRoomJoin (BaseEvent evt)
		{
			Room room = (Room)evt.Params ["room"];
			if (room.Name == "Lobby") {
				UIManager.Instance.login.GetComponent<Login> ().StopLoaderAnim ();
				UIManager.Instance.lobby.GetComponent<LobbyCS> ().OnLobbyJoined ();
			} else {
				// The room's position in rooms becomes the GameType; a name missing from the list
				// casts -1.
				UIManager.Instance.SwitchGame ((GameUtil.GameType)Array.IndexOf (rooms, room.Name), room.Name);
			}
		}

		void OnRoomJoinError (BaseEvent evt)
		{
			UIManager.Instance.ShowAlertDialog ((string)evt.Params ["errorMessage"]);
		}

		void OnExtensionResponse (BaseEvent evt)
		{
			if (onExtensionResponse != null) {
				// Subscribers get the command name and the params object as the server sent them.
				onExtensionResponse ((string)evt.Params ["cmd"], (ISFSObject)evt.Params ["params"]);
			}
		}

		void OnPingPong (BaseEvent evt)
		{
			if (onPingPong != null) {
				onPingPong ((int)evt.Params ["lagValue"]);
			}
		}

		public User GetUserById (int id)
		{
			return sfs.GetUserById (id);
		}

		public void JoinRoom (string roomName)
		{
			sfs.Send (new JoinRoomRequest (roomName));
		}

		public void SendExtensionRequest (string cmd, ISFSObject data)
		{
			sfs.Send (new ExtensionRequest (cmd, data));
		}

		// Keeps the session from expiring while the player sits through a draw.
		public void SendNeverExpireSessionRequest ()
		{
			SendExtensionRequest ("PRINTER_NEVER_EXPIRE_SESSION", new SFSObject ());
		}

		public void OnApplicationQuit ()
		{
			if (sfs != null && sfs.IsConnected) {
				sfs.Disconnect ();
			}
		}
	}
}
