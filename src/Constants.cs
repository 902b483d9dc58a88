/*
 * Holds the user-facing message strings and the server host. SERVER_IP reads GAME_SERVER_IP on
 * every access and falls back to a fixed address when the variable is unset or empty.
 */
using System;

public static class Constants
{
	public const string PASSWORD_CHANGED_INVALID = "Old password is not correct.";
	public const string PASSWORD_CHANGED_MSG = "Password changed successfully.";
	public const string INVALID_CLAIM = "Invalid ticket to claim.";
	public const string NO_RESULT = "No result for this ticket yet.";
	public const string LAST_SPIN_CANT_CLAIM = "Tickets of the current draw can't be claimed.";
	public const string TICKET_CANCEL_FAILED = "Ticket can't be cancelled.";

	// The game server's host: every URL and the game connection use it.
	public static string SERVER_IP {
		get {
			string ip = Environment.GetEnvironmentVariable ("GAME_SERVER_IP");
			return string.IsNullOrEmpty (ip) ? "203.0.113.10" : ip;
		}
	}
}
