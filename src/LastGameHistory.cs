using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class LastGameHistory : MonoBehaviour
{
	public Text timeTxt;
	public Text betAmtTxt;
	public Text winAmtTxt;
	public Text spinTxt;

	public void SetData(string time, int betAmt, int winAmt, string spin)
	{
		// The server's time, in summer ("CEST") or winter ("CET"); any other zone text makes
		// ParseExact throw.
		string[] format = { "ddd MMM dd HH:mm:ss CEST yyyy", "ddd MMM dd HH:mm:ss CET yyyy" };

		// Convert to DateTime Object
		timeTxt.text = DateTime.ParseExact(time, format, CultureInfo.InvariantCulture, DateTimeStyles.None).ToString("MM/dd/yyyy HH:mm:ss");
		betAmtTxt.text = betAmt.ToString();
		winAmtTxt.text = winAmt.ToString();
		spinTxt.text = spin;
	}

	public void OnClose()
	{
		Destroy(gameObject);
	}
}
