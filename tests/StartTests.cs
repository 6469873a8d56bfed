using System;
using System.IO;
using UnityEngine;
using Xunit;

// The start (J1-J8): boot, title, login, scene selector, through the example's scene table.
public class StartTests
{
	// J5: a fresh install, guest login from the first-login screen: a device account D_<device id> is made and
	// saved, and the lobby comes.
	[Fact]
	public void GuestLoginOnFreshInstallReachesLobbyWithDeviceAccount()
	{
		Assert.True(StartFlow.GuestToLobby());
		Assert.Equal("D_" + SystemInfo.deviceUniqueIdentifier.ToUpper(), LCSocialPlatform.myUserInfo.userId);
		Assert.True(IXNEBEX.DataIOManager.IsExistUserFile());
	}
}
public class StartScratch
{
	[Fact]
	public void Dump()
	{
		bool ok = StartFlow.GuestToLobby();
		Host.RunFrames(100);
		Game.Boot(Game.DataPath);
		Game.LoadScene("AppStart");
		ok = Game.RunUntilScene("RankingList", 3000);
		Host.RunFrames(100);
		System.IO.File.WriteAllLines("/tmp/start_dump.txt", Host.Logs);
		System.IO.File.AppendAllText("/tmp/start_dump.txt", "RESULT " + ok + " " + Application.loadedLevelName + "\n");
	}
}
