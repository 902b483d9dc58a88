/*
 * Shows a loading screen, fetches the current app version from the server and compares it with
 * Application.version. Only a match loads the wheel scene asynchronously, with a slider following
 * the load. A failed request shows an error alert, and a mismatch opens the update dialog; in both
 * cases the scene is not loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using LitJson;
using UnityEngine.UI;

public class Loader : MonoBehaviour
{
	AsyncOperation async;
	public Slider slider;
	public GameObject initialLoaderBg;
	[Space (10)]
	public UpdateDialog updatePanel;
	public AlertDialog alertDialog;

	void Awake ()
	{
	}

	void Start ()
	{
		updatePanel.gameObject.SetActive (false);
		initialLoaderBg.SetActive (true);

		alertDialog.gameObject.SetActive (false);
		StartCoroutine (LoadALevel ("wheel"));
	}

	string jsonData (WWW url)
	{
		// Returns the response text only once the request is done, otherwise a fixed placeholder.
		if (url.isDone) {
			return url.text;
		}
		return "not loaded";
	}

	IEnumerator LoadALevel (string levelName)
	{
		string data = string.Empty;
		string versionUrl = "http://" + Constants.SERVER_IP + ":9097/api/gameHistoryREST/getversion";
		WWW www = new WWW (versionUrl);
		while (!www.isDone) {
			yield return null;
		}
		if (string.IsNullOrEmpty (www.error)) {
			data = jsonData (www);

		} else {
			alertDialog.gameObject.SetActive (true);
			alertDialog.SetText ("Error Connecting to server");
			Debug.Log ("Error Connecting to server");
			yield break;
		}
		// LitJson fills the P, D and M properties by name; only D is compared with the app
		// version.
		VersionObject versionObject = JsonMapper.ToObject<VersionObject>(data);

		if (versionObject.D != Application.version) {
			updatePanel.gameObject.SetActive (true);
			updatePanel.Upgrade ();
			yield break;
		}

		yield return new WaitForSeconds (0.1f);
		initialLoaderBg.SetActive(false);
		async = SceneManager.LoadSceneAsync (levelName);
		yield return async;
	}

	void Update ()
	{
		if (async != null) {
			// Unity holds async progress at 0.9 until activation, so dividing by 0.9 and clamping
			// lets the slider fill completely; for example, 0.45 shows 0.5.
			float progress = Mathf.Clamp01 (async.progress / 0.9f);
			slider.value = progress;
		}
	}
}

public class VersionObject
{
	public string P { get; set; }

	public string D { get; set; }

	public string M { get; set; }
}
