/*
 * Holds two lazily found singletons. AssetLoader loads a scene additively by name and passes the
 * loading progress to the game loader's GenericLoader each frame. It then raises onDownloadSuccess
 * with the first child of the first root object that has a Canvas and children. AudioManager plays
 * a sound effect chosen by the Effects enum.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

// Loads a game's scene and hands its game object on.
public class AssetLoader : MonoBehaviour
{
	private static AssetLoader assetLoader;

	public static AssetLoader Instance {
		get {
			// While no such object exists, the search runs again on every access and Instance
			// returns null.
			if (assetLoader == null) {
				assetLoader = FindObjectOfType<AssetLoader> ();
			}
			return assetLoader;
		}
	}

	public event Action<GameObject> onDownloadSuccess;

	/// <summary>
	/// assetBundleName is only logged; the scene itself is loaded by sceneName.
	/// </summary>
	public IEnumerator DownloadAsset (string assetBundleName, string sceneName)
	{
		Debug.Log ("Loading " + assetBundleName + ": " + sceneName);
		AsyncOperation async = SceneManager.LoadSceneAsync (sceneName, LoadSceneMode.Additive);
		GenericLoader loader = UIManager.Instance.gameLoader.GetComponent<GenericLoader> ();
		while (!async.isDone) {
			// Unity's progress stays at 0.9 until the scene activates, so dividing by 0.9 lets the
			// bar reach 1. For example, a progress of 0.45 shows as 0.5.
			loader.SetProgress (Mathf.Clamp01 (async.progress / 0.9f));
			yield return null;
		}
		foreach (GameObject obj in SceneManager.GetSceneByName (sceneName).GetRootGameObjects ()) {
			if (obj.GetComponent<Canvas> () != null && obj.transform.childCount > 0) {
				// The event is raised with no null check, so a subscriber must be attached before
				// the coroutine runs.
				onDownloadSuccess (obj.transform.GetChild (0).gameObject);
				// Only the first matching root is passed on. If no root matches, the coroutine
				// ends without raising the event.
				yield break;
			}
		}
	}
}

public enum Effects
{
	BUTTON_STW
}

public class AudioManager : MonoBehaviour
{
	private static AudioManager audioManager;

	public static AudioManager Instance {
		get {
			if (audioManager == null) {
				audioManager = FindObjectOfType<AudioManager> ();
			}
			return audioManager;
		}
	}

	public AudioClip wheelSpinClipJJ;
	public AudioClip wheelSpinClipSTW2;
	public AudioClip wheelR;
	public AudioClip buttonSTW;
	public AudioSource effectsSource;

	public void PlayEffects (Effects effect)
	{
		switch (effect) {
		case Effects.BUTTON_STW:
			effectsSource.PlayOneShot (buttonSTW);
			break;
		}
	}
}
