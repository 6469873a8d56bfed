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
			Set(progress, state, ShownPart(state, progress));
		foreach (string text in new[] { "progressAnimationText", "progressCountText", "progressRatioText" })
			Set(progress, text, ShownText(text, progress));
		progress.loadingText = ShownText("loadingText", progress);
		progress.tipText = ShownText("tipText", progress);
		Animation panda = AddChild<Animation>("pandaAnimation", progress);
		for (int i = 0; i < 9; i++)
			panda["Dance" + i].wrapMode = WrapMode.Once;
		Set(progress, "pandaAnimation", panda.gameObject);

		// Made asleep: its Awake reads the dev log text (hidden once developer mode is off).
		GameObject loaderObject = new GameObject("AssetBundleLoader");
		loaderObject.SetActive(false);
		AssetBundleLoader loader = loaderObject.AddComponent<AssetBundleLoader>();
		Set(loader, "progress", progress);
		Set(loader, "devLogText", ShownText("devLogText", loader));
		Set(loader, "errorWindow", StartModal<ErrorNotice>("ErrorNotice"));
		loaderObject.SetActive(true);
	}

	// Title: GameStart and the objects kept from here on (loading screen, RestAPI, sound, platform, social, Google
	// Play, pandas).
	static void AppStart()
	{
		StartLoadingScreen();
		Add<RestAPI>("RestAPI");
		StartAudioPlayer();
		Add<LCPlatform>("LCPlatform");
		Add<LCSocialPlatform>("LCSocialPlatform");
		Add<LCGooglePlayGamesObject>("LCGooglePlayGames");
		StartPandaChecker();

		GameStart start = Add<GameStart>("GameStart");
		start.obnenixLogo = new GameObject("ObnenixLogo");
		start.companyLogo = new GameObject("CompanyLogo");
		start.m_PopupCheckUpdatePrefab = StartModal<ConfirmModal>("PopupCheckUpdate");

		LoginObject login = Prefab<LoginObject>("LoginObject");
		login.m_TxtObnenixLoading = ShownText("TxtObnenixLoading", login);
		login.m_ShotLoading = AddChild<MeshRenderer>("ShotLoading", login);
		login.m_ShotLoading.enabled = false;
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
		StartKeptObjects();
		FirstLogin first = Add<FirstLogin>("FirstLogin");
		first.confirmModalPrefab = StartModal<ConfirmModal>("ConfirmModal");

		PandaUIButtonLogin facebook = Add<PandaUIButtonLogin>("PandaUIButtonLogin");
		facebook.loadingText = Add<LoadingTextAnimationManager>("LoadingText");
		// On its own object: the button hides itself once Facebook is logged in, while the process goes on.
		Set(facebook, "loginProcess", Add<FacebookLoginProcess>("FacebookLoginProcess"));

		PandaUIButtonGuestLogin guest = Add<PandaUIButtonGuestLogin>("PandaUIButtonGuestLogin");
		facebook.m_GuestLogin = guest.gameObject;

		// The popup that asks to confirm the guest start: its OK button is the guest login itself.
		GameObject popup = Host.CreatePrefab("GuestLoginPopup");
		AddChild<PandaUIButtonGuestLogin>("PandaUIButtonGuestLogin", popup.transform);
		AddChild<PandaUIButtonDeleteModal>("Cancel", popup.transform);
		Add<PandaUIButtonGuestLoginPopup>("PandaUIButtonGuestLoginPopup").popup = popup;

		Add<PandaUIButtonGooglePlusStart>("PandaUIButtonGooglePlusStart");
	}

	static void GameStartSceneSelector()
	{
		StartKeptObjects();
		GameStartSceneSelector selector = Add<GameStartSceneSelector>("GameStartSceneSelector");
		Set(selector, "confirmModalPref", StartModal<ConfirmModal>("ConfirmModal"));
		selector.attendanceNoticePrefab = EventsAttendanceLotto();
	}

	// The lobby: the ranking list. The start sets the windows it may open on arrival (the Facebook notices); the
	// lobby's own parts are set by LobbyObjects.
	static void RankingList()
	{
		StartKeptObjects();
		// The mini notices' manager, made on the first arrival (the player known) and kept under the kept RestAPI: it
		// asks the server for the notices, which the coin store shows.
		if (UnityEngine.Object.FindObjectOfType<MiniNoticeMgr>() == null)
			AddChild<MiniNoticeMgr>("MiniNoticeMgr", RestAPI.singleton);
		GameObject go = new GameObject("RankingScroll");
		go.SetActive(false);
		RankingScroll scroll = go.AddComponent<RankingScroll>();
		scroll.m_EventBadge = ShownPart("EventBadge", scroll);
		scroll.confirmModal = StartModal<ConfirmModal>("ConfirmModal");
		scroll.alreadyFBLoginNoticePrefab = StartModal<ErrorNotice>("AlreadyFBLoginNotice");
		// The selected and the other tab's text (an empty array is already there, so it is set here).
		scroll.TapTextMaterial = new[] { new Material(Shader.Find("Diffuse")) { name = "TapTextOn" }, new Material(Shader.Find("Diffuse")) { name = "TapTextOff" } };
		LobbyObjects(scroll);
		go.SetActive(true);
	}

	// A scene started directly (from the command line, not through the title): first the objects the title leaves
	// alive (the platform's Android object included), as they are when the title came before.
	static void StartKeptObjects()
	{
		if (GameManager.loadingScreen != null)
			return;
		StartLoadingScreen();
		Add<RestAPI>("RestAPI");
		StartAudioPlayer();
		Add<LCPlatform>("LCPlatform");
		Add<LCSocialPlatform>("LCSocialPlatform");
		Add<LCGooglePlayGamesObject>("LCGooglePlayGames");
		StartPandaChecker();
	}

	// The kept panda checker with the art of the base data's pandas (the asset bundles hold none here), there before
	// the login arranges the pandas: a dancing model each, and the number of the setting that holds its skill text
	// (GameSetting 60000 + the panda's id).
	static void StartPandaChecker()
	{
		PandaChecker checker = Prefab<PandaChecker>("PandaChecker");
		foreach (string[] row in SheetRows("Panda"))
		{
			int id;
			if (!int.TryParse(row[0], out id))
				continue;
			PandaAssetData data = SinglePandaArt(id);
			data.pandaDescriptionSettingNumber = 60000 + id;
			checker.preregistrationAssetDataList.Add(data);
		}
		UnityEngine.Object.Instantiate(checker).name = "PandaChecker";
	}

	// The loading screen kept across scenes (one: a later scene's copy is not made while it lives). Its Awake reads
	// its parts, so it is made as a prefab and placed as a copy, as a scene object is loaded with its fields set.
	static void StartLoadingScreen()
	{
		if (GameManager.loadingScreen != null)
			return;
		LoadingScreen screen = Prefab<LoadingScreen>("LoadingScreen");
		screen.m_BG = AddChild<MeshRenderer>("BG", screen);
		screen.m_Loading = AddChild<MeshRenderer>("Loading", screen);
		screen.m_LoadingText = AddChild<MeshRenderer>("LoadingText", screen);
		screen.m_TipSign = AddChild<MeshRenderer>("TipSign", screen);
		screen.m_TextBox = AddChild<MeshRenderer>("TextBox", screen);
		screen.m_TextTip = ShownText("TextTip", screen);
		screen.m_BGCollider = screen.gameObject.AddComponent<BoxCollider>();
		screen.m_TransfromShotLoading = screen.m_Loading.transform;
		screen.m_ErrorNotice = StartModal<ErrorNotice>("ErrorNotice");
		screen.enoughCash = ShopNotEnough("CashStore");
		screen.enoughCoin = ShopNotEnough("CoinStore");
		screen.enoughEnergy = ShopNotEnough("EnergyStore");
		for (int i = 0; i < screen.petPrefab.Length; i++)
		{
			LoadingPetMovement pet = Prefab<LoadingPetMovement>("LoadingPet" + i);
			pet.gameObject.AddComponent<Animation>();
			pet.m_PetMaterial = new Material(Shader.Find("Diffuse"));
			screen.petPrefab[i] = pet;
		}
		UnityEngine.Object.Instantiate(screen).name = "LoadingScreen";
	}

	static void StartAudioPlayer()
	{
		AudioPlayer audio = Add<AudioPlayer>("AudioPlayer");
		// One slot per sound of the list; the file names are left empty (no sound is played here).
		int sounds = 0;
		foreach (Soundlist sound in Enum.GetValues(typeof(Soundlist)))
			sounds = Math.Max(sounds, (int)sound + 1);
		Set(audio, "AudioFilenameList", new string[sounds]);
		Set(audio, "audios", new AudioClip[sounds]);
		Set(audio, "BGM", audio.gameObject.AddComponent<AudioSource>());
	}

	// A modal window prefab: title, body, a cancel (back) button and an OK button that confirms it.
	static T StartModal<T>(string name) where T : ConfirmModal
	{
		T modal = Prefab<T>(name);
		modal.textTitle = ShownText("Title", modal);
		modal.textBody = ShownText("Body", modal);
		modal.backButton = AddChild<PandaUIButtonDeleteModal>("Cancel", modal);
		AddChild<PandaUIButtonOKModal>("OK", modal);
		if (modal is ErrorNotice)
			Set(modal, "errorCodeText", ShownText("ErrorCode", modal));
		return modal;
	}

	static EventNotice StartEventNotice(string name)
	{
		EventNotice notice = Prefab<EventNotice>(name);
		notice.textTitle = ShownText("Title", notice);
		notice.textBody = ShownText("Body", notice);
		notice.ImageBox = ShownPart("ImageBox", notice);
		notice.URLButton = AddChild<PandaUIButtonOpenEventURL>("URLButton", notice);
		notice.checkBoxToday = AddChild<PandaUIButtonCheckBox>("CheckBoxToday", notice);
		notice.checkBoxNever = AddChild<PandaUIButtonCheckBox>("CheckBoxNever", notice);
		AddChild<PandaUIButtonDeleteModal>("Close", notice).modalWindow = notice.gameObject;
		return notice;
	}

	static Notice StartNotice(string name)
	{
		Notice notice = Prefab<Notice>(name);
		notice.textTitle = ShownText("Title", notice);
		notice.textBody = ShownText("Body", notice);
		notice.Image = ShownPart("Image", notice);
		notice.checkBoxToday = AddChild<PandaUIButtonCheckBox>("CheckBoxToday", notice);
		notice.checkBoxNever = AddChild<PandaUIButtonCheckBox>("CheckBoxNever", notice);
		notice.ConfirmButton = AddChild<PandaUIButtonDeleteModal>("Close", notice);
		notice.ConfirmButton.modalWindow = notice.gameObject;
		return notice;
	}
}
