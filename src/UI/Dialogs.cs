/*
 * Small behaviours that show, hide or fill UI elements. The bulletin board and sign-up panel
 * toggle or hide their own object, the alert sets its text and OK button, and the update dialog
 * writes a fixed message. The loader mirrors a stored progress value onto its slider, and the
 * password dialog sends an extension request.
 */
using UnityEngine;
using UnityEngine.UI;

public class BulletinBoard : MonoBehaviour
{
	public void Enable (bool enable)
	{
		gameObject.SetActive (enable);
	}
}

public class AlertDialog : MonoBehaviour
{
	public Text messageTxt;
	public Button okButton;

	public void SetText (string message)
	{
		messageTxt.text = message;
	}

	public void ButtonEnable (bool enable)
	{
		okButton.gameObject.SetActive (enable);
	}
}

public class UpdateDialog : MonoBehaviour
{
	public Text messageTxt;

	public void Upgrade ()
	{
		messageTxt.text = "A new version is available. Please update the game.";
	}
}

public class Signup : MonoBehaviour
{
	public void Init ()
	{
		gameObject.SetActive (false);
	}
}

public class GenericLoader : MonoBehaviour
{
	public float progress;
	public Slider slider;

	public void SetProgress (float value)
	{
		// Only stores the value; Update copies it to the slider on the next frame.
		progress = value;
	}

	void Update ()
	{
		slider.value = progress;
	}
}

// The password dialog: sends the change whose answer LobbyCS handles.
public class PasswordDialog : MonoBehaviour
{
	public InputField oldPassword;
	public InputField newPassword;

	public void OnSubmit ()
	{
		// Both passwords are sent exactly as typed in the fields.
		Sfs2X.Entities.Data.SFSObject data = new Sfs2X.Entities.Data.SFSObject ();
		data.PutUtfString ("cmd", "password_change");
		data.PutUtfString ("old_password", oldPassword.text);
		data.PutUtfString ("new_password", newPassword.text);
		Aptitude.SFSConnect.Instance.SendExtensionRequest ("PRINTER_CHANGE_PASSWORD", data);
	}
}

public class GameManager : MonoBehaviour
{
}
