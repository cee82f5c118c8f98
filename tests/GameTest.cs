using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one global state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine and an empty save folder.
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Host.reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "rpg-tests", Guid.NewGuid().ToString("N"));
		Host.exceptions.Clear();
	}

	public void Dispose() { Host.reset(); }

	// No script threw during the frames run so far.
	protected static void noErrors() { Assert.Empty(Host.exceptions); }
}
