// Picking up a PDA document, log or science note adds it to the handheld and to logTracker.
using UnityEngine;
using UnityScript.Lang;
using Xunit;

/// <summary>
/// Each test sets the static logTracker, inventory and showHidePDA fields it relies on before
/// building the scene, so earlier values cannot leak into the asserts.
/// </summary>
public class PickupLogTests : PickupTest
{
	[Fact]
	public void SciNotePickupAddsAnEntryLinksItAndGivesAKeyPart()
	{
		// The entry is named from itemNo: it starts at 900, so the first note becomes "900log",
		// and each pickup lowers it by one, so the second becomes "899log".
		logTracker.itemNo = 900;
		logTracker.curChap = 3;
		// The arrays start empty, so the first note's body, chapter and type are expected at index
		// 0 of each.
		logTracker.colLogs = new Array(); logTracker.colChap = new Array(); logTracker.colType = new Array();
		inventory.hasKey = 0;
		showHidePDA.disablePDA = false;
		GameObject master = Scenes.BuildMenu();
		Collider player = Touch("Player");
		logEntry[] notes = new logEntry[2];
		for (int i = 0; i < 2; i++)
		{
			notes[i] = Add<logEntry>("note" + i);
			notes[i].logEntryPrefab = ((mainMenu)master.GetComponent(typeof(mainMenu))).logEntryPrefab;
			notes[i].logBody = "pda_intro";
			notes[i].logType = 2;
			notes[i].giveKey = true;
		}
		// One frame passes so the new components are stepped once before any trigger message
		// reaches them.
		Host.Step(0.02f);

		// The PDA is enabled, so the pickup is expected to open it on the new entry, not on a
		// DocPanel.
		Enter(notes[0], player);
		Host.Run(0.9f);
		for (int f = 0; f < 3; f++) Host.Step(0.02f);

		Transform table = Scenes.Tables[2].transform;
		Transform entry = table.Find("900log");
		Assert.NotNull(entry);
		Assert.Equal("Mission Briefing", entry.Find("Title").GetComponent<UILabel>().text);
		Assert.Equal(Language.Get("pda_intro", "documents"), entry.Find("Tween/Description").GetComponent<UILabel>().text);
		Assert.True(showHidePDA.pdaIsOpen);
		Assert.Null(GameObject.Find("/masterController/pdaGUI/Camera/Anchor/DocPanel"));
		Assert.Equal(1, logTracker.colLogs.length);
		Assert.Equal("pda_intro", logTracker.colLogs[0]);
		Assert.Equal(3, logTracker.colChap[0]);
		Assert.Equal(2, logTracker.colType[0]);
		Assert.Equal(1, inventory.hasKey);
		Assert.Equal(899, logTracker.itemNo);
		// The note removes its own logEntry component once it has been collected.
		Assert.Null(notes[0].GetComponent<logEntry>());

		Enter(notes[1], player);
		Host.Run(1f);
		UIButtonKeys first = entry.Find("ExpandBtn").GetComponent<UIButtonKeys>();
		UIButtonKeys second = table.Find("899log/ExpandBtn").GetComponent<UIButtonKeys>();
		// The newer entry's expand button leads down to the older one, and the older one leads up
		// to it, so keys move between the two entries.
		Assert.Same(first, second.selectOnDown);
		Assert.Same(second, first.selectOnUp);
		// Each note has giveKey set and adds one key part, so two notes bring hasKey from 0 to 2.
		Assert.Equal(2, inventory.hasKey);
	}
}
