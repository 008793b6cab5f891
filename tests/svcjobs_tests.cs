// probe
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class svcjobs_tests {
	readonly ITestOutputHelper o;
	public svcjobs_tests(ITestOutputHelper o) { this.o = o; }
	[Fact]
	public void svcjobs_probe() {
		string dir = Path.Combine(Path.GetTempPath(), "svcjobs_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		File.Copy("/tmp/svcjobs-l/playerprefs.txt", Path.Combine(dir, "playerprefs.txt"));
		Environment.SetEnvironmentVariable("GAME_DATA", dir);
		Host.Reset();
		runner.start();
		StringWriter w = new StringWriter();
		runner.run(new StringReader("wait 215\npress leave_tavern"), w);
		for (int i = 0; i < 300; i++) {
			bool tap = i < 80 && i % 2 == 1;
			runner.run(new StringReader(tap ? "tap" : (i < 80 ? "wait 25" : "wait 3")), w);
			player p = _S.PL;
			if (i > 40) o.WriteLine(i + (tap ? " TAP" : "") + " pos=" + p.HeroBikeT.position + " crashed=" + p.HeroBikeT.GetComponent<bike>().crashed() + " lifes=" + p.hero_lifes.Count + (p.hero_lifes.Count > 0 ? " hs=" + p.hero_lifes[0].transform.GetChild(0).localScale.x : "") + " extra=" + p.extra_life + " heroActive=" + p.Hero.active + " life0=" + _S.NUI.elements.life[0].status + " life1=" + _S.NUI.elements.life[1].status+ " dead1=" + _S.NUI.elements.dead[1].status + " ts=" + Time.timeScale + " ctrl=" + p.controlable);
		}
	}
}
