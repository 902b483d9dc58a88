// Stand-in for the game server's client library: the connection. A network
// thread connects over TCP, reads the server's lines and queues events; ProcessEvents dispatches
// them on the caller's (the game's main) thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

namespace Sfs2X
{
	public class SmartFox
	{
		const int ConnectTimeoutMs = 8000;

		readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>> ();
		readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action> ();
		readonly Dictionary<int, User> users = new Dictionary<int, User> ();
		readonly object writeLock = new object ();
		readonly ConcurrentDictionary<long, long> pings = new ConcurrentDictionary<long, long> ();
		TcpClient client;
		StreamWriter writer;
		Timer lagTimer;
		long pingSeq;
		volatile bool connected;

		public bool IsConnected { get { return connected; } }

		public void AddEventListener (string type, EventListenerDelegate listener)
		{
			if (!listeners.ContainsKey (type)) {
				listeners [type] = new List<EventListenerDelegate> ();
			}
			listeners [type].Add (listener);
		}

		public void RemoveAllEventListeners ()
		{
			listeners.Clear ();
		}

		public void Connect (string host, int port)
		{
			Disconnect ();
			TcpClient tcp = new TcpClient ();
			client = tcp;
			Thread thread = new Thread (() => Run (tcp, host, port));
			thread.IsBackground = true;
			thread.Name = "Sfs2X network";
			thread.Start ();
		}

		void Run (TcpClient tcp, string host, int port)
		{
			try {
				if (!tcp.ConnectAsync (host, port).Wait (ConnectTimeoutMs)) {
					throw new TimeoutException ();
				}
			} catch (Exception) {
				tcp.Close ();
				Queue (SFSEvent.CONNECTION, "success", false, null);
				return;
			}
			NetworkStream stream = tcp.GetStream ();
			lock (writeLock) {
				writer = new StreamWriter (stream, Wire.Utf8);
			}
			connected = true;
			Queue (SFSEvent.CONNECTION, "success", true, null);
			try {
				StreamReader reader = new StreamReader (stream, Wire.Utf8);
				SFSObject message;
				while ((message = Wire.Read (reader)) != null) {
					Receive (message);
				}
			} catch (Exception) {
			}
			// Only a connection still current and not closed by Disconnect reports the loss.
			if (client == tcp && connected) {
				Close ();
				Queue (SFSEvent.CONNECTION_LOST, "reason", "unknown", null);
			}
		}

		void Receive (SFSObject message)
		{
			switch (message.GetUtfString ("t")) {
			case Wire.LOGIN:
				User me = new User (message.GetInt ("id"), message.GetUtfString ("name"));
				Queue (SFSEvent.LOGIN, "user", me, () => {
					users [me.Id] = me;
				});
				break;
			case Wire.LOGIN_ERROR:
				Queue (SFSEvent.LOGIN_ERROR, "errorMessage", message.GetUtfString ("message"), null);
				break;
			case Wire.JOIN:
				Room room = new Room (message.GetUtfString ("name"));
				ISFSArray seen = message.GetSFSArray ("users");
				Queue (SFSEvent.ROOM_JOIN, "room", room, () => {
					foreach (SFSObject u in seen) {
						if (!users.ContainsKey (u.GetInt ("id"))) {
							users [u.GetInt ("id")] = new User (u.GetInt ("id"), u.GetUtfString ("name"));
						}
					}
				});
				break;
			case Wire.JOIN_ERROR:
				Queue (SFSEvent.ROOM_JOIN_ERROR, "errorMessage", message.GetUtfString ("message"), null);
				break;
			case Wire.EXT:
				Dictionary<string, object> ext = new Dictionary<string, object> ();
				ext ["cmd"] = message.GetUtfString ("cmd");
				ext ["params"] = message.GetSFSObject ("p") ?? new SFSObject ();
				queue.Enqueue (() => Dispatch (new SFSEvent (SFSEvent.EXTENSION_RESPONSE, ext)));
				break;
			case Wire.PONG:
				long sent;
				if (pings.TryRemove (message.GetLong ("n"), out sent)) {
					int lag = (int)((Stopwatch.GetTimestamp () - sent) * 1000 / Stopwatch.Frequency);
					// lagValue here is the round trip of this one ping in milliseconds, unlike the
					// real client, which reports an average over its most recent pings.
					Queue (SFSEvent.PING_PONG, "lagValue", lag, null);
				}
				break;
			}
		}

		// Queues an event with one parameter; the state change runs on the main thread just before it.
		void Queue (string type, string key, object value, Action before)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object> ();
			parameters [key] = value;
			queue.Enqueue (() => {
				if (before != null) {
					before ();
				}
				Dispatch (new SFSEvent (type, parameters));
			});
		}

		void Dispatch (BaseEvent evt)
		{
			List<EventListenerDelegate> list;
			if (listeners.TryGetValue (evt.Type, out list)) {
				foreach (EventListenerDelegate listener in list.ToArray ()) {
					listener (evt);
				}
			}
		}

		public void ProcessEvents ()
		{
			Action next;
			while (queue.TryDequeue (out next)) {
				next ();
			}
		}

		public void Send (IRequest request)
		{
			Send (request.Message);
		}

		void Send (SFSObject message)
		{
			lock (writeLock) {
				if (!connected || writer == null) {
					return;
				}
				try {
					Wire.Write (writer, message);
				} catch (Exception) {
					// A broken connection is reported by the network thread.
				}
			}
		}

		// Pings every interval (the first after one interval); each pong queues PING_PONG.
		public void EnableLagMonitor (bool enabled, int intervalSeconds)
		{
			lock (pings) {
				if (lagTimer != null) {
					lagTimer.Dispose ();
					lagTimer = null;
				}
				if (enabled) {
					int interval = Math.Max (1, intervalSeconds) * 1000;
					lagTimer = new Timer (_ => Ping (), null, interval, interval);
				}
			}
		}

		void Ping ()
		{
			long n = Interlocked.Increment (ref pingSeq);
			pings [n] = Stopwatch.GetTimestamp ();
			SFSObject message = Wire.Envelope (Wire.PING);
			message.PutLong ("n", n);
			Send (message);
		}

		public User GetUserById (int id)
		{
			User user;
			return users.TryGetValue (id, out user) ? user : null;
		}

		// Closes quietly: no event follows.
		public void Disconnect ()
		{
			// The real client dispatches CONNECTION_LOST with reason "manual" after a manual
			// disconnect; this stub only closes the socket and stops the lag timer.
			Close ();
		}

		void Close ()
		{
			EnableLagMonitor (false, 0);
			lock (writeLock) {
				connected = false;
				writer = null;
			}
			if (client != null) {
				client.Close ();
			}
		}
	}
}
