using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// A day picker: date is the chosen day as milliseconds since 1970; its first child is the pop-up.
public class CalendarController : MonoBehaviour
{
	public Text dateTxt;
	DateTime day = DateTime.Today;

	public string date {
		get {
			return (day - new DateTime (1970, 1, 1)).TotalMilliseconds.ToString ("####");
		}
	}

	public void Reset ()
	{
		day = DateTime.Today;
		dateTxt.text = day.ToString ("dd/MM/yyyy");
	}

	public void ChangeDay (int days)
	{
		day = day.AddDays (days);
		dateTxt.text = day.ToString ("dd/MM/yyyy");
	}
}

public class PageControl : MonoBehaviour
{
	public GameObject blocker;
	public Button increaseBtn;
	public Button decreaseBtn;
	public Text pageNumberTxt;
}

// A row of the history list, named by its ticket id.
public class GameHistoryRow : MonoBehaviour
{
	void Awake ()
	{
		GetComponent<Button> ().onClick.AddListener (() => InfoPanel.instance.GHClicked (gameObject.name));
	}
}

// The report of the tickets the info panel holds.
public class Report : MonoBehaviour
{
	public Text ticketsTxt;
	public Text playedTxt;
	public Text wonTxt;
	public Text cancelledTxt;
	public Text endPointsTxt;
	public Text commissionTxt;

	public void OnReportPressed ()
	{
		List<GameHistory> tickets = Aptitude.GameController.Instance.gameHistory;
		int played = 0, won = 0, cancelled = 0, count = 0;
		double comm = 0;
		foreach (GameHistory g in tickets) {
			if (g.cancelled) {
				cancelled += g.playedChips;
				continue;
			}
			count++;
			played += g.playedChips;
			won += g.winChips;
			comm += g.comm;
		}
		ticketsTxt.text = count.ToString ();
		playedTxt.text = played.ToString ();
		wonTxt.text = won.ToString ();
		cancelledTxt.text = cancelled.ToString ();
		endPointsTxt.text = (played - won).ToString ();
		commissionTxt.text = comm.ToString ();
	}
}
