// The start: sets the player's build settings, registers the scenes and runs the player.
using UnityEngine;

public static class Program
{
	public static void Main ()
	{
		Scenes.Setup ();
		Player.Run ("Loader");
	}
}
