/*
 * Lobby panel that joins rooms on request and reacts to a few server responses. Password change
 * results and a failed room join raise the shared alert dialog. It listens to responses only while
 * enabled, and OnLobbyJoined switches UIManager from the login screen to the lobby tab and header.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using UnityEngine.UI;

public class LobbyCS : MonoBehaviour
{
	public bool showBanner { get; set; }

	public GameObject bannerDialog;
	Button tab1Btn;
	Button tab2Btn;
	Button tab3Btn;
	Button tab4Btn;
	Button tab5Btn;
	public GameObject[] tabs;
	public Text[] tabTitle;
	public GameObject[] gameButtons;

	void Start ()
	{
		// Moves the second child of the first child to world position (1, 1, 1); this throws if
		// the hierarchy has fewer children.
		Transform t = transform.GetChild (0).GetChild (1);
		t.position = new Vector3 (1, 1, 1);
	}

	void EnableTabAt (int index, bool enable)
	{
	}

	void OnClickGame (string gameName, int index)
	{
		// Only index 18 joins a room; every other index does nothing.
		if (index == 18) {
			Aptitude.SFSConnect.Instance.JoinRoom (gameName);
		}
	}

	public void OnLobbyJoined ()
	{
		UIManager uiMan = UIManager.Instance;
		uiMan.login.SetActive (false);
		uiMan.EnableHeader (true);

		uiMan.lobby.SetActive (true);
		uiMan.lobbyTab.SetActive (true);
		uiMan.tripleChanceTab.SetActive (false);
		uiMan.SwapLobbyTabSprite (true);
		uiMan.login.GetComponent<Login> ().EnableBtnHolderBg (false);
		uiMan.lobbyTab.GetComponent<Button> ().interactable = true;
		uiMan.header.GetComponent<Header> ().ToggleLoobyFontOpacity (false);
		UIManager.Instance.header.GetComponent<Header> ().SwitchToLobby ();
		UIManager.Instance.bulletinBoard.GetComponent<BulletinBoard>().Enable(true);
	}

	void OnEnable ()
	{
		// Paired with OnDisable, so a hidden lobby receives no responses and repeated enabling
		// adds no duplicate handlers.
		Aptitude.SFSConnect.Instance.onExtensionResponse += OnExtensionResponse;
	}

	void OnDisable ()
	{
		Aptitude.SFSConnect.Instance.onExtensionResponse -= OnExtensionResponse;
	}

	public void gamePlayBtnPressed (string roomName)
	{
		Aptitude.SFSConnect.Instance.JoinRoom (roomName);
	}

	void OnExtensionResponse (string cmd, ISFSObject dt)
	{
		// Any exception, including a missing error_code on join_room, is logged.
		try {
			switch (cmd) {
			case "password_change_invalid":
				UIManager.Instance.ShowAlertDialog (Constants.PASSWORD_CHANGED_INVALID);
				break;

			case "password_change_success":
				UIManager.Instance.passwordDialog.SetActive (false);
				UIManager.Instance.ShowAlertDialog (Constants.PASSWORD_CHANGED_MSG);
				break;

			case "join_room":
				UIManager.Instance.alertDialog.GetComponent<AlertDialog> ().SetText ("You are not authorized to join this room...");
				UIManager.Instance.alertDialog.SetActive (true);
				// error_code is read after the dialog is shown, so a response without that key
				// still shows the alert and only the log line fails.
				Debug.Log ("room join failed "+dt.GetLong ("error_code"));
				break;
			}

		} catch (System.Exception e) {
			Debug.LogError (e);
		}
	}
}
