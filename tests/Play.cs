using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's levels from fresh saved data with the commands a player types.
public abstract class Play : IDisposable
{
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter Out = new StringWriter();
	protected readonly string Dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected Play()
	{
		Engine.SetDataPath(Dir);
		Console.SetOut(Out);
	}

	protected void Start(string level = "Splash")
	{
		Host.Start(Dir, level);
		Host.Do("wait 0.1");
	}

	protected const string Plane = "Hawk_0(Clone)";

	protected void Do(params string[] lines) { foreach (string line in lines) Host.Do(line); }

	// From the menu, the mission behind that button.
	protected void Mission(string button = "Mission0_0")
	{
		Start("Menu");
		Do("click " + button, "wait 0.1");
	}

	// Takes the next enemy down with the player's missiles (two hits of 50 on 100 armor).
	protected void ShootDownEnemy()
	{
		Do("tap MISSILE", "wait 0.02", "hit EnemyPlane(Clone) Missile(Clone)", "hit EnemyPlane(Clone) Missile(Clone)", "wait 0.02");
	}
	protected GameObject Find(string path) { return Engine.Find(path); }
	protected T Get<T>(string path) { return Engine.Find(path).GetComponent<T>(); }
	protected string Printed { get { return Out.ToString(); } }

	public void Dispose()
	{
		foreach (string e in Engine.Errors) console.WriteLine("ENGINE ERROR in " + GetType().Name + ": " + e);
		Engine.Reset();
		Console.SetOut(console);
		try { Directory.Delete(Dir, true); } catch (IOException) { }
	}
}
