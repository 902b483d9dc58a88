// A plain stand-in for the game's server: the one small table of rooms, their outcomes, the seats
// they take and what a seat pays. Not the real server's rules.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	enum Kind { Digits, AndarBahar, Cards, AndarBaharCards }

	class Game
	{
		public readonly string Code;
		public readonly Kind Kind;
		public readonly List<string> Outcomes;
		public readonly string Rules;

		Game (string code, Kind kind, IEnumerable<string> outcomes, string rules)
		{
			Code = code;
			Kind = kind;
			Outcomes = outcomes.ToList ();
			Rules = rules;
		}

		// Room name -> game. The history code groups rooms: STW2 shares STW1's, DCI1 shares DC1's.
		public static readonly Dictionary<string, Game> Rooms = new Dictionary<string, Game> {
			{ "TC1", Digits ("TC1", 3) },
			{ "STW1", Digits ("STW1", 1) },
			{ "STW2", Digits ("STW1", 1) },
			{ "DC1", Digits ("DC1", 2) },
			{ "DCI1", Digits ("DC1", 2) },
			{ "AB1", new Game ("AB1", Kind.AndarBahar, Numbers (2),
				"Result 00-99.\nA0-A9 bets the first digit (andar), B0-B9 the second (bahar): pays 9x.\nTwo digits bet the whole result: pays 90x.") },
			{ "JJ1", Cards ("JJ1", Pairs (3, 4)) },
			{ "SC1", Cards ("SC1", Pairs (4, 4)) },
			{ "FC1", Cards ("FC1", from suit in Enumerable.Range (0, 4) from value in Enumerable.Range (0, 13) select suit + "" + value) },
			{ "RT1", Cards ("RT1", Enumerable.Range (0, 38).Select (n => n.ToString ())) },
			{ "ABC1", new Game ("ABC1", Kind.AndarBaharCards,
				from side in Enumerable.Range (0, 2) from suit in Enumerable.Range (0, 4) from value in Enumerable.Range (0, 13) select side + "" + suit + value,
				"A card falls on andar (0) or bahar (1).\nBet 0 or 1: pays 2x.") },
			{ "TFC1", Cards ("TFC1", Pairs (6, 4)) },
		};

		static Game Digits (string code, int length)
		{
			string pays = string.Join (", ", Enumerable.Range (1, length).Select (n => Multiplier (n) + "x for " + n));
			return new Game (code, Kind.Digits, Numbers (length),
				"Result of " + length + " digit(s).\nA seat of 1 to " + length + " digits wins when the result ends with it.\nPays " + pays + " digit(s).");
		}

		static Game Cards (string code, IEnumerable<string> outcomes)
		{
			return new Game (code, Kind.Cards, outcomes,
				"One card is drawn.\nBet one card or a comma-separated group of cards.\nPays (cards in the game / cards in the bet) x chips.");
		}

		static IEnumerable<string> Numbers (int length)
		{
			return Enumerable.Range (0, (int)Math.Pow (10, length)).Select (n => n.ToString ().PadLeft (length, '0'));
		}

		static IEnumerable<string> Pairs (int values, int suits)
		{
			return from value in Enumerable.Range (0, values) from suit in Enumerable.Range (0, suits) select value + "" + suit;
		}

		static int Multiplier (int length)
		{
			return 9 * (int)Math.Pow (10, length - 1);
		}

		public bool GroupBets { get { return Kind == Kind.Cards; } }

		static bool AllDigits (string s)
		{
			return s.Length > 0 && s.All (char.IsDigit);
		}

		public bool Valid (string seat)
		{
			if (string.IsNullOrEmpty (seat)) {
				return false;
			}
			switch (Kind) {
			case Kind.Digits:
				return AllDigits (seat) && seat.Length <= Outcomes [0].Length;
			case Kind.AndarBahar:
				return seat.Length == 2 && ((seat [0] == 'A' || seat [0] == 'B') && char.IsDigit (seat [1]) || AllDigits (seat));
			case Kind.Cards:
				string[] cards = seat.Split (',');
				return cards.All (Outcomes.Contains) && cards.Distinct ().Count () == cards.Length;
			default:
				return seat == "0" || seat == "1";
			}
		}

		// What a valid seat's bet of chips wins on the result (0 when it loses).
		public int Prize (string seat, int chips, string result)
		{
			switch (Kind) {
			case Kind.Digits:
				return result.EndsWith (seat, StringComparison.Ordinal) ? chips * Multiplier (seat.Length) : 0;
			case Kind.AndarBahar:
				if (seat [0] == 'A') return result [0] == seat [1] ? chips * 9 : 0;
				if (seat [0] == 'B') return result [1] == seat [1] ? chips * 9 : 0;
				return result == seat ? chips * 90 : 0;
			case Kind.Cards:
				string[] cards = seat.Split (',');
				return cards.Contains (result) ? Outcomes.Count / cards.Length * chips : 0;
			default:
				return result [0] == seat [0] ? chips * 2 : 0;
			}
		}

		// The "lucky" field a seat's win adds to.
		public string Section (string seat)
		{
			switch (Kind) {
			case Kind.Digits:
				return seat.Length == 1 ? "single_bet_won" : seat.Length == 2 ? "double_bet_won" : "triple_bet_won";
			case Kind.AndarBahar:
				return seat [0] == 'A' ? "andhar_bet_won" : seat [0] == 'B' ? "bahar_bet_won" : "double_bet_won";
			case Kind.Cards:
				return "single_bet_won";
			default:
				return seat == "0" ? "andhar_bet_won" : "bahar_bet_won";
			}
		}

		// Multiplier per seat length (section), for the digit games.
		public Dictionary<int, int> PrizeChips ()
		{
			Dictionary<int, int> prizes = new Dictionary<int, int> ();
			if (Kind == Kind.Digits) {
				for (int n = 1; n <= Outcomes [0].Length; n++) {
					prizes [n] = Multiplier (n);
				}
			} else if (Kind == Kind.AndarBahar) {
				prizes [1] = 9;
				prizes [2] = 90;
			}
			return prizes;
		}
	}
}
