/*
 * Drives the login form. It focuses the username field on enable, lets Tab move focus down the UI
 * navigation chain, and on Enter asks the LoginController on Main Camera to log in. It also
 * exposes a loader animation and a button background for other code to toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Login : MonoBehaviour
{
	public Image clsBtnHolderBg;
	Animator animator;
	public GameObject loader;
	public Button loginButton;
	public InputField usernameField;
	EventSystem system;
	public Toggle rememberMe;

	void Start ()
	{
		system = EventSystem.current;
		animator = loader.GetComponent<Animator> ();
		// Start runs after the first OnEnable, so this selection replaces the username focus set
		// there.
		system.SetSelectedGameObject (loginButton.gameObject, new BaseEventData (system));
	}

	void OnEnable ()
	{
		usernameField.Select ();
		usernameField.ActivateInputField ();
	}

	public void OnSignUp ()
	{
		UIManager.Instance.signupPanel.SetActive (true);
	}

	public void EnableBtnHolderBg (bool enable)
	{
		clsBtnHolderBg.gameObject.SetActive (enable);
	}

	public void PlayLoaderAnim ()
	{
		animator.gameObject.SetActive (true);
		// A zero-length cross-fade jumps straight to the loader state.
		animator.CrossFade ("loadersmall", 0.0f);
	}

	public void StopLoaderAnim ()
	{
		animator.gameObject.SetActive (false);
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Tab)) {
			if (system.currentSelectedGameObject) {
				// Tab follows each control's downward navigation link.
				Selectable next = system.currentSelectedGameObject.GetComponent<Selectable> ().FindSelectableOnDown ();
				if (next != null) {
					InputField inputfeild = next.GetComponent<InputField> ();
					if (inputfeild != null)
						inputfeild.OnPointerClick (new PointerEventData (system));  //if it's an input field, also set the text caret
					system.SetSelectedGameObject (next.gameObject, new BaseEventData (system));
				} else {
					Debug.Log ("next nagivation element not found");
					// With nothing further down, focus goes back to the username field, so Tab
					// wraps around the form.
					OnEnable ();
				}
			}
		}
		if (Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.KeypadEnter) || Input.GetKeyDown ("enter"))
		{
			// The controller is looked up by object name on each press, so Enter works wherever
			// focus is.
			Aptitude.LoginController loginController = GameObject.Find("Main Camera").GetComponent<Aptitude.LoginController>();
			loginController.OnLoginButtonClick();
		}
	}
}
