// Base of the tests: a fresh engine scene and save folder for each test, run one at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
	protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected SceneTest()
	{
		Host.Reset();
		Application.persistentDataPath = saveDir;
	}

	public void Dispose()
	{
		Assert.Equal(0, Host.ExceptionCount);
		Host.Reset();
		if (Directory.Exists(saveDir)) Directory.Delete(saveDir, true);
	}
}
