using System;
using UnityEngine;
using UnityEngine.UI;

namespace TC1
{
	public class PayslipSlot
	{
		public string seat;
		public int chip;
		public int winPrize;

		public PayslipSlot (string seat, int chip, int winPrize)
		{
			this.seat = seat;
			this.chip = chip;
			this.winPrize = winPrize;
		}
	}

	// A seat: named by its seat number, it bets the current chip when clicked and shows its bet.
	public class UISetup : MonoBehaviour
	{
		public Text betTxt;

		public void OnSeatPressed ()
		{
			UIManager.Instance.SendBetRequest (gameObject.name, OnBetError);
		}

		void OnBetError (Exception e)
		{
			UIManager.Instance.UpdateStatusMsg (e is MaxLimitReachedException ? "Bet limit reached" : e.Message);
		}

		public void SetBet (int chips)
		{
			betTxt.text = chips > 0 ? chips.ToString () : string.Empty;
		}

		public void clear (bool selected)
		{
			betTxt.text = string.Empty;
		}
	}

	// The win highlight over the board; Reset hides it.
	public class Highlight : MonoBehaviour
	{
		public void Reset ()
		{
			gameObject.SetActive (false);
		}
	}
}

namespace STW1
{
	public class HighlightSTW : TC1.Highlight
	{
	}
}

namespace STW2
{
	public class HighlightSTW : TC1.Highlight
	{
	}
}

namespace JJ1
{
	public class HighLightJJ : TC1.Highlight
	{
	}
}
