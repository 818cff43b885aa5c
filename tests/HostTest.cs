using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scripts share static state, as in Unity, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test drives a fresh host, as a player does from the console, and reads what it printed.
/// </summary>
public abstract class HostTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter ();
	readonly Host host;

	protected HostTest ()
	{
		Console.SetOut (output);
		host = new Host ();
	}

	public void Dispose () { Console.SetOut (console); }

	protected void Run (params string[] commands)
	{
		foreach (string command in commands) host.Run (command);
	}

	protected string Output { get { return output.ToString (); } }

	protected int Count (string text) { return Output.Split (text).Length - 1; }

	protected static GameObject Find (string name)
	{
		foreach (GameObject go in Engine.Objects) if (go.name == name) return go;
		return null;
	}

	protected static T Get<T> (string name) where T : Component { return Find (name).GetComponent<T> (); }
}
