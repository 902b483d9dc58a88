// LastGameHistory: a row of the last games; no scene of the program holds one, so the test adds it.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LastGameHistoryTests
{
	[Fact]
	public void SetDataShowsTheRoundAndRefusesAnotherZone ()
	{
		try {
			SceneManager.Register ("LastGame", () => new GameObject ("LastGame").AddComponent<LastGameHistory> ());
			Player.Start ("LastGame");
			LastGameHistory last = GameObject.Find ("LastGame").GetComponent<LastGameHistory> ();

			last.SetData ("Sun Dec 13 10:36:17 CEST 2026", 50, 450, "7");
			Assert.Equal ("12/13/2026 10:36:17", last.timeTxt.text);
			Assert.Equal ("50", last.betAmtTxt.text);
			Assert.Equal ("450", last.winAmtTxt.text);
			Assert.Equal ("7", last.spinTxt.text);
			last.SetData ("Sun Dec 13 10:36:17 CET 2026", 50, 450, "7");
			Assert.Equal ("12/13/2026 10:36:17", last.timeTxt.text);
			Assert.Throws<FormatException> (() => last.SetData ("Sun Dec 13 10:36:17 IST 2026", 1, 2, "3"));
		} finally {
			Player.Quit ();
		}
	}
}
