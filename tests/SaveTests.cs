// Saving and loading progress: the checkpoint writes the save, logTracker reads it back.
using UnityEngine;
using UnityScript.Lang;
using Xunit;

/// <summary>
/// Checks that a checkpoint writes the save file in the per-test folder that SceneTest sets as
/// persistentDataPath.
/// </summary>
public class SaveTests : SceneTest
{
	[Fact]
	public void CheckpointSavesProgressAndMovesTheZoneOntoThePlayer()
	{
		var player = new GameObject("Player");
		player.transform.position = new Vector3(1, 2, 3);
		var triggers = new GameObject("triggers");
		var zone = new GameObject("envX");
		// The zone sits under a triggers object, and the save records its name.
		zone.transform.parent = triggers.transform;
		var cp = (checkPoint)new GameObject("cp").AddComponent(typeof(checkPoint));
		cp.isChapterNumber = 5;
		cp.adjustEnvironment = zone.transform;
		// One collected log, with chapter 1 and type 0, is put in place before the save.
		logTracker.colLogs = new Array(new object[] { "pda_intro" });
		logTracker.colChap = new Array(new object[] { 1 });
		logTracker.colType = new Array(new object[] { 0 });

		// The player's new BoxCollider is sent as the trigger, so the checkpoint reads the player
		// at (1, 2, 3).
		cp.gameObject.SendMessage("OnTriggerEnter", player.AddComponent(typeof(BoxCollider)));

		Assert.Equal(5, ES2.Load<int>("lpSave.txt?tag=curChap"));
		// Chapter 5 is marked unlocked at index 5 of unlockedChaps.
		Assert.Equal(1, ES2.LoadArray<int>("lpSave.txt?tag=unlockedChaps")[5]);
		Assert.Equal(new[] { "pda_intro" }, ES2.LoadArray<string>("lpSave.txt?tag=colLogs"));
		Assert.Equal(new Vector3(1, 2, 3), ES2.Load<Vector3>("lpSave.txt?tag=playerPosition"));
		// The scene has no Aelita, and her saved position is expected to be zero.
		Assert.Equal(Vector3.zero, ES2.Load<Vector3>("lpSave.txt?tag=aelitaPosition"));
		Assert.Equal("envX", ES2.Load<string>("lpSave.txt?tag=adjustEnvironment"));
		Assert.True(ES2.Load<bool>("lpSave.txt?tag=doAdjustEnv"));
		// The checkpoint also moves the zone onto the player's position.
		Assert.Equal(player.transform.position, zone.transform.position);
	}
}
