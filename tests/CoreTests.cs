/*
 * Checks two core helpers after the game boots. The first is text lookup by numeric ID from the
 * loaded base sheets, including comma-grouped scores. The second is local notifications, which are
 * stored in PlayerPrefs only while push is on.
 */
using UnityEngine;
using Xunit;

// The game's own core helpers that every screen rests on: the texts and the notification schedule.
public class CoreTests
{
	[Fact]
	public void TextsComeFromTheBaseSheetsByID()
	{
		Game.Boot();
		bool loaded = false;
		IXNEBEX.DataIOManager.LoadBaseAll(ok => loaded = ok);
		Assert.True(Host.RunUntil(() => loaded, 300));

		Assert.Equal("Logging in...", PandaUITextMesh.GetText(1001));
		// An ID with no text comes back as its number between hash signs rather than failing.
		Assert.Equal("#424242#", PandaUITextMesh.GetText(424242));
		Assert.Equal("1,234,567", PandaUITextMesh.ScoreWithComma(1234567));
	}

	[Fact]
	public void LocalNotificationsAreScheduledOnlyWhilePushIsOn()
	{
		Game.Boot();
		LCNotification.GCMPushSetting(true);
		LCNotification.LocalNotificationSetup(LOCALPUSHTYPE.EnergyFull, 600);
		Assert.True(PlayerPrefs.HasKey(LCNotification.KEY_LOCAL_TIME + LOCALPUSHTYPE.EnergyFull));

		LCNotification.GCMPushSetting(false);
		LCNotification.LocalNotificationSetup(LOCALPUSHTYPE.EnergyFull, 600);

		Assert.False(PlayerPrefs.HasKey(LCNotification.KEY_LOCAL_TIME + LOCALPUSHTYPE.EnergyFull));
	}
}
