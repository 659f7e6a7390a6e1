// Leaving play: the pause menu's lastCheckpoint respawns the player; the startOver scene brings the main menu back.
using System.IO;
using UnityEngine;
using Xunit;

public class MenuReturnTests : MenuTest
{
	[Fact]
	public void LastCheckpointKillsSilentlyAndRespawnsAtTheLastPointEntered()
	{
		Play("7");
		GameObject player = GameObject.Find("/Player");
		respawnPoint first = GameObject.Find("respawnPoint").GetComponent<respawnPoint>();
		// A second respawn point at (50, 0, 5), linked to the level's first one; after the player
		// enters it, it is current within 0.4 s.
		GameObject point = Scenes.Root("respawnPoint2", typeof(respawnPoint));
		point.transform.position = new Vector3(50, 0, 5);
		point.GetComponent<respawnPoint>().initialRespawn = first;
		Scenes.Wake();
		Host.Step(0.02f);
		point.SendMessage("OnTriggerEnter", player.collider);
		Host.Run(0.4f);
		Assert.Same(point.GetComponent<respawnPoint>(), respawnPoint.currentRespawn);

		Program.Click("Pause");
		Host.Run(0.04f); // the menu shows, and the lastCheckpoint button (hidden since boot) runs its Start
		Assert.True(pauseMenu.showMenu);
		// lastCheckpoint closes the menu, restores timeScale 1 and kills the player silently with
		// hitPoints 0.
		Program.Click("lastCheckpoint");

		characterDamage damage = player.GetComponent<characterDamage>();
		Assert.False(pauseMenu.showMenu);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0f, damage.hitPoints);
		Assert.True(damage.silentDeath);
		// After 5.5 s the player is alive again at the new point's x and z; y is not checked.
		Host.Run(5.5f);
		Assert.False(damage.isDead);
		Assert.Equal(new Vector2(50, 5), new Vector2(player.transform.position.x, player.transform.position.z));
	}

	[Fact]
	public void StartOverSceneShowsTheMainMenuAgain()
	{
		// The cursor is locked beforehand, so the check can see the scene unlock it.
		Screen.lockCursor = true;

		// Chapter 7 and then a load of startOver, fed in as command lines.
		Program.RunCommands(new StringReader("7\nload startOver\n"));

		Assert.Equal("startOver", Application.loadedLevelName);
		Assert.True(mainMenu.showMainMenu);
		Assert.NotNull(GameObject.Find("/masterController/mainMenuGUI/Camera/Anchor/newGame"));
		Assert.False(Screen.lockCursor);
		Assert.False(pauseMenu.pauseEnabled);
		Assert.True(Host.QuitRequested);

		// From the restored menu, a chapter can be started again and the pause menu opens.
		Program.Click("7");
		Host.Run(5.2f);
		Program.Click("Pause");
		Host.Step(0.02f);
		Assert.True(pauseMenu.showMenu);
	}
}
