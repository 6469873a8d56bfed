using System.Collections.Generic;
using UnityEngine;

// PvP: the ready room (MultiItemStore: PvP items, the connection to the PvP server, the opponent), the match
// (GameScenePvPTest) and its result (GameResultMulti); and the lobby's PvP buttons (mode select, PvP closed sign).
public static partial class Scenes
{
	// --- The lobby's PvP part ---

	// The mode buttons (single / PvP), the "PvP is closed" sign over the PvP button (the sign removes itself unless
	// the server texts close PvP) and the level lock. Part of the lobby scene (RankingList).
	public static void PvPLobbyObjects()
	{
		PandaUIButtonModeSelectSingle single = PvPModeButton("ButtonModeSingle", false, new Vector3(-2f, -5f, 0f));
		PandaUIButtonModeSelectSingle multi = PvPModeButton("ButtonModePvP", true, new Vector3(2f, -5f, 0f));
		single.otherButton = multi;
		multi.otherButton = single;
		PandaUIButtonPVPTemporaryClosure closure = PvPNew<PandaUIButtonPVPTemporaryClosure>("PvPTemporaryClosure");
		closure.transform.position = multi.transform.position;
		Set(closure, "closureDescription", PvPText("ClosureDescription", closure));
		Set(closure, "disableButton", multi.gameObject);
		// The level lock over the PvP button, with the PvP level (text 90006); it removes itself from that level on.
		PandaMultiLock multiLock = PvPNew<PandaMultiLock>("PandaMultiLock");
		multiLock.gameObject.AddComponent<BoxCollider>();
		multiLock.transform.position = multi.transform.position + Vector3.back;
		Set(multiLock, "_level", PvPText("LockLevel", multiLock));
		PvPWake();
	}

	static PandaUIButtonModeSelectSingle PvPModeButton(string name, bool multi, Vector3 position)
	{
		PandaUIButtonModeSelectSingle button = PvPNew<PandaUIButtonModeSelectSingle>(name);
		SingleRenderer(button.gameObject);
		button.gameObject.AddComponent<BoxCollider>();
		button.transform.position = position;
		Set(button, "multi", multi);
		Set(button, "buttonMats", NamedMaterials(name, 2));
		Set(button, "commentSub", SingleChild("Comment", button, true));
		return button;
	}

	// --- MultiItemStore ---

	static void MultiItemStore()
	{
		// The PvP server of this machine (texts 30000/30001 name it), if the host has not started it yet.
		PvPServerHost.Ensure();

		MainCamera();
		SetCoin coin = PvPNew<SetCoin>("SetCoin");
		coin.tmesh = PvPText("CoinText", coin);
		coin.IsItemStore = true;
		SetCash cash = PvPNew<SetCash>("SetCash");
		cash.tmesh = PvPText("CashText", cash);

		MultiItemStore store = PvPNew<MultiItemStore>("MultiItemStore");
		MultiItemHint hint = PvPNew<MultiItemHint>("MultiItemHint");
		hint.defaultPanda = SingleChild("DefaultPanda", hint, true);
		hint.itemImage = SingleChild("ItemImage", hint, true);
		hint.itemTitle = PvPText("ItemTitle", hint);
		hint.itemDescription = PvPText("ItemDescription", hint);
		PandaUIShotNotice notice = PvPPrefab<PandaUIShotNotice>("ShotNotice");
		store.multiItems = new MultiItem[5];
		for (int i = 0; i < store.multiItems.Length; i++)
		{
			MultiItem item = PvPNew<MultiItem>("MultiItem" + (i + 1));
			item.gameObject.AddComponent<BoxCollider>();
			item.transform.position = new Vector3(-4f + 2f * i, -2f, 0f);
			item.FG = SingleChild("FG", item, true);
			item.selectedBG = SingleChild("SelectedBG", item, true);
			item.noCoin = SingleChild("NoCoin", item, true);
			item.noCoinBG = SingleChild("NoCoinBG", item, true);
			item.coinIcon = SingleChild("CoinIcon", item, true);
			item.cashIcon = SingleChild("CashIcon", item, true);
			item.priceMesh = PvPText("Price", item);
			item.itemImage = SingleChild("ItemImage", item, true);
			item.preOwned = SingleChild("PreOwned", item, true);
			item.itemImageMats = PvPTexturedMats("PVPItem", 5);
			item.hint = hint;
			Set(item, "shotNoticePref", notice);
			store.multiItems[i] = item;
		}
		store.myUserInfo = PvPUserInfo("MyUserInfo");
		store.enemyUserInfo = PvPUserInfo("EnemyUserInfo");
		store.counter = PvPNew<StartCounter>("StartCounter");
		store.counter.multiItemStore = store;
		store.counter.counterText = PvPText("CounterText", store.counter);
		store.waitingTomas = SingleChild("WaitingTomas", store, true);
		store.streakNumber = PvPStreak("StreakNumber");
		store.myStreakNumber = PvPStreak("MyStreakNumber");
		store.grayBack1 = SingleChild("GrayBack1", store, true);
		store.grayBack2 = SingleChild("GrayBack2", store, true);
		store.counterDone = SingleChild("CounterDone", store, true);

		PandaUIButtonStartGameMulti start = PvPNew<PandaUIButtonStartGameMulti>("PandaUIButtonStartGameMulti");
		SingleRenderer(start.gameObject);
		start.gameObject.AddComponent<BoxCollider>();
		start.transform.position = new Vector3(3f, -4f, 0f);
		start.multiItemStore = store;
		start.buttonOn = NamedMaterials("StartOn", 1)[0];
		start.buttonOff = NamedMaterials("StartOff", 1)[0];
		store.startGameMulti = start;

		// The pet picker: a button that opens it, one item per pet, and its confirm button.
		MultiPetItemWindow petWindow = PvPNew<MultiPetItemWindow>("MultiPetItemWindow");
		List<MultiPetItem> petItems = new List<MultiPetItem>();
		foreach (PetServerID pet in new[] { PetServerID.Chick, PetServerID.Chipmunk, PetServerID.Rabbit, PetServerID.Cat, PetServerID.Turtle, PetServerID.Pig })
		{
			MultiPetItem item = SingleChild("MultiPetItem" + (int)pet, petWindow, true).AddComponent<MultiPetItem>();
			Set(item, "initPetID", pet);
			Set(item, "button", PvPButton("Button", item));
			PetLevelClothes fbx = SingleChild("PetFBX", item, true).AddComponent<PetLevelClothes>();
			fbx.gameObject.AddComponent<Animation>();
			Set(item, "petFBX", fbx);
			PvPFill(item);
			petItems.Add(item);
		}
		Set(petWindow, "petItemList", petItems);
		Set(petWindow, "buttonOpenPopup", PvPButton("ButtonOpenPetPopup", petWindow));
		Set(petWindow, "buttonConfirm", PvPButton("ButtonConfirmPet", petWindow));
		Set(petWindow, "buttonConfirmMaterialList", new List<Material>(NamedMaterials("ButtonConfirm", 2)));
		MultiProxyPet myPet = PvPNew<MultiProxyPet>("MyPet");
		Set(myPet, "target", SingleChild("Target", myPet, false));
		Set(myPet, "petFBXPrefList", PvPPets());
		Set(petWindow, "myPet", myPet);
		MultiProxyPet buttonPet = SingleChild("ButtonPetFBX", petWindow, false).AddComponent<MultiProxyPet>();
		Set(buttonPet, "target", SingleChild("Target", buttonPet, false));
		Set(buttonPet, "petFBXPrefList", PvPPets());
		Set(petWindow, "buttonPetFBX", buttonPet);
		PvPFill(petWindow);

		// The opponent's pet, shown when the opponent picks one.
		MultiProxyPet proxyPet = PvPNew<MultiProxyPet>("MultiProxyPet");
		Set(proxyPet, "isInst", true);
		Set(proxyPet, "target", SingleChild("Target", proxyPet, false));
		Set(proxyPet, "petFBXPrefList", PvPPets());

		PvPExit("PvPEXITButton", "RankingList", new Vector3(-4f, 5f, 0f));
		PvPCallStore(new Vector3(4f, 5f, 0f));

		// Connects as this scene opens (its Awake).
		PvPNew<ClientConnector>("ClientConnector");
		PvPWake();
	}

	static PandaUIButtonCallback PvPButton(string name, Component parent)
	{
		PandaUIButtonCallback button = SingleChild(name, parent, true).AddComponent<PandaUIButtonCallback>();
		button.gameObject.AddComponent<BoxCollider>();
		return button;
	}

	static MultiUserInfo PvPUserInfo(string name)
	{
		MultiUserInfo info = PvPNew<MultiUserInfo>(name);
		info.profileImage = SingleChild("ProfileImage", info, true).AddComponent<zneGifAnimation>();
		info.lvText = PvPText("LvText", info);
		info.profileText = PvPText("ProfileText", info);
		info.ReadyIcon = SingleChild("ReadyIcon", info, true);
		info.readyMat = NamedMaterials("Ready", 1)[0];
		info.readyDoneMat = NamedMaterials("ReadyDone", 1)[0];
		return info;
	}

	static StreakNumberPrinter PvPStreak(string name)
	{
		StreakNumberPrinter streak = PvPNew<StreakNumberPrinter>(name);
		SingleRenderer(streak.gameObject);
		streak.number = SingleChild("Number", streak, true);
		streak.number01 = SingleChild("Number01", streak, true);
		streak.number10 = SingleChild("Number10", streak, true);
		streak.numberMats = NamedMaterials("StreakNumber", 10);
		return streak;
	}

	// The pets as the PvP screens show them: Chick, Chipmunk, Rabbit, Cat, Turtle, Pig.
	static List<PetLevelClothes> PvPPets()
	{
		List<PetLevelClothes> pets = new List<PetLevelClothes>();
		foreach (string pet in new[] { "CHICK", "CHIPMUNK", "RABBIT", "CAT", "TURTLE", "PIG" })
		{
			PetLevelClothes clothes = PvPPrefab<PetLevelClothes>("PvPPet_" + pet);
			clothes.gameObject.AddComponent<Animation>();
			clothes.petMaterial = NamedMaterials("Pet_" + pet, 1)[0];
			pets.Add(clothes);
		}
		return pets;
	}

	static PvPEXITButton PvPExit(string name, string sceneName, Vector3 position)
	{
		PvPEXITButton exit = PvPNew<PvPEXITButton>(name);
		exit.gameObject.AddComponent<BoxCollider>();
		exit.transform.position = position;
		exit.sceneName = sceneName;
		return exit;
	}

	static PandaUIButtonCallStoreInPvP PvPCallStore(Vector3 position)
	{
		PandaUIButtonCallStoreInPvP store = PvPNew<PandaUIButtonCallStoreInPvP>("PandaUIButtonCallStoreInPvP");
		store.gameObject.AddComponent<BoxCollider>();
		store.transform.position = position;
		System.Type storeType = typeof(PandaUIButtonCallStoreInPvP).GetNestedType("StoreType", System.Reflection.BindingFlags.NonPublic);
		Set(store, "storeType", System.Enum.Parse(storeType, "Coin"));
		Set(store, "confirmModalPrefabs", StartModal<ConfirmModal>("ConfirmModal"));
		return store;
	}

	// --- GameScenePvPTest ---

	static void GameScenePvPTest()
	{
		MainCamera();
		TileBoundary boundary = PvPNew<TileBoundary>("TileBoundary");
		boundary.transform.position = new Vector3(0f, -1f, 0f);
		boundary.transform.localScale = new Vector3(6f, 6f, 1f);
		PandaScoreBoundary pandaBoundary = PvPNew<PandaScoreBoundary>("PandaScoreBoundary");
		pandaBoundary.transform.position = new Vector3(0f, 3.2f, 0f);
		pandaBoundary.transform.localScale = new Vector3(6f, 0.8f, 1f);

		// The blocks: a PvP tile prefab.
		PvPTile tile = PvPPrefab<PvPTile>("PvPTile");
		PvPFill(tile);
		PvPTileFactory tileFac = PvPNew<PvPTileFactory>("PvPTileFactory");
		tileFac.tileNumX = 5;
		tileFac.tileNumY = 5;
		Set(tileFac, "tilePrefab", tile.gameObject);

		// Gauges: fever, the timer the tiles ask (the match has no time limit of its own), the score bar (its points
		// fill the attack gauge; a perfect fever chain lights its x2/x4... marks).
		PvPFeverGage feverGage = PvPNew<PvPFeverGage>("PvPFeverGage");
		SingleRenderer(feverGage.gameObject);
		Set(feverGage, "_feverPanda", new PvPFeverPanda[5]);
		PvPTimerGage timer = PvPNew<PvPTimerGage>("PvPTimerGage");
		SingleRenderer(timer.gameObject);
		Set(PvPNew<PvPScoreBar>("PvPScoreBar"), "scoreX248", new X24816Sign[6]);
		PvPStartEndScreen seScreen = PvPNew<PvPStartEndScreen>("PvPStartEndScreen");
		SingleRenderer(seScreen.gameObject);

		PvPStageManager stage = PvPNew<PvPStageManager>("PvPStageManager");
		Set(stage, "tileFac", tileFac);
		Set(stage, "feverGage", feverGage);
		Set(stage, "seScreen", seScreen);
		Set(stage, "pandaFac", PvPNew<PandaScoreFactory>("PandaScoreFactory"));
		Set(stage, "cableFac", PvPNew<ChainCableFactory>("ChainCableFactory"));
		Set(stage, "chainNum", PvPNew<ChainNumber>("ChainNumber"));
		Set(stage, "comboGage", PvPNew<ComboGage>("ComboGage"));
		Set(stage, "spFactory", PvPNew<SpecialPopFactory>("SpecialPopFactory"));
		PvPNew<PrefabFactory>("PrefabFactory");
		PvPNew<PetImageShower>("PetImageShower");

		// Both players' gauges and effects, handed to the PvP managers by the linker; the item buttons.
		PvPUILinker linker = PvPNew<PvPUILinker>("PvPUILinker");
		PvPItemSetter itemSetter = SingleChild("PvPItemSetter", linker, false).AddComponent<PvPItemSetter>();
		PvPItemIcon[] icons = new PvPItemIcon[3];
		for (int i = 0; i < icons.Length; i++)
		{
			icons[i] = SingleChild("PvPItemIcon" + (i + 1), itemSetter, true).AddComponent<PvPItemIcon>();
			icons[i].gameObject.AddComponent<BoxCollider>();
			GameObject icon = SingleChild("_icon", icons[i], true);
			icon.AddComponent<BoxCollider>();
			Set(icons[i], "_icon", icon.transform);
			PvPFill(icons[i]);
		}
		Set(itemSetter, "_items", icons);
		Set(linker, "_itemSetter", itemSetter);
		PvPFill(itemSetter);
		PvPPandaAssets(PvPMgrOwner.User, PvPMgrProxy.User);
		PvPExit("PvPEXITButton", "RankingList", new Vector3(-4f, 5f, 0f));

		foreach (Component c in PvPSleepingParts.ToArray())
			PvPFill(c);
		PvPWake();
	}

	// --- GameResultMulti ---

	static void GameResultMulti()
	{
		MainCamera();
		SetCoin coin = PvPNew<SetCoin>("SetCoin");
		SingleRenderer(coin.gameObject);
		coin.IsResult = true;
		PvPNew<SetCash>("SetCash").IsResult = true;
		PvPPandaAssets(PvPMgrOwner.User, PvPMgrProxy.User);
		GameResultMulti result = PvPNew<GameResultMulti>("GameResultMulti");
		MultiResultReward reward = PvPNew<MultiResultReward>("MultiResultReward");
		PandaUIButtonLoadScene exit = PvPNew<PandaUIButtonLoadScene>("ExitButton");
		exit.gameObject.AddComponent<BoxCollider>();
		exit.sceneName = "RankingList";
		PandaUIButtonLoadScene retry = PvPNew<PandaUIButtonLoadScene>("RetryButton");
		retry.gameObject.AddComponent<BoxCollider>();
		retry.sceneName = "MultiItemStore";
		Set(reward, "exitButton", exit);
		Set(reward, "retryButton", retry);
		Set(result, "buttonReplay", retry.gameObject);
		PandaUIButtonCallback view = PvPNew<PandaUIButtonCallback>("ViewButton");
		view.gameObject.AddComponent<BoxCollider>();
		Set(reward, "viewButton", view);
		foreach (string pet in new[] { "myPet", "otherPet" })
			Set(reward, pet, PvPProxyPet(pet));

		foreach (Component c in PvPSleepingParts.ToArray())
			PvPFill(c);
		PvPWake();
	}

	static MultiProxyPet PvPProxyPet(string name)
	{
		MultiProxyPet pet = PvPNew<MultiProxyPet>(name);
		Set(pet, "target", SingleChild("Target", pet, false));
		Set(pet, "petFBXPrefList", PvPPets());
		return pet;
	}

	// The dancing pandas of the match (PandaChecker's models come with the asset bundles, which hold none here): a
	// plain model for each panda the PvP screens instantiate, when the panda checker has none.
	static void PvPPandaAssets(params PvPUserInfo[] users)
	{
		SingleDancingPanda("1000");
		foreach (PvPUserInfo user in users)
		{
			if (user != null)
				SingleDancingPanda(user.ActivatedPandaId);
		}
	}

	// --- Helpers ---

	// Gives each inspector reference the component left empty a plain object: a child object (with a renderer), or a
	// prefab for fields named as prefabs and for the gauges' "+" signs (copies that remove themselves); a component of
	// the field's type on it (its own references given the same way); materials, texts and curves. References set
	// before are kept; arrays of objects keep their length (material lists left empty get ten).
	static void PvPFill(Component c, int depth = 0)
	{
		for (System.Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
			{
				if (f.IsInitOnly || (!f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0))
					continue;
				System.Type ft = f.FieldType;
				object value = f.GetValue(c);
				bool prefab = f.Name.ToLowerInvariant().Contains("pref") || ft == typeof(PvPPlus);
				if (ft.IsArray)
				{
					System.Array array = value as System.Array;
					if (ft.GetElementType() == typeof(Material) && (array == null || array.Length == 0))
						array = PvPTexturedMats(f.Name, 10);
					else if (ft == typeof(Color[]) && (array == null || array.Length == 0)) // the fever background's seven colours
						array = new[] { new Color(1f, 0f, 0f), new Color(1f, 0.5f, 0f), new Color(1f, 1f, 0f), new Color(0f, 1f, 0f), new Color(0f, 1f, 1f), new Color(0f, 0f, 1f), new Color(1f, 0f, 1f) };
					if (array == null)
						continue;
					for (int i = 0; i < array.Length; i++)
					{
						object element = array.GetValue(i);
						if (element == null || element.Equals(null))
							array.SetValue(PvPMake(ft.GetElementType(), f.Name + i, c, prefab, depth), i);
					}
					f.SetValue(c, array);
				}
				else if (ft == typeof(AnimationCurve))
				{
					if (value == null || ((AnimationCurve)value).length == 0)
						f.SetValue(c, new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f)));
				}
				else if (value == null || value.Equals(null))
				{
					object made = PvPMake(ft, f.Name, c, prefab, depth);
					if (made != null)
						f.SetValue(c, made);
				}
			}
		}
	}

	static object PvPMake(System.Type type, string name, Component parent, bool prefab, int depth)
	{
		if (type == typeof(Material))
			return PvPTexturedMats(name, 1)[0];
		if (depth > 3 || type.IsAbstract || !(type == typeof(GameObject) || type == typeof(Transform) || typeof(Component).IsAssignableFrom(type)) || type == parent.GetType())
			return null;
		GameObject go = prefab ? Host.CreatePrefab(name) : new GameObject(name);
		if (!prefab)
			go.transform.parent = parent.transform;
		if (type == typeof(TextMesh))
		{
			SingleRenderer(go);
			return go.AddComponent<TextMesh>();
		}
		if (type != typeof(MeshRenderer) && type != typeof(Renderer))
			SingleRenderer(go);
		if (type == typeof(GameObject))
		{
			go.AddComponent<BoxCollider>();
			return go;
		}
		if (type == typeof(Transform))
			return go.transform;
		if (type == typeof(Renderer))
			return go.AddComponent<MeshRenderer>();
		Component made = go.GetComponent(type) ?? go.AddComponent(type);
		if (made is MonoBehaviour)
			PvPFill(made, depth + 1);
		return made;
	}


	// Root objects made asleep, woken together by PvPWake so that each Awake sees its fields set.
	static readonly List<GameObject> PvPSleeping = new List<GameObject>();
	static readonly List<Component> PvPSleepingParts = new List<Component>();

	static T PvPNew<T>(string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		PvPSleeping.Add(go);
		T part = go.AddComponent<T>();
		PvPSleepingParts.Add(part);
		return part;
	}

	static void PvPWake()
	{
		GameObject[] sleeping = PvPSleeping.ToArray();
		PvPSleeping.Clear();
		PvPSleepingParts.Clear();
		foreach (GameObject go in sleeping)
			go.SetActive(true);
	}

	static T PvPPrefab<T>(string name) where T : Component
	{
		GameObject go = Host.CreatePrefab(name);
		SingleRenderer(go);
		return go.AddComponent<T>();
	}

	// A text with a renderer whose material is named after it.
	static TextMesh PvPText(string name, Component parent)
	{
		TextMesh text = Text(name, parent);
		SingleRenderer(text.gameObject);
		return text;
	}

	// Materials named name0.., each with a texture of the same name (pictures chosen by their texture's name).
	static Material[] PvPTexturedMats(string name, int count)
	{
		Material[] mats = NamedMaterials(name, count);
		foreach (Material mat in mats)
		{
			Texture2D texture = new Texture2D(1, 1);
			texture.name = mat.name;
			mat.mainTexture = texture;
		}
		return mats;
	}
}
