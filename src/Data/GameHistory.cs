/*
 * Serializable records for tickets and draw results. Bets is one seat's stake with its chips and
 * prize; GroupBets adds a group ID. GameHistory is one ticket, with single, double and triple bet
 * lists, group bets, its draw result and its claim and cancel flags. ResultHistory is one draw's
 * date, result and bonus. The constructors copy arguments field by field with no checks.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Bets
{
	public string seatNo;
	public int chips;
	public double prize;

	public Bets (string seatNo, int chips, double prize)
	{
		this.seatNo = seatNo;
		this.chips = chips;
		this.prize = prize;
	}
}

[Serializable]
public class GroupBets
{
	public string groupID;
	public string seatNo;
	public int chips;
	public double prize;

	public GroupBets (string groupID, string seatNo, int chips, double prize)
	{
		this.groupID = groupID;
		this.seatNo = seatNo;
		this.chips = chips;
		this.prize = prize;
	}
}

[Serializable]
public class GameHistory
{
	public string gameId;
	public int playedChips;
	public int winChips;
	public bool claimed;
	public int ticketId;
	public List<Bets> BetS;
	public List<Bets> BetD;
	public List<Bets> BetT;
	/// <summary>
	/// GameCentre.UpdateLuckyResponse writes the draw result here only while the field equals the
	/// empty string.
	/// </summary>
	public string luckyNo;
	public int bonusSpinVal;
	public string DrawTime;
	public string ticketTime;
	public bool cancelled;
	public double comm;
	public List<GroupBets> GroupBs;
	public bool hasBonus;

	public GameHistory (string gameId, int playedChips, int winChips, bool claimed, int ticketId, List<Bets> betS, List<Bets> betD, List<Bets> betT, string luckyNo, int bonusSpinVal, string drawTime, string ticketTime, bool cancelled, double comm, List<GroupBets> groupBs, bool hasBonus)
	{
		this.gameId = gameId;
		this.playedChips = playedChips;
		this.winChips = winChips;
		this.claimed = claimed;
		this.ticketId = ticketId;
		// The lists are stored by reference, not copied, so later changes the caller makes to them
		// show in the ticket.
		BetS = betS;
		BetD = betD;
		BetT = betT;
		this.luckyNo = luckyNo;
		this.bonusSpinVal = bonusSpinVal;
		DrawTime = drawTime;
		this.ticketTime = ticketTime;
		this.cancelled = cancelled;
		this.comm = comm;
		GroupBs = groupBs;
		this.hasBonus = hasBonus;
	}
}

[Serializable]
public class ResultHistory
{
	public string date;
	public string result;
	public string bonus;

	public ResultHistory (string date, string result, string bonus)
	{
		this.date = date;
		this.result = result;
		this.bonus = bonus;
	}
}
