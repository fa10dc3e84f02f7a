using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Starts the game as host/ does, from an empty world, with PlayerPrefs in a file of the test's own,
// and plays it with host/'s input commands.
public abstract class HostTest : IDisposable
{
	readonly string prefsPath = Path.Combine (Path.GetTempPath (), Guid.NewGuid () + ".xml");
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter log = new StringWriter ();

	protected HostTest ()
	{
		Environment.SetEnvironmentVariable ("PLAYERPREFS_PATH", prefsPath);
		Console.SetOut (log);
		Launch ();
	}

	public void Dispose ()
	{
		Console.SetOut (console);
		File.Delete (prefsPath);
	}

	protected void Launch ()
	{
		GameHost.Start ();
		Play ("frames 1");
	}

	protected void Play (params string[] commands)
	{
		foreach (string command in commands)
			GameHost.Command (command);
	}

	// Into level selection with the car that `rightClicks` steps of the right button reach.
	protected void SelectCar (int rightClicks = 0)
	{
		Play ("click StartButton", "frames 3");
		for (int i = 0; i < rightClicks; i++)
			Play ("click RightButton");
		Play ("click SelectButton");
	}

	protected void StartLevel (int level, int rightClicks = 0)
	{
		SelectCar (rightClicks);
		Play ("send SelectCarLevelUI(Clone) LevelSelected " + level, "frames 4");
	}

	// Drives through every waypoint into the finish, all four sides, and waits stopped.
	protected void Park (string car = "Car1(Clone)")
	{
		while (Shown ("Waypoint(Clone)"))
			Play ("enter Waypoint(Clone) " + car);
		Play ("enter Finish(Clone) ForwardCar", "enter Finish(Clone) BackCar", "enter Finish(Clone) LeftCar", "enter Finish(Clone) RightCar", "frames 2");
	}

	protected void Crash (int times)
	{
		for (int i = 0; i < times; i++)
			Play ("collide Car1(Clone) Wall");
	}

	protected static T Get<T> (string name) where T : class
	{
		return GameHost.Find (name).GetComponent<T> ();
	}

	protected static bool Shown (string name)
	{
		try {
			GameHost.Find (name);
			return true;
		} catch (ArgumentException) {
			return false;
		}
	}

	protected static bool Playing (string track)
	{
		return Get<AudioSource> (track).isPlaying;
	}

	protected int Count (string text)
	{
		return log.ToString ().Split (text).Length - 1;
	}
}
