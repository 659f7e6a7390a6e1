// The companion Aelita: she walks the waypoints, stops at the last, faces the player and waves them off.
using UnityEngine;
using Xunit;

public class WorldCompanionTests : SceneTest
{
	[Fact]
	public void AelitaWalksTheWaypointsStopsFacesThePlayerAndWavesThemOff()
	{
		GameObject player = Scenes.Root("Player");
		player.tag = "Player";
		player.transform.position = new Vector3(-20, 0, 20);
		GameObject aelita = Scenes.Root("Aelita", typeof(CharacterController), typeof(Animation), typeof(AI));
		Scenes.Add(aelita, "flyingLight", typeof(Light), typeof(AudioSource));
		Scenes.Add(aelita, "flyingParticles", typeof(ParticleEmitter));
		Scenes.Add(aelita, "breathingSound", typeof(AudioSource));
		// The three waypoints lie ahead along z, and the last one is marked stopHere.
		Vector3[] at = { new Vector3(0, 0, 6), new Vector3(0, 0, 14), new Vector3(6, 0, 22) };
		var points = new AutoWayPoint[3];
		for (int i = 0; i < 3; i++)
		{
			points[i] = World.Script<AutoWayPoint>("wayPoint" + i);
			points[i].transform.position = at[i];
		}
		points[2].stopHere = true;
		Scenes.Wake();
		// Static state, reset here because it carries across tests.
		AI.stopRotating = false;
		var ai = (AI)aelita.GetComponent(typeof(AI));
		Host.Step(0.02f);
		// After the first frame the current waypoint is the first one in the array.
		Assert.Same(points[0], AI.curWayPoint);

		// The walk is started by hand, and its animation plays straight away.
		ai.stopped = false;
		ai.StartCoroutine(ai.Walk());
		Assert.True(aelita.animation.IsPlaying("WalkCycle1"));
		Host.Run(3f);
		// After 3 s the first point is visited, the second is current, and she has moved past z 3.
		Assert.True(points[0].visited);
		Assert.Same(points[1], AI.curWayPoint);
		Assert.True(aelita.transform.position.z > 3);
		// By 23 s every point is visited and she has stopped on the last.
		Host.Run(20f);
		Assert.True(points[1].visited && points[2].visited);
		Assert.True(ai.stopped);
		Assert.True(aelita.animation.IsPlaying("AelitaStandingReady"));
		Vector3 toPlayer = player.transform.position - aelita.transform.position;
		toPlayer.y = 0;
		// A dot product above 0.99 keeps her forward within about 8° of the flat direction to the
		// player.
		Assert.True(Vector3.Dot(aelita.transform.TransformDirection(Vector3.forward), toPlayer.normalized) > 0.99f);

		// The stop-following animation plays at once; after the 1 s given, and 0.1 s more, she
		// plays the run cycle.
		ai.StartCoroutine(ai.TellPlayerDontFollow(1f, "Run"));
		Assert.True(aelita.animation.IsPlaying("AelitaStopFollowing1"));
		Host.Run(1.1f);
		Assert.True(aelita.animation.IsPlaying("AelitaRunCycle"));
	}
}
