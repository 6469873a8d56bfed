using System.Collections.Generic;
using UnityEngine;

// PvP: the ready room (MultiItemStore: PvP items, the connection to the PvP server, the opponent), the match
// (GameScenePvPTest) and its result (GameResultMulti); and the lobby's PvP buttons (mode select, PvP closed sign).
public static partial class Scenes
{
	// --- MultiItemStore ---

	static void MultiItemStore()
	{
		// The PvP server of this machine (texts 30000/30001 name it), if the host has not started it yet.
		PvPServerHost.Ensure();

		PvPCamera();
		SetCoin coin = PvPNew<SetCoin>("SetCoin");
		coin.tmesh = PvPText("CoinText", coin);
		coin.IsItemStore = true;
		SetCash cash = PvPNew<SetCash>("SetCash");
		cash.tmesh = PvPText("CashText", cash);

		MultiItemStore store = PvPNew<MultiItemStore>("MultiItemStore");
		MultiItemHint hint = PvPNew<MultiItemHint>("MultiItemHint");
		hint.defaultPanda = PvPChild("DefaultPanda", hint, true);
		hint.itemImage = PvPChild("ItemImage", hint, true);
		hint.itemTitle = PvPText("ItemTitle", hint);
		hint.itemDescription = PvPText("ItemDescription", hint);
		PandaUIShotNotice notice = PvPPrefab<PandaUIShotNotice>("ShotNotice");
		store.multiItems = new MultiItem[5];
		for (int i = 0; i < store.multiItems.Length; i++)
		{
			MultiItem item = PvPNew<MultiItem>("MultiItem" + (i + 1));
			item.gameObject.AddComponent<BoxCollider>();
			item.transform.position = new Vector3(-4f + 2f * i, -2f, 0f);
			item.FG = PvPChild("FG", item, true);
			item.selectedBG = PvPChild("SelectedBG", item, true);
			item.noCoin = PvPChild("NoCoin", item, true);
			item.noCoinBG = PvPChild("NoCoinBG", item, true);
			item.coinIcon = PvPChild("CoinIcon", item, true);
			item.cashIcon = PvPChild("CashIcon", item, true);
			item.priceMesh = PvPText("Price", item);
			item.itemImage = PvPChild("ItemImage", item, true);
			item.preOwned = PvPChild("PreOwned", item, true);
			item.itemImageMats = PvPMats("PVPItem", 5, true);
			item.hint = hint;
			Set(item, "shotNoticePref", notice);
			store.multiItems[i] = item;
		}
		store.myUserInfo = PvPUserInfo("MyUserInfo");
		store.enemyUserInfo = PvPUserInfo("EnemyUserInfo");
		store.counter = PvPNew<StartCounter>("StartCounter");
		store.counter.multiItemStore = store;
		store.counter.counterText = PvPText("CounterText", store.counter);
		store.waitingTomas = PvPChild("WaitingTomas", store, true);
		store.streakNumber = PvPStreak("StreakNumber");
		store.myStreakNumber = PvPStreak("MyStreakNumber");
		store.grayBack1 = PvPChild("GrayBack1", store, true);
		store.grayBack2 = PvPChild("GrayBack2", store, true);
		store.counterDone = PvPChild("CounterDone", store, true);

		PandaUIButtonStartGameMulti start = PvPNew<PandaUIButtonStartGameMulti>("PandaUIButtonStartGameMulti");
		PvPRenderer(start.gameObject);
		start.gameObject.AddComponent<BoxCollider>();
		start.transform.position = new Vector3(3f, -4f, 0f);
		start.multiItemStore = store;
		start.buttonOn = PvPMats("StartOn", 1, false)[0];
		start.buttonOff = PvPMats("StartOff", 1, false)[0];
		store.startGameMulti = start;

		// The opponent's pet, shown when the opponent picks one.
		MultiProxyPet proxyPet = PvPNew<MultiProxyPet>("MultiProxyPet");
		Set(proxyPet, "isInst", true);
		Set(proxyPet, "target", PvPChild("Target", proxyPet, false));
		Set(proxyPet, "petFBXPrefList", PvPPets());

		PvPExit("PvPEXITButton", "RankingList", new Vector3(-4f, 5f, 0f));
		PvPCallStore(new Vector3(4f, 5f, 0f));

		// Connects as this scene opens (its Awake).
		PvPNew<ClientConnector>("ClientConnector");
		PvPWake();
	}

	static MultiUserInfo PvPUserInfo(string name)
	{
		MultiUserInfo info = PvPNew<MultiUserInfo>(name);
		info.profileImage = PvPChild("ProfileImage", info, true).AddComponent<zneGifAnimation>();
		info.lvText = PvPText("LvText", info);
		info.profileText = PvPText("ProfileText", info);
		info.ReadyIcon = PvPChild("ReadyIcon", info, true);
		info.readyMat = PvPMats("Ready", 1, false)[0];
		info.readyDoneMat = PvPMats("ReadyDone", 1, false)[0];
		return info;
	}

	static StreakNumberPrinter PvPStreak(string name)
	{
		StreakNumberPrinter streak = PvPNew<StreakNumberPrinter>(name);
		PvPRenderer(streak.gameObject);
		streak.number = PvPChild("Number", streak, true);
		streak.number01 = PvPChild("Number01", streak, true);
		streak.number10 = PvPChild("Number10", streak, true);
		streak.numberMats = PvPMats("StreakNumber", 10, false);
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
			clothes.petMaterial = PvPMats("Pet_" + pet, 1, false)[0];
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

	// --- Helpers ---

	// Root objects made asleep, woken together by PvPWake so that each Awake sees its fields set.
	static readonly List<GameObject> PvPSleeping = new List<GameObject>();

	static T PvPNew<T>(string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		PvPSleeping.Add(go);
		return go.AddComponent<T>();
	}

	static void PvPWake()
	{
		GameObject[] sleeping = PvPSleeping.ToArray();
		PvPSleeping.Clear();
		foreach (GameObject go in sleeping)
			go.SetActive(true);
	}

	static T PvPPrefab<T>(string name) where T : Component
	{
		GameObject go = Host.CreatePrefab(name);
		PvPRenderer(go);
		return go.AddComponent<T>();
	}

	static void PvPCamera()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -10f);
		cam.AddComponent<Camera>();
	}

	static GameObject PvPChild(string name, Component parent, bool renderer)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		if (renderer)
			PvPRenderer(go);
		return go;
	}

	static TextMesh PvPText(string name, Component parent)
	{
		TextMesh text = Text(name, parent);
		PvPRenderer(text.gameObject);
		return text;
	}

	static void PvPRenderer(GameObject go)
	{
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		r.sharedMaterial = new Material(Shader.Find("Diffuse"));
		r.sharedMaterial.name = go.name;
	}

	// Materials named name0..; with a texture of the same name when asked (pictures chosen by their texture's name).
	static Material[] PvPMats(string name, int count, bool textured)
	{
		Material[] mats = new Material[count];
		for (int i = 0; i < count; i++)
		{
			mats[i] = new Material(Shader.Find("Diffuse"));
			mats[i].name = name + i;
			if (textured)
			{
				Texture2D texture = new Texture2D(1, 1);
				texture.name = name + i;
				mats[i].mainTexture = texture;
			}
		}
		return mats;
	}
}
