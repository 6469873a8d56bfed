using System;
using UnityEngine;

// The start's scenes: the boot (asset bundles), the title, the first login, the scene selector and the lobby.
public static partial class Scenes
{
	// Boot: AssetBundleLoader with its progress panel and dev log, over the platform object (the network state)
	// and the loading screen (its error windows).
	static void AssetBundleLoad()
	{
		StartLoadingScreen();
		Add<LCPlatform>("LCPlatform");

		AssetBundleLoadProgress progress = Add<AssetBundleLoadProgress>("AssetBundleLoadProgress");
		foreach (string state in new[] { "stateCheckUpdate", "stateDownloading", "stateLoadMemory", "progressBarBack", "progressBarFront" })
			Set(progress, state, StartChild<MeshRenderer>(progress, state).gameObject);
		foreach (string text in new[] { "progressAnimationText", "progressCountText", "progressRatioText" })
			Set(progress, text, StartText(text, progress));
		progress.loadingText = StartText("loadingText", progress);
		progress.tipText = StartText("tipText", progress);
		Animation panda = StartChild<Animation>(progress, "pandaAnimation");
		for (int i = 0; i < 9; i++)
			panda["Dance" + i].wrapMode = WrapMode.Once;
		Set(progress, "pandaAnimation", panda.gameObject);

		AssetBundleLoader loader = Add<AssetBundleLoader>("AssetBundleLoader");
		Set(loader, "progress", progress);
		Set(loader, "devLogText", StartText("devLogText", loader));
		Set(loader, "errorWindow", StartModal<ErrorNotice>("ErrorNotice"));
	}

	// Title: GameStart and the objects kept from here on (loading screen, RestAPI, sound, platform, social, pandas).
	static void AppStart()
	{
		StartLoadingScreen();
		Add<RestAPI>("RestAPI");
		StartAudioPlayer();
		Add<LCPlatform>("LCPlatform");
		Add<LCSocialPlatform>("LCSocialPlatform");
		Add<PandaChecker>("PandaChecker");

		GameStart start = Add<GameStart>("GameStart");
		start.obnenixLogo = new GameObject("ObnenixLogo");
		start.companyLogo = new GameObject("CompanyLogo");
		start.m_PopupCheckUpdatePrefab = StartModal<ConfirmModal>("PopupCheckUpdate");

		LoginObject login = Prefab<LoginObject>("LoginObject");
		login.m_TxtObnenixLoading = StartText("TxtObnenixLoading", login);
		login.m_ShotLoading = StartChild<MeshRenderer>(login, "ShotLoading");
		login.m_TransfromShotLoading = login.m_ShotLoading.transform;
		login.m_PopupCheckUpdatePrefab = start.m_PopupCheckUpdatePrefab;
		login.eventNoticeImagePrefab = StartEventNotice("EventNoticeImage");
		login.eventNoticeTextPrefab = StartEventNotice("EventNoticeText");
		login.companyNoticeImagePrefab = StartNotice("NoticeImage");
		login.companyNoticeTextPrefab = StartNotice("NoticeText");
		start.loginObj = login;
	}

	// First login: Facebook, guest (with its confirm popup) and Google start.
	static void FirstLogin()
	{
		FirstLogin first = Add<FirstLogin>("FirstLogin");
		first.confirmModalPrefab = StartModal<ConfirmModal>("ConfirmModal");

		PandaUIButtonLogin facebook = Add<PandaUIButtonLogin>("PandaUIButtonLogin");
		facebook.loadingText = Add<LoadingTextAnimationManager>("LoadingText");
		Set(facebook, "loginProcess", facebook.gameObject.AddComponent<FacebookLoginProcess>());

		PandaUIButtonGuestLogin guest = Add<PandaUIButtonGuestLogin>("PandaUIButtonGuestLogin");
		facebook.m_GuestLogin = guest.gameObject;

		// The popup that asks to confirm the guest start: its OK button is the guest login itself.
		GameObject popup = Host.CreatePrefab("GuestLoginPopup");
		StartChild<PandaUIButtonGuestLogin>(popup.transform, "PandaUIButtonGuestLogin");
		StartChild<PandaUIButtonDeleteModal>(popup.transform, "Cancel");
		Add<PandaUIButtonGuestLoginPopup>("PandaUIButtonGuestLoginPopup").popup = popup;

		Add<PandaUIButtonGooglePlusStart>("PandaUIButtonGooglePlusStart");
	}

	static void GameStartSceneSelector()
	{
		GameStartSceneSelector selector = Add<GameStartSceneSelector>("GameStartSceneSelector");
		Set(selector, "confirmModalPref", StartModal<ConfirmModal>("ConfirmModal"));
	}

	// The lobby: the ranking list.
	static void RankingList()
	{
		Add<RankingScroll>("RankingScroll");
	}

	// The loading screen kept across scenes (one: a later scene's copy is not made while it lives).
	static void StartLoadingScreen()
	{
		if (GameManager.loadingScreen != null)
			return;
		GameObject go = new GameObject("LoadingScreen");
		foreach (string part in new[] { "m_BG", "m_Loading", "m_LoadingText", "m_TipSign" })
			StartChild<MeshRenderer>(go.transform, part);
		GameObject textBox = StartChild<MeshRenderer>(go.transform, "m_TextBox").gameObject;
		TextMesh tip = StartText("m_TextTip", go.transform);
		BoxCollider collider = go.AddComponent<BoxCollider>();
		LoadingScreen screen = go.AddComponent<LoadingScreen>();
		// Awake already ran (it turns the screen off and needs the parts): set them before it, on the object.
		screen.m_TextTip = tip;
		screen.m_TextBox = textBox.GetComponent<MeshRenderer>();
		screen.m_BGCollider = collider;
		screen.m_BG = go.transform.Find("m_BG").GetComponent<MeshRenderer>();
		screen.m_Loading = go.transform.Find("m_Loading").GetComponent<MeshRenderer>();
		screen.m_LoadingText = go.transform.Find("m_LoadingText").GetComponent<MeshRenderer>();
		screen.m_TipSign = go.transform.Find("m_TipSign").GetComponent<MeshRenderer>();
		screen.m_TransfromShotLoading = screen.m_Loading.transform;
		screen.m_ErrorNotice = StartModal<ErrorNotice>("ErrorNotice");
		screen.ScreenOff();
	}

	static void StartAudioPlayer()
	{
		AudioPlayer audio = Add<AudioPlayer>("AudioPlayer");
		Set(audio, "audios", new AudioClip[256]);
		Set(audio, "BGM", audio.gameObject.AddComponent<AudioSource>());
	}

	// A modal window prefab: title, body, a cancel (back) button and an OK button that confirms it.
	static T StartModal<T>(string name) where T : ConfirmModal
	{
		T modal = Prefab<T>(name);
		modal.textTitle = StartText("Title", modal);
		modal.textBody = StartText("Body", modal);
		modal.backButton = StartChild<PandaUIButtonDeleteModal>(modal, "Cancel");
		StartChild<PandaUIButtonOKModal>(modal, "OK");
		if (modal is ErrorNotice)
			Set(modal, "errorCodeText", StartText("ErrorCode", modal));
		return modal;
	}

	static EventNotice StartEventNotice(string name)
	{
		EventNotice notice = Prefab<EventNotice>(name);
		notice.textTitle = StartText("Title", notice);
		notice.textBody = StartText("Body", notice);
		notice.ImageBox = StartChild<MeshRenderer>(notice, "ImageBox").gameObject;
		notice.URLButton = StartChild<PandaUIButtonOpenEventURL>(notice, "URLButton");
		StartChild<PandaUIButtonDeleteModal>(notice, "Close").modalWindow = notice.gameObject;
		return notice;
	}

	static Notice StartNotice(string name)
	{
		Notice notice = Prefab<Notice>(name);
		notice.textTitle = StartText("Title", notice);
		notice.textBody = StartText("Body", notice);
		notice.Image = StartChild<MeshRenderer>(notice, "Image").gameObject;
		notice.ConfirmButton = StartChild<PandaUIButtonDeleteModal>(notice, "Close");
		notice.ConfirmButton.modalWindow = notice.gameObject;
		return notice;
	}

	// A child object carrying the component (added after parenting, so a prefab's child gets no messages).
	static T StartChild<T>(Component parent, string name) where T : Component
	{
		return StartChild<T>(parent.transform, name);
	}

	static T StartChild<T>(Transform parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	// A text with its renderer, as a TextMesh is in a scene.
	static TextMesh StartText(string name, Component parent)
	{
		return StartText(name, parent.transform);
	}

	static TextMesh StartText(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.AddComponent<MeshRenderer>();
		return go.AddComponent<TextMesh>();
	}
}
