// A plain stand-in for the game's server: its HTTP answers, a tiny HTTP/1.1 GET responder on
// loopback. 9097 answers the client version check; 8045 the ticket history and the day's results.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Sfs2X;
using Sfs2X.Entities.Data;

namespace GameServer
{
	public partial class Server
	{
		// Reads one GET request and answers the handler's JSON (null: 404), then closes.
		void ServeHttp (TcpClient client, Func<string, Dictionary<string, string>, string, string> handler)
		{
			using (client) {
				try {
					NetworkStream stream = client.GetStream ();
					StreamReader reader = new StreamReader (stream, Encoding.ASCII);
					string[] request = (reader.ReadLine () ?? "").Split (' ');
					while (!string.IsNullOrEmpty (reader.ReadLine ())) {
					}
					string target = request.Length > 1 ? request [1] : "/";
					int mark = target.IndexOf ('?');
					string path = mark < 0 ? target : target.Substring (0, mark);
					string query = mark < 0 ? "" : target.Substring (mark + 1);
					Dictionary<string, string> args = new Dictionary<string, string> ();
					foreach (string pair in query.Split ('&').Where (x => x.Length > 0)) {
						int eq = pair.IndexOf ('=');
						string key = Uri.UnescapeDataString ((eq < 0 ? pair : pair.Substring (0, eq)).Replace ('+', ' '));
						args [key] = eq < 0 ? "" : Uri.UnescapeDataString (pair.Substring (eq + 1).Replace ('+', ' '));
					}
					string body;
					lock (gate) {
						body = request [0] == "GET" ? handler (path, args, query) : null;
					}
					byte[] content = Wire.Utf8.GetBytes (body ?? "{\"error\":\"not found\"}");
					string head = "HTTP/1.1 " + (body == null ? "404 Not Found" : "200 OK") + "\r\nContent-Type: application/json; charset=utf-8\r\n"
						+ "Content-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
					stream.Write (Encoding.ASCII.GetBytes (head));
					stream.Write (content);
				} catch (Exception) {
				}
			}
		}

		string Version (string path, Dictionary<string, string> args, string query)
		{
			if (path != "/api/gameHistoryREST/getversion") {
				return null;
			}
			SFSObject version = new SFSObject ();
			version.PutUtfString ("P", "printer game client");
			version.PutUtfString ("D", settings.ClientVersion);
			version.PutUtfString ("M", "Please install version " + settings.ClientVersion + " of the game client.");
			return version.ToJson ();
		}

		string History (string path, Dictionary<string, string> args, string query)
		{
			// A username that doesn't exist (account null) gets an empty list.
			Account account;
			accounts.TryGetValue (Arg (args, "username"), out account);
			string code = Arg (args, "game");
			DateTime from = DayArg (args, "fromDate"), to = DayArg (args, "toDate");
			switch (path) {
			case "/gameserver/printerGameResultREST/index":
				int offset;
				int.TryParse (Arg (args, "offset"), out offset);
				List<Ticket> found = tickets.Where (t => account != null && t.Owner == account && t.Game.Code == code
					&& t.Time.Date >= from && t.Time.Date <= to).OrderByDescending (t => t.Id).ToList ();
				SFSArray data = new SFSArray ();
				foreach (Ticket ticket in found.Skip (Math.Max (0, offset)).Take (100)) {
					data.AddSFSObject (TicketJson (ticket));
				}
				SFSObject page = new SFSObject ();
				page.PutInt ("totalCount", found.Count);
				page.PutSFSArray ("data", data);
				return page.ToJson ();
			case "/gameserver/printerGameResultREST/listTodayGames":
				IEnumerable<Draw> draws = account == null ? new Draw[0]
					: rooms.Values.SelectMany (r => r.Draws).Where (d => d.Code == code && d.Time.Date == from).OrderByDescending (d => d.Time);
				return "[" + string.Join (",", draws.Select (d => {
					SFSObject result = new SFSObject ();
					result.PutUtfString ("spinTime", Stamp (d.Time));
					result.PutUtfString ("luckyNo", d.LuckyNo);
					result.PutInt ("bonusSpinVal", 1);
					return result.ToJson ();
				})) + "]";
			}
			return null;
		}

		static string Arg (Dictionary<string, string> args, string key)
		{
			string value;
			return args.TryGetValue (key, out value) ? value : "";
		}

		// A day argument (client midnight in ms); missing or garbled: today.
		static DateTime DayArg (Dictionary<string, string> args, string key)
		{
			long ms;
			return long.TryParse (Arg (args, key), out ms) ? Day (ms) : DateTime.Today;
		}

		// A ticket in exactly the fields and number kinds InfoPanel.loadData reads.
		SFSObject TicketJson (Ticket ticket)
		{
			SFSObject json = new SFSObject ();
			json.PutInt ("ticketId", ticket.Id);
			json.PutInt ("playedChips", ticket.Played);
			json.PutInt ("winChips", ticket.Cancelled ? 0 : ticket.Win);
			json.PutBool ("claimed", ticket.Claimed);
			json.PutInt ("gameId", ticket.GameId);
			json.PutDouble ("stokezPoints", Math.Round (ticket.Played * 0.025, 2));
			json.PutUtfString ("luckyNo", ticket.Result ?? "");
			json.PutInt ("bonusSpinVal", 1);
			json.PutUtfString ("spinTime", ticket.SpinTime);
			json.PutUtfString ("ticketTime", Stamp (ticket.Time));
			json.PutBool ("cancelled", ticket.Cancelled);
			SFSArray bets = new SFSArray (), groupBets = new SFSArray ();
			foreach (Bet bet in ticket.Bets) {
				SFSObject entry = new SFSObject ();
				if (ticket.Game.GroupBets) {
					entry.PutUtfString ("group", bet.Group);
				}
				entry.PutUtfString ("seatNo", bet.Seat);
				entry.PutInt ("chips", bet.Chips);
				entry.PutInt ("prize", bet.Prize);
				(ticket.Game.GroupBets ? groupBets : bets).AddSFSObject (entry);
			}
			json.PutSFSArray ("bets", bets);
			json.PutSFSArray ("groupBets", groupBets);
			return json;
		}
	}
}
