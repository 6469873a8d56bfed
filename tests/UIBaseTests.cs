/*
 * Tests the shared button bases and the game timer by building bare GameObjects, clicking them
 * with Host.Click and running frames so the engine's own loop handles each click. Each test boots
 * first, then sets the static GameManager fields it reads, since these persist between tests. The
 * timer test checks when its callbacks fire and in what order, with and without a start screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The button bases and the game timer that the screens rest on, run through the engine's click and frame loop.
public class UIBaseTests
{
	[Fact]
	public void LoadSceneButtonLoadsItsSceneAndRemembersTheOneLeft()
	{
		Game.Boot();
		Game.LoadScene("Setting");
		PandaUIButtonLoadScene button = new GameObject("Back").AddComponent<PandaUIButtonLoadScene>();
		button.sceneName = "MessageBox";
		// Cleared so that Last() can only be the scene this click left.
		GameManager.windowQueue.Clear();

		Host.Click(button.gameObject);
		Host.RunFrames(3);

		Assert.Equal("MessageBox", Application.loadedLevelName);
		Assert.Equal("Setting", GameManager.windowQueue.Last());
	}

	[Fact]
	public void OpenModalButtonsConfirmReachesTheSubclass()
	{
		Game.Boot();
		ConfirmModal modal = Host.CreatePrefab("ConfirmModal").AddComponent<ConfirmModal>();
		modal.textTitle = Child<TextMesh>(modal, "Title");
		modal.textBody = Child<TextMesh>(modal, "Body");
		modal.backButton = Child<PandaUIButtonOKModal>(modal, "Back");
		// The OK child is built only so that it can be found by its name and clicked once the
		// modal is open.
		Child<PandaUIButtonOKModal>(modal, "OK");
		PandaUIButtonGetObneNixTheme theme = new GameObject("Theme").AddComponent<PandaUIButtonGetObneNixTheme>();
		theme.confirmModalPrefab = modal;

		Host.Click(theme.gameObject);
		Host.RunFrames(3);
		ConfirmModal opened = Object.FindObjectOfType<ConfirmModal>();
		Assert.NotNull(opened);
		// Opening the modal alone opens no URL; only its OK does.
		Assert.Empty(Host.OpenedUrls);

		Host.Click(opened.transform.Find("OK").gameObject);
		Host.RunFrames(3);

		Assert.Contains("https://game-server.example/game/kakaotheme", Host.OpenedUrls);
		// Unity's == on a destroyed object is true, so this checks that the modal was destroyed.
		Assert.True(opened == null, "the modal closes");
	}

	[Fact]
	public void ToggleFlipsAndSavesItsOption()
	{
		Game.Boot();
		GameManager.FXSound = true;
		PandaUIButtonToggleFXSound toggle = new GameObject("FX").AddComponent<PandaUIButtonToggleFXSound>();
		// One frame lets the toggle read its option, so FXSound true shows as on.
		Host.RunFrame();
		Assert.True(toggle.isOn);

		Host.Click(toggle.gameObject);
		Host.RunFrames(3);

		Assert.False(toggle.isOn);
		Assert.False(GameManager.FXSound);
		// The default of 1 means that 0 can only be a value the toggle saved.
		Assert.Equal(0, PlayerPrefs.GetInt("GameOptionSFXPlay", 1));
	}

	// Game over at 0, time-up two seconds later, last dance at -3: each once. A timer with a start screen (Ready-Go)
	// waits until it is started; one without (the guided game's) runs from the start.
	[Fact]
	public void TimerCallsGameOverTimeUpAndLastDanceOnceInOrder()
	{
		Game.Boot();
		GameManager.cashItemLongerPlay = 0;
		TimerGage timer = new GameObject("Timer").AddComponent<TimerGage>();
		GameObject startScreen = new GameObject("StartEndScreen");
		startScreen.SetActive(false);
		timer.seScreen = startScreen.AddComponent<StartEndScreen>();
		TimerGage guided = new GameObject("GuidedTimer").AddComponent<TimerGage>();
		string guidedCalls = string.Empty;
		guided.lastDanceCallback = () => guidedCalls += "lastdance,";
		string calls = string.Empty;
		timer.gameOverCallback = () => calls += "over,";
		timer.timeupCallback = () => calls += "timeup,";
		timer.lastDanceCallback = () => calls += "lastdance,";
		Host.RunFrame();
		// Set after the first frame. From 1 second, the timer reaches 0 after 1 s, time-up at 3 s
		// and last dance at -3 after 4 s, all inside the 6 s of frames that follow.
		timer.timeFull = timer.time = 1f;
		guided.timeFull = guided.time = 1f;
		Host.RunFrames(60 * 6);
		// The timer with a start screen has not been started, so nothing fires; the guided one
		// ran, and only its last-dance callback was set.
		Assert.Equal(string.Empty, calls);
		Assert.Equal("lastdance,", guidedCalls);

		timer.StartTimer();
		Host.RunFrames(60 * 6);

		Assert.Equal("over,timeup,lastdance,", calls);
	}

	/// <summary>
	/// Named children, so transform.Find can reach them.
	/// </summary>
	static T Child<T>(Component parent, string name) where T : Component
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child.AddComponent<T>();
	}
}
