/*
 * Login button handler: saves the user, starts the loader animation, then gives the typed name and
 * password to SFSConnect.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Aptitude
{
	public class LoginController : MonoBehaviour
	{
		public InputField nameInput;
		public InputField passInput;

		public void OnLoginButtonClick ()
		{
			UIManager.Instance.SaveUser ();
			UIManager.Instance.login.GetComponent<Login> ().PlayLoaderAnim ();
			SFSConnect.Instance.Login (nameInput.text, passInput.text);
		}
	}
}
