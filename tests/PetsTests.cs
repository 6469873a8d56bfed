using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PetsTests
{
	[Fact]
	public void Explore()
	{
		Assert.True(StartFlow.GuestToLobby(), "guest");
		Host.RunFrames(60);
		int n = Host.Logs.Count;
		var me = LCSocialPlatform.myUserInfo;
		Console.WriteLine("ME level=" + me.level + " coin=" + me.coin + " cash=" + me.cash + " id=" + me.userId);
		foreach (PETINFO p in DiscoPandaGamePlatform.petList) Console.WriteLine("PET " + p.id + " lv" + p.level + " unl=" + p.isUnlocked + " uc=" + p.unlockCoin + "/" + p.unlockCash);
		foreach (PANDAINFO p in DiscoPandaGamePlatform.PandaList) Console.WriteLine("PANDA " + p.id + " lv" + p.level + " act=" + p.activated);
		Console.WriteLine("GAMBLE " + DiscoPandaGamePlatform.PetGambleInfo.cost + " " + DiscoPandaGamePlatform.PetGambleInfo2.cost + " " + DiscoPandaGamePlatform.PetGambleInfo2.costType);
		Game.LoadScene("PetStore");
		var st = UnityEngine.Object.FindObjectOfType<ItemStore>();
		Console.WriteLine("LOG DBG store=" + (st!=null) + " item0=" + (st.items[0]!=null) + " pet=" + (st.items[0].petObject!=null) + " mat=" + (st.items[0].petObject!=null && st.items[0].petObject.petMaterial!=null) + " nm=" + (st.NameMesh!=null));
		Host.RunFrames(30);
		Game.LoadScene("BuffPanda");
		Host.RunFrames(30);
		Game.LoadScene("PetLevelUp");
		Host.RunFrames(30);
		foreach (string line in Host.Logs.Skip(n).Where(l => l.StartsWith("Exception") || l.StartsWith("Error") || l.StartsWith("Warning")))
			Console.WriteLine("LOG " + line.Substring(0, Math.Min(line.Length, 1500)).Replace("\n", " | "));
	}
}
