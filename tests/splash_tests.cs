/*
 * Turns off parallel test runs for the whole assembly, since tests share static state such as Host
 * and environment variables, and checks that the splash screen asks for main_game_scene only after
 * its timer runs out.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class splash_tests {
	[Fact]
	public void splash_asks_for_the_main_scene_after_its_timer() {
		Host.Reset();
		splash_screen splash = new GameObject("splash").AddComponent<splash_screen>();
		splash.PS1 = new GameObject("PS1").AddComponent<ParticleSystem>();
		splash.PS2 = new GameObject("PS2").AddComponent<ParticleSystem>();
		splash.AC_scale = AnimationCurve.Linear(0, 0.5f, 1, 1);
		splash.quad = new GameObject("quad").transform;
		// The two frame counts bracket the timer: no level is asked for by frame 60, and
		// main_game_scene is by frame 150.
		Host.Frames(60);
		Assert.Null(Host.loadedLevel);
		Host.Frames(90);
		Assert.Equal("main_game_scene", Host.loadedLevel);
		Assert.Empty(Host.errors);
	}
}
