/*
 * Shared game types and plain data records: GameType names each game, InputType and ButtonType are
 * two-member tags, and SpinHistory, TotalWinAmount and ResetData carry a past draw, per-section
 * win totals and a new round's details as public fields.
 */
using System;

namespace GameUtil
{
	// The order is the order of the server's game rooms (SFSConnect.rooms).
	public enum GameType
	{
		/// <summary>
		/// Members take the implicit values 0 to 11, so inserting or reordering one shifts every
		/// later value and the room it maps to.
		/// </summary>
		TC1,
		GameS2W1,
		GameS2W2,
		DOUBLE_CHANCE,
		DCI1,
		AB1,
		GameJJ1,
		Game16C,
		Game52C,
		RT1,
		ABC1,
		TFC1
	}

	public enum InputType
	{
		MOUSE,
		KEYBOARD
	}

	public enum ButtonType
	{
		CLEAR,
		DOUBLE
	}

	[Serializable]
	public class SpinHistory
	{
		public string luckyNo;
		public int bonus;
		public string time;

		public SpinHistory (string luckyNo, int bonus, string time)
		{
			this.luckyNo = luckyNo;
			this.bonus = bonus;
			this.time = time;
		}
	}

	[Serializable]
	public class TotalWinAmount
	{
		public int singleWin;
		public int doubleWin;
		public int tripleWin;
		public int andarWin;
		public int baharWin;
	}

	public class ResetData
	{
		public string spinNo;
		public int sec;
		public string gameID;
		public string nextSpin;
		public string msg;

		public ResetData (string spinNo, int sec, string gameID, string nextSpin, string msg)
		{
			this.spinNo = spinNo;
			this.sec = sec;
			this.gameID = gameID;
			this.nextSpin = nextSpin;
			this.msg = msg;
		}
	}
}
