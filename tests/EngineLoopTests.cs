/*
 * Drives a Panda_Start component through the host's frames. It first jumps more than five units
 * away from its place, is back on it after sixty frames, and has destroyed its own object once
 * four seconds' worth of frames have run.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A first-commit MonoBehaviour run through the host's frame loop.
public class EngineLoopTests
{
	[Fact]
	public void PandaStartComesInThenLeavesAndDestroysItself()
	{
		Host.Reset();
		GameObject go = new GameObject("Panda");
		go.transform.position = new Vector3(1, 2, 0);
		go.AddComponent<Panda_Start>();

		Host.RunFrame();
		Assert.True(Vector3.Distance(go.transform.position, new Vector3(1, 2, 0)) > 5, "starts away from its place");
		Host.RunFrames(60);
		Assert.Equal(new Vector3(1, 2, 0), go.transform.position);
		Host.RunFrames(3 * 60);
		Assert.True(go == null, "destroyed after four seconds");
	}
}
