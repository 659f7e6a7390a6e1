// HUD texts: the build notice and the PDA close button, the subtitled voice zone.
using UnityEngine;
using Xunit;

public class CutsceneNoticeTests : CutsceneTest
{
	[Fact]
	public void BuildNoticeDrawsInTheHudSkinAndTheCloseButtonClosesThePda()
	{
		showHidePDA.disablePDA = false;
		GameObject master = Scenes.BuildMenu();
		buildNotice notice = (buildNotice)Scenes.Root("buildNotice", typeof(buildNotice)).GetComponent(typeof(buildNotice));
		notice.hudSkin = new GUISkin();
		notice.hudMessage = "build";
		// The close button hangs under pdaGUI/Camera/Anchor, which BuildMenu has to create for
		// Find to succeed.
		GameObject close = Scenes.Add(GameObject.Find("pdaGUI/Camera/Anchor"), "closeButton", typeof(closePDA));
		Scenes.Wake();
		Host.PressButton("PDA");
		Host.Step(0.02f);
		Assert.True(showHidePDA.pdaIsOpen);
		// After the frame, GUI.skin is the notice's own hudSkin object, compared by reference.
		Assert.Same(notice.hudSkin, GUI.skin);

		// OnClick both closes the PDA and disables its camera.
		close.SendMessage("OnClick");

		Assert.False(showHidePDA.pdaIsOpen);
		Assert.False(GameObject.Find("pdaGUI/Camera").camera.enabled);
	}

	[Fact]
	public void VoiceZoneShowsEachSubtitleSegmentForItsTimeAndOnlyOnce()
	{
		subtitlesMsg.showSubtitle = false;
		Scenes.BuildStd();
		cutsceneSubtitles zone = Trigger<cutsceneSubtitles>();
		zone.audio.clip = new AudioClip { name = "saveTheCrewMember" };
		zone.startDelay = 1;
		// With startDelay 1 and timers 2 and 3, the first line shows from 1 to 3 s, the second
		// from 3 to 6 s, and then none; the checks at 0.9, 1.5, 4 and 6.5 s each fall in one of
		// these spans.
		zone.subtitleTimers = new float[] { 2, 3 };
		Scenes.Wake();
		Host.Step(0.02f);

		Enter(zone);

		// Entering disables the zone's collider, so the voice plays only once.
		Assert.False(zone.collider.enabled);
		RunTo(0.9f);
		Assert.False(subtitlesMsg.showSubtitle);
		RunTo(1.5f);
		Assert.True(subtitlesMsg.showSubtitle);
		Assert.Equal("Hold on, I have you!", subtitlesMsg.subTitle);
		RunTo(4f);
		Assert.Equal("What happened here?", subtitlesMsg.subTitle);
		RunTo(6.5f);
		Assert.False(subtitlesMsg.showSubtitle);
	}
}
