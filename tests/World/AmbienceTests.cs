// Atmosphere and screen messages: lighting zones, decorative motion, alerts and chapter banners.
using UnityEngine;
using Xunit;

public class WorldAmbienceTests : SceneTest
{
	[Fact]
	public void EnvironmentZoneSetsFogSunsAndCameraFogThenRemovesItself()
	{
		World.Std();
		Scenes.Suns();
		Scenes.Root("basicVisor", typeof(Renderer));
		GameObject shown = Scenes.Root("shown"), hidden = Scenes.Root("hidden");
		var zone = World.Script<adjustEnvironment>("zone");
		zone.objectsToEnable = new[] { shown.transform };
		zone.objectsToDisable = new[] { hidden.transform };
		zone.visorMaterial = new Material();
		zone.fogDensity = 0.02f;
		zone.fogColor = Color.red;
		zone.ambientLight = new Color(0, 0, 1, 1);
		zone.priSunIntensity = 0.7f;
		zone.cameraFogHeight = 50;
		zone.cameraFogColor = new Color(0, 1, 0, 1);
		Scenes.Wake();
		// Deactivated after Wake, so the zone must switch it back on.
		shown.active = false;
		userPrefs.brightenDark = false;
		Host.Step(0.02f);

		// No fadeTime is set here; every value is asserted right after entry, with no time run.
		World.Enter(zone);
		Assert.True(shown.active);
		Assert.False(hidden.active);
		Assert.Same(zone.visorMaterial, GameObject.Find("basicVisor").renderer.material);
		Assert.Equal(0.02f, RenderSettings.fogDensity);
		Assert.Equal(Color.red, RenderSettings.fogColor);
		Assert.Equal(new Color(0, 0, 1, 1), RenderSettings.ambientLight);
		Assert.Equal(0.7f, GameObject.Find("SunPrimaryDay").light.intensity);
		// The test sets no secondary intensity but expects 0.2 here.
		Assert.Equal(0.2f, GameObject.Find("SunSecondaryDay").light.intensity);
		var fog = World.Get<GlobalFog>(World.Camera);
		Assert.Equal(50f, fog.height);
		Assert.Equal(new Color(0, 1, 0, 1), fog.globalFogColor);
		Host.Step(0.02f);
		// Compared with == since the zone destroys itself by the next frame and Unity's == reports
		// destroyed objects as null.
		Assert.True(zone == null);
	}

	[Fact]
	public void ZoneWithoutSunsOrDensityFadesTheCameraFogHeightAlone()
	{
		World.Std();
		var zone = World.Script<adjustEnvironment>("zone");
		// A fog density of 0 is expected to leave the scene density alone: the 0.01 set before
		// entry is still there at the end.
		zone.fogDensity = 0;
		zone.fadeTime = 1;
		zone.cameraFogHeight = 50;
		zone.cameraFogStartDistance = 7;
		Scenes.Wake();
		RenderSettings.fogDensity = 0.01f;
		Host.Step(0.02f);

		World.Enter(zone);
		var fog = World.Get<GlobalFog>(World.Camera);
		// The start distance is applied at once, while the height fades over the 1 s fadeTime.
		Assert.Equal(7f, fog.startDistance);
		Host.Run(0.5f);
		// Half a second into the one-second fade the height is between 20 and 30, around halfway
		// to 50; after 1.1 s it equals 50 to three decimals.
		Assert.InRange(fog.height, 20f, 30f);
		Host.Run(0.6f);
		Assert.Equal(50f, fog.height, 3);
		Assert.Equal(0.01f, RenderSettings.fogDensity);
	}

	[Fact]
	public void DimZoneHalvesTheSunsUntilLeftAndTheMonolithBlastLightFades()
	{
		World.Std();
		Scenes.Suns();
		var dim = World.Script<AdjustLighting>("dimZone");
		var monolith = World.Script<MonolithDeathLight>("monolith");
		World.Props(monolith);
		Light blast = (Light)monolith.blastLight.gameObject.AddComponent(typeof(Light));
		Scenes.Wake();
		Host.Step(0.02f);
		Light sun1 = GameObject.Find("SunPrimaryDay").light, sun2 = GameObject.Find("SunSecondaryDay").light;

		World.Enter(dim);
		Host.Run(3f);
		// After 3 s inside the zone the suns read about 0.25 and 0.15, and 3 s after leaving about
		// 0.5 and 0.3, so the zone halves them; the ranges allow for a little fade left over.
		Assert.InRange(sun1.intensity, 0.245f, 0.25f);
		Assert.InRange(sun2.intensity, 0.145f, 0.15f);
		World.Exit(dim);
		Host.Run(3f);
		Assert.InRange(sun1.intensity, 0.5f, 0.505f);
		Assert.InRange(sun2.intensity, 0.3f, 0.305f);

		World.Enter(monolith);
		// The blast light is set to 5 on entry and reads about 4 after 0.2 s, which fits a drop of
		// about 5 per second: 5 − 0.2 × 5 = 4.
		Assert.Equal(5f, blast.intensity);
		Host.Run(0.2f);
		Assert.InRange(blast.intensity, 3.9f, 4.1f);
	}

	[Fact]
	public void StrobeBlinksTextureScrollsAndMarkerStaysUpright()
	{
		Light strobe = Scenes.Root("strobeLight", typeof(Light)).light;
		var blink = World.Script<BlinkScript>("beacon", typeof(Renderer));
		var river = World.Script<animateTextureUVs>("river", typeof(Renderer));
		GameObject tilted = Scenes.Root("tilted");
		// The parent is tilted 30° about x and 40° about z, yet the child marker's up must match
		// world up.
		tilted.transform.rotation = Quaternion.Euler(30, 0, 40);
		Transform marker = Scenes.Add(tilted, "marker", typeof(alwaysPointUp)).transform;
		Scenes.Wake();
		Host.Step(0.02f);
		Material beacon = blink.renderer.material;
		Assert.False(strobe.enabled);
		Assert.Equal(blink.offColor, beacon.GetColor("_Color"));
		World.Near(Vector3.up, marker.up);

		// At 2.02 s the strobe and beacon are on; at 2.32 s the strobe is off again.
		Host.Run(2f);
		Assert.True(strobe.enabled);
		Assert.Equal(blink.onColor, beacon.GetColor("_Color"));
		Host.Run(0.3f);
		Assert.False(strobe.enabled);
		// The river's texture offset moves only in x and tracks Time.time × scrollSpeed to five
		// decimals.
		Assert.Equal(Time.time * river.scrollSpeed, river.renderer.material.mainTextureOffset.x, 5);
		Assert.Equal(0f, river.renderer.material.mainTextureOffset.y);
	}

	/// <summary>
	/// Builds a label child and a tween child under the holder, with the tween starting at (0,
	/// -100, 0); tests compare the tween's local position against from and to.
	/// </summary>
	static TweenPosition Banner(GameObject holder, out UILabel label)
	{
		label = (UILabel)Scenes.Add(holder, "label", typeof(UILabel)).GetComponent(typeof(UILabel));
		var tween = (TweenPosition)Scenes.Add(holder, "tween", typeof(TweenPosition)).GetComponent(typeof(TweenPosition));
		tween.from = new Vector3(0, -100, 0);
		return tween;
	}

	[Fact]
	public void AlertsShowTheirTextWithASoundAndCloseAfterTheirTime()
	{
		World.Std();
		var alerts = World.Script<alertMsg>("alerts", typeof(AudioSource));
		UILabel label;
		TweenPosition tween = Banner(alerts.gameObject, out label);
		alerts.alertLabel = label.gameObject;
		alerts.tween = tween.gameObject;
		var popUp = World.Script<alertPopUp>("popUp");
		popUp.alertText = "door_no_power";
		var door = World.Script<bigDoorControl>("door");
		Scenes.Wake();
		alertMsg.showAlert = alertMsg.silentMsg = false;
		// The alert length is 8; the tween sits near from at about 7.54 s and near to at about
		// 9.14 s.
		alertMsg.msgLength = 8;
		// With English selected the key door_no_power is expected to show as the text asserted
		// below.
		Language.SwitchLanguage("EN");
		Host.Step(0.02f);

		World.Enter(popUp);
		Host.Step(0.02f);
		// The pop-up destroys itself one frame after firing.
		Assert.True(popUp == null);
		Assert.Equal("This door has no power.", label.text);
		Assert.True(alerts.audio.isPlaying);
		Host.Run(7.5f);
		World.Near(tween.from, tween.transform.localPosition);
		Host.Run(1.6f);
		World.Near(tween.to, tween.transform.localPosition);

		// The label is cleared, so a powered door leaving it empty shows that no alert was raised;
		// an unpowered one raises it again.
		label.text = "";
		door.hasPower = true;
		World.Enter(door);
		Host.Step(0.02f);
		Assert.Equal("", label.text);
		door.hasPower = false;
		World.Enter(door);
		Host.Step(0.02f);
		Assert.Equal("This door has no power.", label.text);
	}

	[Fact]
	public void ChapterPopUpShowsTheTitleBannerForItsWaitLength()
	{
		World.Std();
		var banner = World.Script<chapterMsg>("banner");
		UILabel label;
		TweenPosition tween = Banner(banner.gameObject, out label);
		banner.chapterLabel = label.gameObject;
		banner.tween = tween.gameObject;
		// With a wait of 3 the tween is near from at about 2.54 s and near to at about 4.14 s.
		banner.waitLength = 3;
		var popUp = World.Script<chapterPopUp>("chapter");
		popUp.chapterText = "jetpack_depleted";
		Scenes.Wake();
		chapterMsg.showChapter = false;
		Language.SwitchLanguage("EN");
		Host.Step(0.02f);

		World.Enter(popUp);
		Host.Step(0.02f);
		Assert.True(popUp == null);
		Assert.Equal("Jetpack fuel depleted.", label.text);
		Host.Run(2.5f);
		World.Near(tween.from, tween.transform.localPosition);
		Host.Run(1.6f);
		World.Near(tween.to, tween.transform.localPosition);
		// After the banner, waitLength reads 8 rather than the 3 set before entry.
		Assert.Equal(8f, banner.waitLength);
	}
}
