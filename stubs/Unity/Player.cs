// Stand-in for the Unity engine: the player, i.e. the screen, keyboard and mouse.
//
// Player.Run(firstScene) loads the first scene and runs about 30 frames a second; lines read from
// standard input are run between frames. Tests drive the same commands in-process with
// Player.Start(firstScene), Player.Do(line) (returns what the command printed), Player.Frames(n)
// and Player.Quit().
//
// Commands (PATH = names from a scene root object, e.g. Canvas/Login/LoginButton; active objects
// are preferred; a path that matches no root is also tried as the tail of a longer path):
//   click PATH        select the object, then click it: a Button's onClick, a Toggle flips, an
//                     InputField takes focus (any pointer handler on it runs); nothing if it is
//                     inactive or not interactable; then one frame
//   type PATH TEXT    put TEXT (rest of the line, may be empty) into an InputField, selected and
//                     focused; then one frame
//   key NAME[+NAME]   KeyCode names (Return, Tab, Escape, C, Alpha1 or 1, ...) held down for
//                     exactly one frame (GetKeyDown and GetKey)
//   wait SECONDS      run frames for that many real seconds (fractions allowed)
//   screen            list every active Text, Button, Toggle, InputField and Slider, one per line
//   quit              OnApplicationQuit everywhere, destroy everything, stop (so does end of input)
// Screen lines (path from the scene root, then the kind and the state):
//   Canvas/Login/LoginButton [Button] interactable      (or: not interactable)
//   Canvas/Login/LoginButton/Text [Text] "Login"
//   Canvas/Login/Remember [Toggle] on                   (or: off)
//   Canvas/Login/User [InputField] "bob"
//   Canvas/Slider [Slider] 0.50
// A Toggle or InputField that is not interactable gets " (not interactable)" at the end.
// Line breaks inside a text are shown as \n. Errors print one line starting with "error:".
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Player
	{
		const double FrameSeconds = 1.0 / 30.0;
		static readonly System.Diagnostics.Stopwatch pace = System.Diagnostics.Stopwatch.StartNew ();
		static double lastFrame = -1;
		public static bool Running { get; private set; }

		// Resets all engine state (objects, scenes, EventSystem.current, Time, input; PlayerPrefs
		// reload from their file), loads the first scene and runs its first frame.
		public static void Start (string firstScene)
		{
			Stop (false);
			Engine.ResetState ();
			Running = true;
			if (!Engine.builders.ContainsKey (firstScene))
				throw new ArgumentException ("no scene registered as " + firstScene);
			Engine.LoadNow (firstScene, LoadSceneMode.Single);
			Frames (1);
		}

		public static void Frames (int n)
		{
			for (int i = 0; i < n && Running; i++)
				Frame ();
		}

		public static void Quit () { Stop (true); }

		static void Stop (bool callQuit)
		{
			if (callQuit && Running)
				Engine.Shutdown ();
			else
				Engine.DestroyAll ();
			Running = false;
		}

		static void Frame ()
		{
			double now = pace.Elapsed.TotalSeconds;
			if (lastFrame >= 0 && now - lastFrame < FrameSeconds)
				Thread.Sleep (TimeSpan.FromSeconds (FrameSeconds - (now - lastFrame)));
			lastFrame = pace.Elapsed.TotalSeconds;
			Engine.Frame ();
			if (Engine.quitRequested)
				Quit ();
		}

		// Runs one command line; returns what it (and the frames it ran) printed.
		public static string Do (string commandLine)
		{
			TextWriter outer = Console.Out;
			StringWriter capture = new StringWriter ();
			Console.SetOut (new Tee (capture, outer));
			try {
				Execute (commandLine);
			} finally {
				Console.SetOut (outer);
			}
			return capture.ToString ();
		}

		// The host's Main: runs the first scene, takes commands from standard input.
		public static void Run (string firstScene)
		{
			ConcurrentQueue<string> lines = new ConcurrentQueue<string> ();
			bool eof = false;
			Thread reader = new Thread (() => {
				string line;
				while ((line = Console.In.ReadLine ()) != null)
					lines.Enqueue (line);
				eof = true;
			}) { IsBackground = true };
			Start (firstScene);
			reader.Start ();
			while (Running) {
				if (lines.TryDequeue (out string line))
					Execute (line);
				else if (eof)
					Quit ();
				else
					Frame ();
			}
		}

		static void Execute (string line)
		{
			line = line.Trim ();
			if (line.Length == 0 || line.StartsWith ("#"))
				return;
			if (!Running) {
				Console.Out.WriteLine ("error: the player is not running");
				return;
			}
			int sp = line.IndexOf (' ');
			string cmd = sp < 0 ? line : line.Substring (0, sp);
			string rest = sp < 0 ? "" : line.Substring (sp + 1).Trim ();
			switch (cmd) {
			case "click":
				Click (rest);
				break;
			case "type":
				int sp2 = rest.IndexOf (' ');
				Type (sp2 < 0 ? rest : rest.Substring (0, sp2), sp2 < 0 ? "" : rest.Substring (sp2 + 1));
				break;
			case "key":
				Key (rest);
				break;
			case "wait":
				if (!double.TryParse (rest, NumberStyles.Float, CultureInfo.InvariantCulture, out double s)) {
					Console.Out.WriteLine ("error: wait needs seconds, got \"" + rest + "\"");
					break;
				}
				double until = pace.Elapsed.TotalSeconds + s;
				do
					Frame ();
				while (Running && pace.Elapsed.TotalSeconds < until);
				break;
			case "screen":
				Console.Out.Write (Screen ());
				break;
			case "quit":
				Quit ();
				break;
			default:
				Console.Out.WriteLine ("error: unknown command \"" + cmd + "\"");
				break;
			}
		}

		static GameObject Resolve (string path)
		{
			List<GameObject> found = new List<GameObject> ();
			string[] parts = path.Trim ('/').Split ('/');
			foreach (SceneData sd in AllScenes ())
				foreach (GameObject root in sd.roots)
					if (root.Alive && root.name == parts [0])
						Descend (root.rect, parts, 1, found);
			if (found.Count == 0)
				foreach (GameObject g in Engine.objects)
					if (g.Alive && Engine.InLoadedScene (g) && (PathOf (g).EndsWith ("/" + path.Trim ('/'))))
						found.Add (g);
			foreach (GameObject g in found)
				if (g.activeInHierarchy)
					return g;
			return found.Count > 0 ? found [0] : null;
		}

		static void Descend (Transform t, string[] parts, int i, List<GameObject> found)
		{
			if (i == parts.Length) {
				found.Add (t.go);
				return;
			}
			foreach (Transform c in t.children)
				if (!c.destroyed && c.go.name == parts [i])
					Descend (c, parts, i + 1, found);
		}

		static IEnumerable<SceneData> AllScenes ()
		{
			foreach (SceneData sd in Engine.scenes.ToArray ())
				if (sd.loaded)
					yield return sd;
		}

		static string PathOf (GameObject g)
		{
			string p = g.name;
			for (Transform t = g.rect.parentT; t != null; t = t.parentT)
				p = t.go.name + "/" + p;
			return p;
		}

		static GameObject Find (string path)
		{
			GameObject g = path.Length == 0 ? null : Resolve (path);
			if (g == null)
				Console.Out.WriteLine ("error: no object at \"" + path + "\"");
			return g;
		}

		static void Click (string path)
		{
			GameObject g = Find (path);
			if (g == null)
				return;
			GameObject target = g;
			while (target != null && target.GetComponent<IPointerClickHandler> () == null)
				target = target.transform.parent != null ? target.transform.parent.gameObject : null;
			target = target ?? g;
			Selectable sel = target.GetComponent<Selectable> ();
			if (target.activeInHierarchy && (sel == null || (sel.enabled && sel.IsInteractable ()))) {
				Engine.Guard (() => {
					EventSystem es = EventSystem.current;
					PointerEventData data = new PointerEventData (es);
					if (es != null)
						es.SetSelectedGameObject (sel != null ? target : null, data);
					foreach (IPointerClickHandler h in target.GetComponents<IPointerClickHandler> ())
						if (Enabled (h))
							h.OnPointerClick (data);
				}, "click " + path);
			}
			Frame ();
		}

		static bool Enabled (object handler) { return !(handler is Behaviour b) || b.isActiveAndEnabled; }

		static void Type (string path, string text)
		{
			GameObject g = Find (path);
			if (g == null)
				return;
			InputField field = g.GetComponent<InputField> ();
			if (field == null) {
				Console.Out.WriteLine ("error: no InputField at \"" + path + "\"");
				return;
			}
			if (field.isActiveAndEnabled && field.IsInteractable ())
				Engine.Guard (() => {
					field.Select ();
					field.ActivateInputField ();
					field.text = text;
				}, "type " + path);
			Frame ();
		}

		static void Key (string names)
		{
			List<KeyCode> keys = new List<KeyCode> ();
			foreach (string n in names.Split ('+')) {
				if (!Input.ParseKey (n, out KeyCode k)) {
					Console.Out.WriteLine ("error: unknown key \"" + n.Trim () + "\"");
					return;
				}
				keys.Add (k);
			}
			Input.Press (keys);
			try {
				Frame ();
			} finally {
				Input.Press (new KeyCode[0]);
			}
		}

		// The screen listing (see the format at the top of this file).
		public static string Screen ()
		{
			StringBuilder sb = new StringBuilder ();
			foreach (SceneData sd in AllScenes ())
				foreach (GameObject root in sd.roots.ToArray ())
					List (root.rect, root.name, sb);
			return sb.ToString ();
		}

		static void List (Transform t, string path, StringBuilder sb)
		{
			GameObject g = t.go;
			if (!g.Alive || !g.activeSelf)
				return;
			foreach (Component c in g.components) {
				if (!(c is Behaviour b) || !b.enabled || c.destroyed)
					continue;
				string na = c is Selectable s && !s.IsInteractable () ? " (not interactable)" : "";
				if (c is Text tx)
					sb.Append (path).Append (" [Text] \"").Append (Escape (tx.text)).Append ("\"\n");
				else if (c is Button bt)
					sb.Append (path).Append (" [Button] ").Append (bt.IsInteractable () ? "interactable" : "not interactable").Append ('\n');
				else if (c is Toggle tg)
					sb.Append (path).Append (" [Toggle] ").Append (tg.isOn ? "on" : "off").Append (na).Append ('\n');
				else if (c is InputField f)
					sb.Append (path).Append (" [InputField] \"").Append (Escape (f.text)).Append ('"').Append (na).Append ('\n');
				else if (c is Slider sl)
					sb.Append (path).Append (" [Slider] ").Append (sl.value.ToString ("0.00", CultureInfo.InvariantCulture)).Append ('\n');
			}
			foreach (Transform child in t.children.ToArray ())
				List (child, path + "/" + child.go.name, sb);
		}

		static string Escape (string s)
		{
			return (s ?? "").Replace ("\r\n", "\\n").Replace ("\n", "\\n").Replace ("\r", "\\n");
		}

		sealed class Tee : TextWriter
		{
			readonly TextWriter a, b;

			public Tee (TextWriter a, TextWriter b)
			{
				this.a = a;
				this.b = b;
			}

			public override Encoding Encoding { get { return Encoding.UTF8; } }

			public override void Write (char value)
			{
				a.Write (value);
				b.Write (value);
			}

			public override void Write (string value)
			{
				a.Write (value);
				b.Write (value);
			}

			public override void WriteLine (string value)
			{
				a.WriteLine (value);
				b.WriteLine (value);
			}

			public override void Flush ()
			{
				a.Flush ();
				b.Flush ();
			}
		}
	}
}
