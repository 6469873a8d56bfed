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
		GameObject share = ShownPart("ButtonShare", null);
		PandaUIButtonCloseWeekRank close = AddWithFields<PandaUIButtonCloseWeekRank>("PandaUIButtonCloseWeekRank", null, true, b =>
		{
			b.sceneName = "RankingList";
			Set(b, "WeeklyRewardModal", roulette);
		});
		LWCelebration celebration = EventsCelebration(close.gameObject, share);
		AddWithFields<LWRankingScroll>("LWRankingScroll", null, false, s =>
		{
			s.userInfoPrefab = row;
			s.myInfo = UnityEngine.Object.Instantiate(row) as RankingUserInfo;
			s.scrollMaterials = new Material[0];
			s.buttonClose = close.gameObject;
			s.buttonShare = share;
			s.celebration = celebration;
			// The message and the rank's picture are the celebration's, which a place below the top three destroys.
			s.msg = ShownText("Msg", celebration.transform);
			s.msg.text = "{0}";
			s.rankingPicture = ShownPart("RankingPicture", celebration.transform);
			s.rankMats = NamedMaterials("Rank", 3);
		});
	}

	// Last week's contribution rank inside my clan: the list, my row with its balloon, the celebration, OK (to the
	// lobby) and the clan roulette's chance button.
	static void LastWeekContributeRank()
	{
		GameObject roulette = EventsRoulette("WeeklyGambleClan", typeof(PandaUIButtonRouletteStart_ClanRank), typeof(RouletteChanceNumber_ClanRank), typeof(PandaUIButtonRewardModal_ClanRank));
		GameObject share = ShownPart("ButtonShare", null);
		PandaUIButtonChanceWeekClanRank chance = AddWithFields<PandaUIButtonChanceWeekClanRank>("PandaUIButtonChanceWeekClanRank", null, true, b =>
		{
			b.sceneName = "RankingList";
			Set(b, "weekGambleModal", roulette);
		});
		PandaUIButtonLoadScene ok = AddWithFields<PandaUIButtonLoadScene>("ButtonOK", null, true, b => b.sceneName = "RankingList");
		LWCelebration celebration = EventsCelebration(chance.gameObject, share);
		LWRankingUserInfo row = EventsContributeRow(Prefab<LWRankingUserInfo>("LWRankingUserInfo"));
		AddWithFields<LWContributeRankingScroll>("LWContributeRankingScroll", null, false, s =>
		{
			s.userInfoPrefab = row;
			s.myInfo = EventsContributeRow(AddWithFields<LWRankingUserInfo>("MyInfo", null, false, null));
			s.scrollMaterials = new Material[0];
			s.m_MyRankingBG = new Texture2D(2, 2) { name = "MyRankingBG" };
			s.chanceButton = chance;
			s.okButton = ok;
			s.celebration = celebration;
			// The message and the rank's picture are the celebration's, which a place below the top three destroys.
			s.msg = ShownText("Msg", celebration.transform);
			s.msg.text = "{0}";
			s.rankingPicture = ShownPart("RankingPicture", celebration.transform);
			s.rankMats = NamedMaterials("Rank", 3);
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
			LottoBlock block = AddWithFields<LottoBlock>("LottoBlock" + i, lotto.transform, false, null);
			block.selectButton = ShownPart("SelectButton", block.transform);
			block.selectButton.AddComponent<BoxCollider>();
			PandaUIButtonLottoOpen open = block.selectButton.AddComponent<PandaUIButtonLottoOpen>();
			open.lottoMan = lotto;
			open.lottoBlock = block;
			block.selectedBG = ShownPart("SelectedBG", block.transform);
			string[] assets = { "UI_Coin_Small", "UI_Cash_Small", "UI_Energy_On" };
			block.items = new GameObject[assets.Length];
			for (int j = 0; j < assets.Length; j++)
			{
				block.items[j] = ShownPart("Item" + j, block.transform);
				block.items[j].renderer.material = new Material(Shader.Find("Diffuse")) { name = assets[j], mainTexture = new Texture2D(2, 2) { name = assets[j] } };
			}
			block.petImage = LobbyPet("PetImage", block.transform);
			block.RewardTextLong = ShownText("RewardTextLong", block.transform);
			block.RewardTextShort = ShownText("RewardTextShort", block.transform);
			block.scaleAC = new AnimationCurve();
			block.selectedBGGrayMat = NamedMaterial("SelectedBGGray");
			block.rewardTextShortGrayMat = NamedMaterial("RewardTextShortGray");
			lotto.lottoBlocks[i] = block;
		}
		lotto.confirmButton = ShownPart("ButtonConfirm", lotto.transform);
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
		window.textTitle = ShownText("Title", window.transform);
		window.textBody = ShownText("Body", window.transform);
		window.Cash = ShownPart("Cash", window.transform);
		window.Coin = ShownPart("Coin", window.transform);
		window.Exp = ShownPart("Exp", window.transform);
		window.Energy = ShownPart("Energy", window.transform);
		window.petPrefab = new PetLevelClothes[6];
		for (int i = 0; i < window.petPrefab.Length; i++)
		{
			window.petPrefab[i] = Prefab<PetLevelClothes>("EventPet" + i);
			window.petPrefab[i].gameObject.AddComponent<Animation>();
			window.petPrefab[i].petMaterial = NamedMaterial("EventPet" + i);
			window.petPrefab[i].clothes = new GameObject[0];
		}
		AddWithFields<PandaUIButtonDeleteModal>("Close", window.transform, true, b => b.modalWindow = window.gameObject);
		return window;
	}

	// The lobby's parts of these areas: the cookie oven, the clan's picture, name, weekly goal and buttons (AfreecaTV
	// pages, group gift) and the promotion picture (LoadFresca) with its close button.
	public static void EventsLobbyObjects()
	{
		GameObject baking = Host.CreatePrefab("CookieBakingModal");
		SetCookieBakingTimer timer = baking.AddComponent<SetCookieBakingTimer>();
		timer.tmesh = ShownText("Time", baking.transform);
		AddWithFields<PandaUIButtonDeleteModal>("Close", baking.transform, true, b => b.modalWindow = baking);
		GameObject done = Host.CreatePrefab("CookieDoneModal");
		GetCookieBaked baked = done.AddComponent<GetCookieBaked>();
		baked.tmesh = ShownText("Reward", done.transform);
		baked.tmesh2 = ShownText("Body", done.transform);
		AddWithFields<PandaUIButtonDeleteModal>("Close", done.transform, true, b => b.modalWindow = done);
		AddWithFields<PandaUIButtonCookieOven>("PandaUIButtonCookieOven", null, true, b =>
		{
			b.ovenReady = NamedMaterial("OvenReady");
			b.ovenCooking = NamedMaterial("OvenCooking");
			b.ovenDone = NamedMaterial("OvenDone");
			b.timeText = ShownText("TimeText", b.transform);
			b.cookieBakingModal = baking;
			b.cookieDoneModal = done;
			b.rotateAC = new AnimationCurve();
		});

		AddWithFields<SetClanImage>("ClanImage", null, false, c => c.image = ShownPart("Image", c.transform).AddComponent<zneGifAnimation>());
		AddWithFields<SetClanName>("ClanName", null, false, c => c.tmesh = ShownText("Text", c.transform));
		AddWithFields<RankingClanWeeklyGoal>("RankingClanWeeklyGoal", null, false, g =>
		{
			Set(g, "weeklyGoalPointPrinter", EventsNumberPrinter("WeeklyGoal", g.transform));
			g.pictureClan = ShownPart("PictureClan", g.transform).AddComponent<zneGifAnimation>();
			g.clanName = ShownText("ClanName", g.transform);
		});
		ConfirmModal confirm = EventsModal<ConfirmModal>("ConfirmModal");
		AddWithFields<PandaUIButtonOpenBJHome>("PandaUIButtonOpenBJHome", null, true, b => EventsClanPage(b, confirm, 2210, 2211));
		AddWithFields<PandaUIButtonOpenTopClanHome>("PandaUIButtonOpenTopClanHome", null, true, b => EventsClanPage(b, confirm, 2210, 2211));
		AddWithFields<PandaUIButtonOpenPandaHome>("PandaUIButtonOpenPandaHome", null, true, b =>
		{
			EventsClanPage(b, confirm, 2210, 2211);
			b.NewBadge = ShownPart("NewBadge", b.transform);
		});
		AddWithFields<PandaUIButtonSendGroupEnergy>("PandaUIButtonSendGroupEnergy", null, true, b =>
		{
			b.confirmModalPrefab = MailObnenixModal();
			b.subImage = ShownPart("SubImage", b.transform);
			b.canGiftSub = NamedMaterial("CanGift");
			b.cantGiftSub = NamedMaterial("CantGift");
			b.waitMSG = ShownPart("WaitMSG", b.transform);
			b.friendNumber = -1;
			b.m_Notice = EventsNotice("Notice");
		});
		AddWithFields<PandaUIButtonSelecctClan>("PandaUIButtonSelecctClan", null, true, null);

		AddWithFields<LoadFrescaCam>("LoadFrescaCam", null, false, cam =>
		{
			cam.gameObject.AddComponent<Camera>();
			cam.frescaWindow = new GameObject("FrescaWindow");
			cam.frescaWindow.transform.parent = cam.transform;
			cam.frescaImage = ShownPart("FrescaImage", cam.frescaWindow.transform).renderer;
			cam.frescaImage.gameObject.AddComponent<BoxCollider>();
			cam.buttonScheme = cam.frescaImage.gameObject.AddComponent<LoadFrescaButtonScheme>();
			cam.buttonScheme.frescaCam = cam.camera;
			GameObject close = ShownPart("FrescaClose", cam.frescaWindow.transform);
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
		reward.textTitle = ShownText("Title", reward.transform);
		reward.textBody = ShownText("Body", reward.transform);
		reward.rewardCountText = ShownText("RewardCount", reward.transform);
		reward.rewardImage = ShownPart("RewardImage", reward.transform);
		reward.rewardMaterials = new[] { NamedMaterial("UI_Cash_Small"), NamedMaterial("UI_Coin_Small"), NamedMaterial("UI_Energy_On") };
		GameObject rewardButton = ShownPart("ButtonReward", reward.transform);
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
				moves[i] = AddWithFields<RouletteSlotMove>("SlotMove" + i, t, false, null);
			RouletteTwinkle[] twinkles = new RouletteTwinkle[2];
			for (int i = 0; i < twinkles.Length; i++)
				twinkles[i] = ShownPart("Twinkle" + i, t).AddComponent<RouletteTwinkle>();
			RouletteSlotItem[] slots = new RouletteSlotItem[2];
			for (int i = 0; i < slots.Length; i++)
				slots[i] = EventsSlot("Slot" + i, t);
			RouletteNumber[] numbers = new RouletteNumber[2];
			for (int i = 0; i < numbers.Length; i++)
				numbers[i] = EventsRouletteNumber("Number" + i, t);

			GameObject button = ShownPart("ButtonStart", t);
			button.AddComponent<BoxCollider>();
			Component start = button.AddComponent(startType);
			EventsEnum(start, "gambleType", k);
			Set(start, "buttonEnableMaterial", NamedMaterial("StartEnable"));
			Set(start, "buttonDisableMaterial", NamedMaterial("StartDisable"));
			Set(start, "rouletteTwinkles", twinkles);
			Set(start, "rouletteSlotMoves", moves);
			Set(start, "rouletteRandSlots", slots);
			Set(start, "rouletteRealSlot", EventsSlot("RealSlot", t));
			Set(start, "rouletteRandNumbers", numbers);
			Set(start, "rouletteRealNumber", EventsRouletteNumber("RealNumber", t));
			Set(start, "weeklyRewardModal", reward);
			Set(start, "infoText", ShownText("InfoText", t));
			starts[k] = start;

			Component chance = ShownPart("ChanceNumber", t).AddComponent(chanceType);
			EventsEnum(chance, "gambleType", k);
			Set(chance, "chanceNotify", ShownPart("ChanceNotify", chance.transform));
			Set(chance, "chanceNumber", ShownText("ChanceCount", chance.transform));
		}
		Set(starts[0], "otherButton", starts[1]);
		Set(starts[1], "otherButton", starts[0]);
		return root;
	}

	static RouletteSlotItem EventsSlot(string name, Transform parent)
	{
		RouletteSlotItem slot = ShownPart(name, parent).AddComponent<RouletteSlotItem>();
		Set(slot, "itemSprite", ShownPart("ItemSprite", slot.transform));
		Set(slot, "itemMaterials", new[] { NamedMaterial("UI_Cash_Small"), NamedMaterial("UI_Coin_Small"), NamedMaterial("UI_Energy_On") });
		Set(slot, "wantedItemMaterials", new[] { NamedMaterial("UI_Cash_Small") });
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
			digits[i] = ShownPart("Digit" + i, go.transform);
		Set(printer, "numbers", digits);
		Set(printer, "numMats", NamedMaterials("Num", 10));
		Set(printer, "commas", new[] { ShownPart("Comma0", go.transform), ShownPart("Comma1", go.transform) });
		Set(printer, "percent", ShownPart("Percent", go.transform));
		go.SetActive(true);
		return printer;
	}

	// The celebration of a top-three place: the reward, the rank, the dancing panda and the lights.
	static LWCelebration EventsCelebration(GameObject close, GameObject share)
	{
		return AddWithFields<LWCelebration>("LWCelebration", null, false, c =>
		{
			c.rewardCashImage = Hidden(ShownPart("RewardCash", c.transform));
			c.rewardCoinImage = Hidden(ShownPart("RewardCoin", c.transform));
			c.rewardEnergyImage = Hidden(ShownPart("RewardEnergy", c.transform));
			c.rewardNumber = ShownText("RewardNumber", c.transform);
			c.rankingText = ShownText("RankingText", c.transform);
			c.buttonClose = close;
			c.buttonShare = share;
			c.m_CongratPanda = ShownPart("CongratPanda", c.transform).GetComponent<MeshRenderer>();
			c.m_LightingTransform = ShownPart("Lighting", c.transform).transform;
			c.m_LightingTransform2 = ShownPart("Lighting2", c.transform).transform;
			c.m_PandaMaterial = NamedMaterials("CongratPanda", 3);
		});
	}

	// A contribution rank row: rank, name, score, picture, line, pets, panda and the contribution balloon.
	static LWRankingUserInfo EventsContributeRow(LWRankingUserInfo row)
	{
		Transform t = row.transform;
		row.username = ShownText("UserName", t);
		row.score = ShownText("Score", t);
		row.ranking = ShownText("Ranking", t);
		row.rankingBG = ShownPart("RankingBG", t);
		row.rankingPicture = ShownPart("RankingPicture", t);
		row.rank1 = NamedMaterial("Rank1");
		row.rank2 = NamedMaterial("Rank2");
		row.rank3 = NamedMaterial("Rank3");
		GameObject picture = ShownPart("Picture", t);
		row.picture = picture.AddComponent<PandaUIButtonOpenUserInfoModal>();
		row.pictureGIF = picture.AddComponent<zneGifAnimation>();
		row.m_RenderLine = ShownPart("Line", t).GetComponent<MeshRenderer>();
		row.petImage1 = LobbyPet("Pet1", t);
		row.petImage2 = LobbyPet("Pet2", t);
		row.pandaImage = ShownPart("Panda", t).AddComponent<RankingPandaSelector>();
		Set(row, "contributeBalloonText", ShownText("BalloonText", t));
		Set(row, "contributeBalloonX", ShownPart("BalloonX", t));
		Set(row, "contributeBalloonImage", ShownPart("BalloonImage", t));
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
		modal.textTitle = ShownText("Title", modal.transform);
		modal.textBody = ShownText("Body", modal.transform);
		modal.backButton = AddWithFields<PandaUIButtonDeleteModal>("Cancel", modal.transform, true, null);
		AddWithFields<PandaUIButtonOKModal>("OK", modal.transform, true, null);
		if (modal is ErrorNotice)
			Set(modal, "errorCodeText", ShownText("ErrorCode", modal.transform));
		return modal;
	}

	static Notice EventsNotice(string name)
	{
		Notice notice = Prefab<Notice>(name);
		notice.textTitle = ShownText("Title", notice.transform);
		notice.textBody = ShownText("Body", notice.transform);
		notice.Image = ShownPart("Image", notice.transform);
		notice.ConfirmButton = AddWithFields<PandaUIButtonDeleteModal>("Close", notice.transform, true, b => b.modalWindow = notice.gameObject);
		return notice;
	}

	// --- Helpers ---

	// Sets an enum inspector field by its value's number (each class has its own GambleTypeEnum).
	static void EventsEnum(object target, string field, int value)
	{
		FieldInfo f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		f.SetValue(target, Enum.ToObject(f.FieldType, value));
	}
}
