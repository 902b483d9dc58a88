/*
 * Sets the top bar's labels and controls. The game name shows a GameType member's name or LOBBY,
 * and the lobby label's alpha switches between 0.5 and 1. The close button, user name and balance
 * are set as given.
 */
using UnityEngine;
using UnityEngine.UI;

public class Header : MonoBehaviour
{
	public GameObject logo;
	public Text userNameTxt;
	public Text balanceTxt;
	public Text gameNameTxt;
	public Text lobbyTxt;
	public Button closeGameBtn;

	public void SwitchGame (GameUtil.GameType gameType)
	{
		// ToString gives the enum member's name, for example GameS2W1, rather than a display
		// title.
		gameNameTxt.text = gameType.ToString ();
	}

	public void SwitchToLobby ()
	{
		gameNameTxt.text = "LOBBY";
		logo.SetActive (false);
	}

	// The lobby label is dimmed while a game is open.
	public void ToggleLoobyFontOpacity (bool dim)
	{
		Color c = lobbyTxt.color;
		c.a = dim ? 0.5f : 1f;
		lobbyTxt.color = c;
	}

	public void EnableCloseGameBtn (bool enable)
	{
		closeGameBtn.interactable = enable;
	}

	public void UpdateUserName (string uName)
	{
		userNameTxt.text = uName;
	}

	public void UpdateBalance (string bal)
	{
		balanceTxt.text = bal;
	}
}
