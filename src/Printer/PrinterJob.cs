/*
 * Builds a plain-text page from one GameHistory record and sends it as a single string to
 * Printing.Printer.Print. The page holds header lines, one seat and chips line per bet, and the
 * total.
 */
using System.Linq;
using System.Text;
using UnityEngine;

namespace PrinterComponents
{
	public enum PrintType
	{
		TICKET,
		CLAIM,
		CANCEL,
		REPRINT
	}

	// Composes a ticket's page and hands it to the ticket printer.
	public class PrinterJob : MonoBehaviour
	{
		public void CreateData (GameHistory ticket, PrintType printType, int index)
		{
			StringBuilder page = new StringBuilder ();
			page.AppendLine ("*** " + printType + " ***");
			page.AppendLine ("Game ID: " + ticket.gameId);
			page.AppendLine ("Ticket ID: " + ticket.ticketId);
			page.AppendLine ("Ticket Time: " + ticket.ticketTime);
			page.AppendLine ("Draw Time: " + ticket.DrawTime);
			// The three bet lists are printed in the order BetS, BetD, BetT, and the grouped bets
			// follow after them.
			foreach (Bets bet in ticket.BetS.Concat (ticket.BetD).Concat (ticket.BetT)) {
				page.AppendLine (bet.seatNo + " : " + bet.chips);
			}
			foreach (GroupBets bet in ticket.GroupBs) {
				page.AppendLine (bet.seatNo + " : " + bet.chips);
			}
			page.AppendLine ("Total: " + ticket.playedChips);
			// Only a claim page shows the won amount.
			if (printType == PrintType.CLAIM) {
				page.AppendLine ("Won: " + ticket.winChips);
			}
			// index appears only in this log line and does not change the page.
			Debug.Log ("Printing ticket " + ticket.ticketId + " (" + printType + ", " + index + ")");
			Printing.Printer.Print (page.ToString ());
		}
	}
}
