using System;
using UnityEngine;
using Xunit;

public class EventsTests
{
	[Fact]
	public void Probe()
	{
		Assert.True(StartFlow.GuestToLobby());
	}
}
