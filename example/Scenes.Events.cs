using System;
using System.Reflection;
using UnityEngine;

// Ranking results, clans, attendance, events, notices and marketing: last week's rank with its roulettes, the
// clan contribution rank, the attendance lotto window the scene selector shows, and the lobby's cookie oven, clan
// buttons and promotion picture.
public static partial class Scenes
{
	// Last week's friend rank: the list, my row, the celebration of a top-three place, share and close. Close opens
	// the weekly roulette while chances are left; each spin's reward window goes on to the lobby once none are left.
	static void LastWeekRank()
	{
		UserInfoModal profile = LobbyProfileModal();
		RankingUserInfo row = LobbyRow("LWRankingUserInfo", profile);
		GameObject roulette = EventsRoulette("WeeklyGamble", typeof(PandaUIButtonRouletteStart), typeof(RouletteChanceNumber), typeof(PandaUIButtonRewardModal));
		GameObject share = EventsPart("ButtonShare", null);
		PandaUIButtonCloseWeekRank close = EventsAdd<PandaUIButtonCloseWeekRank>("PandaUIButtonCloseWeekRank", null, true, b =>
		{
			b.sceneName = "RankingList";
			Set(b, "WeeklyRewardModal", roulette);
		});
		LWCelebration celebration = EventsCelebration(close.gameObject, share);
		EventsAdd<LWRankingScroll>("LWRankingScroll", null, false, s =>
		{
			s.userInfoPrefab = row;
			s.myInfo = UnityEngine.Object.Instantiate(row) as RankingUserInfo;
			s.scrollMaterials = new Material[0];
			s.buttonClose = close.gameObject;
			s.buttonShare = share;
			s.celebration = celebration;
			s.msg = EventsText("Msg", s.transform);
			s.rankingPicture = EventsPart("RankingPicture", s.transform);
			s.rankMats = EventsMats("Rank", 3);
		});
	}

	// Last week's contribution rank inside my clan: the list, my row with its balloon, the celebration, OK (to the
	// lobby) and the clan roulette's chance button.
	static void LastWeekContributeRank()
	{
		GameObject roulette = EventsRoulette("WeeklyGambleClan", typeof(PandaUIButtonRouletteStart_ClanRank), typeof(RouletteChanceNumber_ClanRank), typeof(PandaUIButtonRewardModal_ClanRank));
		GameObject share = EventsPart("ButtonShare", null);
		PandaUIButtonChanceWeekClanRank chance = EventsAdd<PandaUIButtonChanceWeekClanRank>("PandaUIButtonChanceWeekClanRank", null, true, b =>
		{
			b.sceneName = "RankingList";
			Set(b, "weekGambleModal", roulette);
		});
		PandaUIButtonLoadScene ok = EventsAdd<PandaUIButtonLoadScene>("ButtonOK", null, true, b => b.sceneName = "RankingList");
		LWCelebration celebration = EventsCelebration(chance.gameObject, share);
		LWRankingUserInfo row = EventsContributeRow(Prefab<LWRankingUserInfo>("LWRankingUserInfo"));
		EventsAdd<LWContributeRankingScroll>("LWContributeRankingScroll", null, false, s =>
		{
			s.userInfoPrefab = row;
			s.myInfo = EventsContributeRow(EventsAdd<LWRankingUserInfo>("MyInfo", null, false, null));
			s.scrollMaterials = new Material[0];
			s.m_MyRankingBG = new Texture2D(2, 2) { name = "MyRankingBG" };
			s.chanceButton = chance;
			s.okButton = ok;
			s.celebration = celebration;
			s.msg = EventsText("Msg", s.transform);
			s.msg.text = "{0}";
			s.rankingPicture = EventsPart("RankingPicture", s.transform);
			s.rankMats = EventsMats("Rank", 3);
		});
	}

	// The attendance lotto window (GameStartSceneSelector.attendanceNoticePrefab): five cards, each opened by its
	// button while chances are left, and the confirm button shown when none are, which tells what was got.
	public static GameObject EventsAttendanceLotto()
	{
		AttendanceLotto lotto = Prefab<AttendanceLotto>("AttendanceLotto");
		lotto.lottoBlocks = new LottoBlock[5];
		for (int i = 0; i < lotto.lottoBlocks.Length; i++)
		{
			LottoBlock block = EventsAdd<LottoBlock>("LottoBlock" + i, lotto.transform, false, null);
			block.selectButton = EventsPart("SelectButton", block.transform);
			block.selectButton.AddComponent<BoxCollider>();
			PandaUIButtonLottoOpen open = block.selectButton.AddComponent<PandaUIButtonLottoOpen>();
			open.lottoMan = lotto;
			open.lottoBlock = block;
			block.selectedBG = EventsPart("SelectedBG", block.transform);
			string[] assets = { "UI_Coin_Small", "UI_Cash_Small", "UI_Energy_On" };
			block.items = new GameObject[assets.Length];
			for (int j = 0; j < assets.Length; j++)
			{
				block.items[j] = EventsPart("Item" + j, block.transform);
				block.items[j].renderer.material = new Material(Shader.Find("Diffuse")) { name = assets[j], mainTexture = new Texture2D(2, 2) { name = assets[j] } };
			}
			block.petImage = LobbyPet("PetImage", block.transform);
			block.RewardTextLong = EventsText("RewardTextLong", block.transform);
			block.RewardTextShort = EventsText("RewardTextShort", block.transform);
			block.scaleAC = new AnimationCurve();
			block.selectedBGGrayMat = EventsMat("SelectedBGGray");
			block.rewardTextShortGrayMat = EventsMat("RewardTextShortGray");
			lotto.lottoBlocks[i] = block;
		}
		lotto.confirmButton = EventsPart("ButtonConfirm", lotto.transform);
		lotto.confirmButton.AddComponent<BoxCollider>();
		PandaUIButtonConfirmAttendanceLotto confirm = lotto.confirmButton.AddComponent<PandaUIButtonConfirmAttendanceLotto>();
		confirm.modalWindow = lotto;
		confirm.noticePrefab = EventsNotice("Notice");
		return lotto.gameObject;
	}

	// The event reward window (PandaUIButtonInviteUser.m_EventRewardWindowPrefab): what the event gave (cash, coin,
	// energy, exp, or a pet that dances), with its close button.
	public static EventRewardWindow EventsRewardWindow()
	{
		EventRewardWindow window = Prefab<EventRewardWindow>("EventRewardWindow");
		window.textTitle = EventsText("Title", window.transform);
		window.textBody = EventsText("Body", window.transform);
		window.Cash = EventsPart("Cash", window.transform);
		window.Coin = EventsPart("Coin", window.transform);
		window.Exp = EventsPart("Exp", window.transform);
		window.Energy = EventsPart("Energy", window.transform);
		window.petPrefab = new PetLevelClothes[6];
		for (int i = 0; i < window.petPrefab.Length; i++)
		{
			window.petPrefab[i] = Prefab<PetLevelClothes>("EventPet" + i);
			window.petPrefab[i].gameObject.AddComponent<Animation>();
			window.petPrefab[i].petMaterial = EventsMat("EventPet" + i);
			window.petPrefab[i].clothes = new GameObject[0];
		}
		EventsAdd<PandaUIButtonDeleteModal>("Close", window.transform, true, b => b.modalWindow = window.gameObject);
		return window;
	}

	// The lobby's parts of these areas: the cookie oven, the clan's picture, name, weekly goal and buttons (AfreecaTV
	// pages, group gift) and the promotion picture (LoadFresca) with its close button.
	public static void EventsLobbyObjects()
	{
		GameObject baking = Host.CreatePrefab("CookieBakingModal");
		SetCookieBakingTimer timer = baking.AddComponent<SetCookieBakingTimer>();
		timer.tmesh = EventsText("Time", baking.transform);
		EventsAdd<PandaUIButtonDeleteModal>("Close", baking.transform, true, b => b.modalWindow = baking);
		GameObject done = Host.CreatePrefab("CookieDoneModal");
		GetCookieBaked baked = done.AddComponent<GetCookieBaked>();
		baked.tmesh = EventsText("Reward", done.transform);
		baked.tmesh2 = EventsText("Body", done.transform);
		EventsAdd<PandaUIButtonDeleteModal>("Close", done.transform, true, b => b.modalWindow = done);
		EventsAdd<PandaUIButtonCookieOven>("PandaUIButtonCookieOven", null, true, b =>
		{
			b.ovenReady = EventsMat("OvenReady");
			b.ovenCooking = EventsMat("OvenCooking");
			b.ovenDone = EventsMat("OvenDone");
			b.timeText = EventsText("TimeText", b.transform);
			b.cookieBakingModal = baking;
			b.cookieDoneModal = done;
			b.rotateAC = new AnimationCurve();
		});

		EventsAdd<SetClanImage>("ClanImage", null, false, c => c.image = EventsPart("Image", c.transform).AddComponent<zneGifAnimation>());
		EventsAdd<SetClanName>("ClanName", null, false, c => c.tmesh = EventsText("Text", c.transform));
		EventsAdd<RankingClanWeeklyGoal>("RankingClanWeeklyGoal", null, false, g =>
		{
			Set(g, "weeklyGoalPointPrinter", EventsNumberPrinter("WeeklyGoal", g.transform));
			g.pictureClan = EventsPart("PictureClan", g.transform).AddComponent<zneGifAnimation>();
			g.clanName = EventsText("ClanName", g.transform);
		});
		ConfirmModal confirm = EventsModal<ConfirmModal>("ConfirmModal");
		EventsAdd<PandaUIButtonOpenBJHome>("PandaUIButtonOpenBJHome", null, true, b => EventsClanPage(b, confirm, 2210, 2211));
		EventsAdd<PandaUIButtonOpenTopClanHome>("PandaUIButtonOpenTopClanHome", null, true, b => EventsClanPage(b, confirm, 2210, 2211));
		EventsAdd<PandaUIButtonOpenPandaHome>("PandaUIButtonOpenPandaHome", null, true, b =>
		{
			EventsClanPage(b, confirm, 2210, 2211);
			b.NewBadge = EventsPart("NewBadge", b.transform);
		});
		EventsAdd<PandaUIButtonSendGroupEnergy>("PandaUIButtonSendGroupEnergy", null, true, b =>
		{
			b.confirmModalPrefab = MailObnenixModal();
			b.subImage = EventsPart("SubImage", b.transform);
			b.canGiftSub = EventsMat("CanGift");
			b.cantGiftSub = EventsMat("CantGift");
			b.waitMSG = EventsPart("WaitMSG", b.transform);
			b.friendNumber = -1;
			b.m_Notice = EventsNotice("Notice");
		});
		EventsAdd<PandaUIButtonSelecctClan>("PandaUIButtonSelecctClan", null, true, null);

		EventsAdd<LoadFrescaCam>("LoadFrescaCam", null, false, cam =>
		{
			cam.gameObject.AddComponent<Camera>();
			cam.frescaWindow = new GameObject("FrescaWindow");
			cam.frescaWindow.transform.parent = cam.transform;
			cam.frescaImage = EventsPart("FrescaImage", cam.frescaWindow.transform).renderer;
			cam.frescaImage.gameObject.AddComponent<BoxCollider>();
			cam.buttonScheme = cam.frescaImage.gameObject.AddComponent<LoadFrescaButtonScheme>();
			cam.buttonScheme.frescaCam = cam.camera;
			GameObject close = EventsPart("FrescaClose", cam.frescaWindow.transform);
			close.AddComponent<BoxCollider>();
			close.AddComponent<LoadFrescaDeleteWindow>().frescaCam = cam;
		});
	}

	// --- Parts ---

	// The weekly roulette window: for each of the two kinds of chance, its start button, slots, numbers, lights and
	// chance count; each spin ends in a reward window whose button closes it (or goes on to the lobby).
	static GameObject EventsRoulette(string name, Type startType, Type chanceType, Type rewardButtonType)
	{
		GameObject root = Host.CreatePrefab(name);
		WeeklyRewardModal reward = Prefab<WeeklyRewardModal>("WeeklyRewardModal");
		reward.textTitle = EventsText("Title", reward.transform);
		reward.textBody = EventsText("Body", reward.transform);
		reward.rewardCountText = EventsText("RewardCount", reward.transform);
		reward.rewardImage = EventsPart("RewardImage", reward.transform);
		reward.rewardMaterials = new[] { EventsMat("UI_Cash_Small"), EventsMat("UI_Coin_Small"), EventsMat("UI_Energy_On") };
		GameObject rewardButton = EventsPart("ButtonReward", reward.transform);
		rewardButton.AddComponent<BoxCollider>();
		Component rb = rewardButton.AddComponent(rewardButtonType);
		Set(rb, "modalWindow", reward.gameObject);
		Set(rb, "sceneName", "RankingList");

		Component[] starts = new Component[2];
		for (int k = 0; k < 2; k++)
		{
			Transform t = new GameObject("Type" + (k + 1)).transform;
			t.parent = root.transform;
			RouletteSlotMove[] moves = new RouletteSlotMove[3];
			for (int i = 0; i < moves.Length; i++)
				moves[i] = EventsAdd<RouletteSlotMove>("SlotMove" + i, t, false, null);
			RouletteTwinkle[] twinkles = new RouletteTwinkle[2];
			for (int i = 0; i < twinkles.Length; i++)
				twinkles[i] = EventsPart("Twinkle" + i, t).AddComponent<RouletteTwinkle>();
			RouletteSlotItem[] slots = new RouletteSlotItem[2];
			for (int i = 0; i < slots.Length; i++)
				slots[i] = EventsSlot("Slot" + i, t);
			RouletteNumber[] numbers = new RouletteNumber[2];
			for (int i = 0; i < numbers.Length; i++)
				numbers[i] = EventsRouletteNumber("Number" + i, t);

			GameObject button = EventsPart("ButtonStart", t);
			button.AddComponent<BoxCollider>();
			Component start = button.AddComponent(startType);
			EventsEnum(start, "gambleType", k);
			Set(start, "buttonEnableMaterial", EventsMat("StartEnable"));
			Set(start, "buttonDisableMaterial", EventsMat("StartDisable"));
			Set(start, "rouletteTwinkles", twinkles);
			Set(start, "rouletteSlotMoves", moves);
			Set(start, "rouletteRandSlots", slots);
			Set(start, "rouletteRealSlot", EventsSlot("RealSlot", t));
			Set(start, "rouletteRandNumbers", numbers);
			Set(start, "rouletteRealNumber", EventsRouletteNumber("RealNumber", t));
			Set(start, "weeklyRewardModal", reward);
			Set(start, "infoText", EventsText("InfoText", t));
			starts[k] = start;

			Component chance = EventsPart("ChanceNumber", t).AddComponent(chanceType);
			EventsEnum(chance, "gambleType", k);
			Set(chance, "chanceNotify", EventsPart("ChanceNotify", chance.transform));
			Set(chance, "chanceNumber", EventsText("ChanceCount", chance.transform));
		}
		Set(starts[0], "otherButton", starts[1]);
		Set(starts[1], "otherButton", starts[0]);
		return root;
	}

	static RouletteSlotItem EventsSlot(string name, Transform parent)
	{
		RouletteSlotItem slot = EventsPart(name, parent).AddComponent<RouletteSlotItem>();
		Set(slot, "itemSprite", EventsPart("ItemSprite", slot.transform));
		Set(slot, "itemMaterials", new[] { EventsMat("UI_Cash_Small"), EventsMat("UI_Coin_Small"), EventsMat("UI_Energy_On") });
		Set(slot, "wantedItemMaterials", new[] { EventsMat("UI_Cash_Small") });
		return slot;
	}

	static RouletteNumber EventsRouletteNumber(string name, Transform parent)
	{
		RouletteNumber number = new GameObject(name).AddComponent<RouletteNumber>();
		number.transform.parent = parent;
		Set(number, "uiNumberPrinter", EventsNumberPrinter("Printer", number.transform));
		return number;
	}

	// A number drawn digit by digit: eight digits, ten digit materials, two commas.
	static UINumberPrinter EventsNumberPrinter(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.parent = parent;
		UINumberPrinter printer = go.AddComponent<UINumberPrinter>();
		GameObject[] digits = new GameObject[8];
		for (int i = 0; i < digits.Length; i++)
			digits[i] = EventsPart("Digit" + i, go.transform);
		Set(printer, "numbers", digits);
		Set(printer, "numMats", EventsMats("Num", 10));
		Set(printer, "commas", new[] { EventsPart("Comma0", go.transform), EventsPart("Comma1", go.transform) });
		Set(printer, "percent", EventsPart("Percent", go.transform));
		go.SetActive(true);
		return printer;
	}

	// The celebration of a top-three place: the reward, the rank, the dancing panda and the lights.
	static LWCelebration EventsCelebration(GameObject close, GameObject share)
	{
		return EventsAdd<LWCelebration>("LWCelebration", null, false, c =>
		{
			c.rewardCashImage = EventsPart("RewardCash", c.transform);
			c.rewardCoinImage = EventsPart("RewardCoin", c.transform);
			c.rewardEnergyImage = EventsPart("RewardEnergy", c.transform);
			c.rewardNumber = EventsText("RewardNumber", c.transform);
			c.rankingText = EventsText("RankingText", c.transform);
			c.buttonClose = close;
			c.buttonShare = share;
			c.m_CongratPanda = EventsPart("CongratPanda", c.transform).GetComponent<MeshRenderer>();
			c.m_LightingTransform = EventsPart("Lighting", c.transform).transform;
			c.m_LightingTransform2 = EventsPart("Lighting2", c.transform).transform;
			c.m_PandaMaterial = EventsMats("CongratPanda", 3);
		});
	}

	// A contribution rank row: rank, name, score, picture, line, pets, panda and the contribution balloon.
	static LWRankingUserInfo EventsContributeRow(LWRankingUserInfo row)
	{
		Transform t = row.transform;
		row.username = EventsText("UserName", t);
		row.score = EventsText("Score", t);
		row.ranking = EventsText("Ranking", t);
		row.rankingBG = EventsPart("RankingBG", t);
		row.rankingPicture = EventsPart("RankingPicture", t);
		row.rank1 = EventsMat("Rank1");
		row.rank2 = EventsMat("Rank2");
		row.rank3 = EventsMat("Rank3");
		GameObject picture = EventsPart("Picture", t);
		row.picture = picture.AddComponent<PandaUIButtonOpenUserInfoModal>();
		row.pictureGIF = picture.AddComponent<zneGifAnimation>();
		row.m_RenderLine = EventsPart("Line", t).GetComponent<MeshRenderer>();
		row.petImage1 = LobbyPet("Pet1", t);
		row.petImage2 = LobbyPet("Pet2", t);
		row.pandaImage = EventsPart("Panda", t).AddComponent<RankingPandaSelector>();
		Set(row, "contributeBalloonText", EventsText("BalloonText", t));
		Set(row, "contributeBalloonX", EventsPart("BalloonX", t));
		Set(row, "contributeBalloonImage", EventsPart("BalloonImage", t));
		return row;
	}

	// A clan page button: asks with the confirm window (title, body with the clan's name) and opens the page on OK.
	static void EventsClanPage(PandaUIButtonOpenModal button, ConfirmModal confirm, int title, int body)
	{
		button.confirmModalPrefab = confirm;
		button.usingTextTable = true;
		button.textTitleNum = title;
		button.textBodyNum = body;
		Set(button, "URL", string.Empty);
		Set(button, "bjName", string.Empty);
	}

	static T EventsModal<T>(string name) where T : ConfirmModal
	{
		T modal = Prefab<T>(name);
		modal.textTitle = EventsText("Title", modal.transform);
		modal.textBody = EventsText("Body", modal.transform);
		modal.backButton = EventsAdd<PandaUIButtonDeleteModal>("Cancel", modal.transform, true, null);
		EventsAdd<PandaUIButtonOKModal>("OK", modal.transform, true, null);
		if (modal is ErrorNotice)
			Set(modal, "errorCodeText", EventsText("ErrorCode", modal.transform));
		return modal;
	}

	static Notice EventsNotice(string name)
	{
		Notice notice = Prefab<Notice>(name);
		notice.textTitle = EventsText("Title", notice.transform);
		notice.textBody = EventsText("Body", notice.transform);
		notice.Image = EventsPart("Image", notice.transform);
		notice.ConfirmButton = EventsAdd<PandaUIButtonDeleteModal>("Close", notice.transform, true, b => b.modalWindow = notice.gameObject);
		return notice;
	}

	// --- Helpers ---

	// An object carrying the component (under parent when given), its fields set before it wakes; with a collider
	// and a renderer when it is a button.
	static T EventsAdd<T>(string name, Transform parent, bool button, Action<T> fields) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (parent != null)
			go.transform.parent = parent;
		if (button)
		{
			go.AddComponent<MeshRenderer>();
			go.AddComponent<BoxCollider>();
		}
		T component = go.AddComponent<T>();
		if (fields != null)
			fields(component);
		go.SetActive(true);
		return component;
	}

	static GameObject EventsPart(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		go.AddComponent<MeshRenderer>();
		return go;
	}

	static TextMesh EventsText(string name, Transform parent)
	{
		return EventsPart(name, parent).AddComponent<TextMesh>();
	}

	static Material EventsMat(string name)
	{
		return new Material(Shader.Find("Diffuse")) { name = name };
	}

	static Material[] EventsMats(string name, int count)
	{
		Material[] mats = new Material[count];
		for (int i = 0; i < count; i++)
			mats[i] = EventsMat(name + i);
		return mats;
	}

	// Sets an enum inspector field by its value's number (each class has its own GambleTypeEnum).
	static void EventsEnum(object target, string field, int value)
	{
		FieldInfo f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		f.SetValue(target, Enum.ToObject(f.FieldType, value));
	}
}
