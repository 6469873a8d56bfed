using System;
using System.Collections;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

// The pet and panda scenes: the pet shop with its gacha and collection boards, the pet level-up and new-pet windows,
// and the panda list with its panda gacha. Each scene's objects are made as a prefab with its fields set and then
// placed, as Unity loads a scene object with its saved fields before its Awake.
public static partial class Scenes
{
	// The pets in the order of the game's pet slots (ItemStore.items as PandaUIButtonStartGame reads them).
	static readonly PetServerID[] PetsIDs = { PetServerID.Chick, PetServerID.Rabbit, PetServerID.Cat, PetServerID.Chipmunk, PetServerID.Pig, PetServerID.Turtle };

	// Pet shop: the pets (ItemStore "Items", one Item per pet with its unlock sign and its price), the coin and cash
	// bars, the feed button, the pet gacha button with its window, and the collection boards.
	static void PetStore()
	{
		MainCamera();
		GameObject items = Host.CreatePrefab("Items");
		ItemStore store = items.AddComponent<ItemStore>();
		store.coinBar = PetsPart<SetCoin>(items.transform, "CoinBar");
		store.coinBar.IsItemStore = true;
		store.cashBar = PetsPart<SetCash>(items.transform, "CashBar");
		store.feedPetButton = PetsPart<PandaUIButtonFeedPet>(items.transform, "ButtonFeed");
		store.feedPetButton.confirmModalPrefab = PetsModal<ConfirmModal>("FeedConfirmModal");
		store.items = ItemStoreObjects(store);
		for (int i = 0; i < PetsIDs.Length; i++)
		{
			Item item = store.items[i];
			PandaUIButtonHiddenLevelUp hiddenLevelUp = PetsPart<PandaUIButtonHiddenLevelUp>(item.transform, "HiddenLock");
			hiddenLevelUp.petID = PetsIDs[i];
			item.hiddenLock = hiddenLevelUp.gameObject;
		}
		PetsPlace(items);

		GameObject gotcha = Host.CreatePrefab("ButtonGotcha");
		PetsPart<PandaUIButtonGotcha>(gotcha.transform, "ButtonGotcha").gotchaModalPrefab = PetsGotchaModal();
		PetsPlace(gotcha);

		PetsCollection();
	}

	// The store's items (as the pet shop and the ready page hold them): one Item per pet, with its lock sign, under
	// the store. Each scene adds what only it has.
	static Item[] ItemStoreObjects(ItemStore store)
	{
		Item[] items = new Item[PetsIDs.Length];
		for (int i = 0; i < PetsIDs.Length; i++)
		{
			Item item = PetsPart<Item>(store.transform, "Item" + PetsIDs[i]);
			item.serverID = PetsIDs[i];
			item.nameStringID = 2058 + (int)PetsIDs[i] / 100 - 1;
			item.functionStringID = 2064 + (int)PetsIDs[i] / 100 - 1;
			item.itemStore = store;
			item.lockedSign = PetsPart<PandaUIButtonUnlockPet>(item.transform, "LockedSign");
			item.lockedSign.petIndex = i;
			item.lockedSign.confirmModalPrefab = PetsModal<PetUnlockConfirmModal>("PetUnlockConfirmModal");
			item.lockedSign.confirmedModalPrefab = PetsModal<PetUnlockModal>("PetUnlockModal");
			item.lockedSign.usingTextTable = true;
			item.lockedSign.petNameID = item.nameStringID;
			item.lockedSign.textTitleNum = 2174;
			item.lockedSign.textBodyNum = 2300;
			item.lockedSign.confirmedTextTitleNum = 2301;
			item.lockedSign.confirmedTextBodyNum = 2302;
			items[i] = item;
		}
		return items;
	}

	// The collection boards on their own (PandaUIButtonLoadCollection's scene).
	static void ItemCollection()
	{
		MainCamera();
		PetsCollection();
	}

	static void PetLevelUp()
	{
		GameObject root = Host.CreatePrefab("PetLevelUp");
		PetLevelUp levelUp = root.AddComponent<PetLevelUp>();
		levelUp.buttonClose = PetsPart<PandaUIButtonLoadScene>(root.transform, "ButtonClose");
		levelUp.buttonClose.sceneName = "RankingList";
		Set(levelUp, "buttonPost", MailPostButton(root.transform));
		PetsPlace(root);
	}

	static void NewPetUnlock()
	{
		GameObject root = Host.CreatePrefab("NewPetUnlock");
		NewPetUnlock unlock = root.AddComponent<NewPetUnlock>();
		unlock.buttonClose = PetsPart<PandaUIButtonLoadScene>(root.transform, "ButtonClose");
		unlock.buttonClose.sceneName = "RankingList";
		PetsPlace(root);
	}

	static void NewPetEarlyUnlock()
	{
		GameObject root = Host.CreatePrefab("NewPetEarlyUnlock");
		NewPetEarlyUnlock unlock = root.AddComponent<NewPetEarlyUnlock>();
		unlock.buttonClose = PetsPart<PandaUIButtonLoadScene>(root.transform, "ButtonClose");
		unlock.buttonClose.sceneName = "RankingList";
		PetsPlace(root);
	}

	// Panda list: BuffPanda with the big panda box (select, try, buy with coin or cash, buy with money, level up, info,
	// not-for-sale notice), the stage that shows the panda, the small box made for each panda, the panda gacha button
	// with its window, and the kept object that counts rentals down (PandaExpireTimeChecker). The pandas' art is the
	// title's PandaChecker's.
	static void BuffPanda()
	{
		if (UnityEngine.Object.FindObjectOfType<PandaExpireTimeChecker>() == null)
			Add<PandaExpireTimeChecker>("PandaExpireTimeChecker");

		MainCamera();
		GameObject root = Host.CreatePrefab("BuffPanda");
		BuffPanda list = root.AddComponent<BuffPanda>();
		PandaBox box = PetsPart<PandaBox>(root.transform, "PandaBoxBig");
		PandaStage stage = PetsPart<PandaStage>(root.transform, "PandaStage");
		Set(stage, "pandaBox", box);
		Set(box, "pandaStage", stage);
		Set(list, "pandaStage", stage);
		list.pandaBoxBig = box;
		PetsPart<SetCoin>(root.transform, "CoinBar");
		PetsPart<SetCash>(root.transform, "CashBar");

		box.buttonSelectPanda = PetsPart<PandaUIButtonSelectPanda>(box.transform, "ButtonSelect");
		box.buttonSelect = box.buttonSelectPanda.gameObject;
		box.buttonTry = PetsPart<PandaUIButtonFreePandaTry>(box.transform, "ButtonTry").gameObject;
		box.buttonBuyPanda = PetsPart<PandaUIButtonBuyPanda>(box.transform, "ButtonBuy");
		box.buttonBuy = box.buttonBuyPanda.gameObject;
		box.buttonBuyPanda.connectionErrorNoticePrefab = PetsModal<ErrorNotice>("BuyPandaConfirm");
		box.buttonBuyPanda.pandaUnlockModalPrefab = PetsModal<PandaUnlockModal>("PandaUnlockModal").gameObject;
		box.buttonBuyPandaMoney = PetsPart<PandaUIButtonBuyPandaMoney>(box.transform, "ButtonBuyMoney");
		box.buttonBuyMoney = box.buttonBuyPandaMoney.gameObject;
		box.buttonBuyPandaMoney.BuyCashModal = PetsBuyCashModal();
		box.buttonBuyPandaMoney.m_CallBackConfirmModal = PetsModal<ConfirmModal>("BuyMoneyResult");
		box.buttonLevelUpPanda = PetsPart<PandaUIButtonLevelUpPanda>(box.transform, "ButtonLevelUp");
		box.buttonLevelUpPanda.confirmModal = PetsModal<ConfirmModal_PandaLevelUp>("ConfirmModal_PandaLevelUp");
		box.buttonNotSale = PetsPart<PandaUIButtonPandaNotSale>(box.transform, "ButtonNotSale");
		box.buttonNotSale.modal = PetsModal<ConfirmModal>("NotSaleModal");
		box.levelGage = PetsPart<Transform>(PetsPart<Transform>(box.transform, "LevelGageBG"), "LevelGage").gameObject;
		box.tv = PetsPart<TVIconForPanda>(box.transform, "TV");
		box.tv.buffPanda = list;
		box.tv.confirmModalPrefab = PetsModal<ConfirmModal>("TVModal");
		box.buttonBuyPandaChallenge = PetsPart<PandaUIButtonBuyPandaChallenge>(box.transform, "ButtonChallenge");
		ConfirmModal_Challenge challenge = PetsModal<ConfirmModal_Challenge>("ConfirmModal_Challenge");
		challenge.challangePriceText = PetsPart<TextMesh>(challenge.transform, "Price");
		box.buttonBuyPandaChallenge.confirmModalPrefab = challenge;

		list.pandaBoxPrefab = PetsPrefab<PandaBoxSmall>("PandaBoxSmall");
		list.pandaBoxChallengePrefab = PetsPrefab<PandaBoxChallenge>("PandaBoxChallenge");
		list.pandaUnlockModalPrefab1 = box.buttonBuyPanda.pandaUnlockModalPrefab;
		list.confirmModal = PetsModal<ConfirmModal>("ConfirmModal");
		PandaUIButtonOpenPrefab gotcha = PetsPart<PandaUIButtonOpenPrefab>(root.transform, "ButtonPandaGotcha");
		gotcha.prefab = PetsPandaGotchaModal();
		Set(list, "buttonPandaGotcha", gotcha.gameObject);
		PetsPlace(root);
	}

	// The lobby's pet shop button (locked below level 4, the pet tutorial on the first visit from level 4), with its
	// lock, its sign and its two windows. Part of the lobby scene (RankingList).
	static void PetsLobbyObjects()
	{
		GameObject button = Host.CreatePrefab("ButtonPetShop");
		PetsShown(button);
		button.AddComponent<PandaUIButtonPetShop>().sceneName = "PetStore";
		PetsPlace(button);
	}

	// A notice window prefab (title, body, OK button), as the lobby's tutorials show.
	static Notice PetsNotice(string name)
	{
		Notice notice = PetsPrefab<Notice>(name);
		PetsMade.Remove(notice.gameObject);
		PetsWire(notice);
		return notice;
	}

	// The pet gacha window: the free (daily) button, the coin and cash buttons with their prices, the balls, and the
	// result window (GotchaDone) that the buttons open.
	static GotchaModal PetsGotchaModal()
	{
		GotchaModal modal = PetsPrefab<GotchaModal>("GotchaModal");
		GameObject result = PetsGotchaDone();
		GotchaBallFalling ball = PetsPart<GotchaBallFalling>(modal.transform, "Ball");
		GameObject resultBG = PetsPart<Animation>(modal.transform, "ResultBG").gameObject;
		GameObject delButton = PetsPart<PandaUIButtonDeleteModal>(modal.transform, "ButtonClose").gameObject;
		string[] ids = { "gamble_free", "gamble_type1", "gamble_type2" };
		for (int i = 0; i < ids.Length; i++)
		{
			PandaUIButtonGotchaStart button = PetsPart<PandaUIButtonGotchaStart>(modal.transform, "ButtonGotcha_" + ids[i]);
			button.buttonID = ids[i];
			button.buttonBig = i == 0;
			button.gotchaStartModal = modal.gameObject;
			button.gotchaResultModal = result;
			button.ball = ball;
			button.resultBG = resultBG;
			button.delButton = delButton;
			button.enoughCoin = ShopNotEnough("CoinStore");
			button.enoughCash = ShopNotEnough("CashStore");
			if (i > 0)
			{
				SetGotchaPrice price = PetsPart<SetGotchaPrice>(button.transform, "Price");
				price.gotchatype = i;
			}
		}
		return modal;
	}

	static GameObject PetsGotchaDone()
	{
		GotchaDone done = PetsPrefab<GotchaDone>("GotchaDone");
		done.currentPetNum = 0;
		done.ButtonNewPet = PetsPart<PandaUIButtonLoadScene>(done.transform, "ButtonNewPet");
		done.ButtonClose = PetsPart<PandaUIButtonDeleteModal>(done.transform, "ButtonClose").gameObject;
		done.ButtonCollection = PetsPart<PandaUIButtonLoadCollection>(done.transform, "ButtonCollection").gameObject;
		PetsPart<PandaUIButtonGotchaDone>(done.transform, "ButtonOK");
		PetsPart<SetSpecialGotcha>(done.transform, "SpecialSign");
		return done.gameObject;
	}

	// The panda gacha window: the coin and cash buttons and the result window (GotchaPandaDone).
	static GameObject PetsPandaGotchaModal()
	{
		GotchaModal modal = PetsPrefab<GotchaModal>("GotchaPandaModal");
		GotchaPandaDone done = PetsPrefab<GotchaPandaDone>("GotchaPandaDone");
		done.buttonCloseCallback = PetsPart<PandaUIButtonCallback>(done.transform, "ButtonClose");
		done.buttonClose = done.buttonCloseCallback.gameObject;
		GotchaBallFalling ball = PetsPart<GotchaBallFalling>(modal.transform, "Ball");
		GameObject resultBG = PetsPart<Animation>(modal.transform, "ResultBG").gameObject;
		GameObject delButton = PetsPart<PandaUIButtonDeleteModal>(modal.transform, "ButtonClose").gameObject;
		foreach (string id in new[] { "gamble_type1", "gamble_type2" })
		{
			PandaUIButtonGotchaPandaStart button = PetsPart<PandaUIButtonGotchaPandaStart>(modal.transform, "ButtonGotchaPanda_" + id);
			button.buttonID = id;
			button.gotchaStartModal = modal.gameObject;
			button.gotchaResultModal = done.gameObject;
			button.ball = ball;
			button.resultBG = resultBG;
			button.delButton = delButton;
			button.enoughCoin = ShopNotEnough("CoinStore");
			button.enoughCash = ShopNotEnough("CashStore");
		}
		return modal.gameObject;
	}

	// The collection boards: one ItemBoard per pet with its three set-reward buttons and its seven pieces.
	static void PetsCollection()
	{
		GameObject root = Host.CreatePrefab("ItemCollection");
		ItemCollection collection = root.AddComponent<ItemCollection>();
		collection.boards = new ItemBoard[PetsIDs.Length];
		for (int i = 0; i < PetsIDs.Length; i++)
		{
			ItemBoard board = PetsPart<ItemBoard>(root.transform, "ItemBoard" + PetsIDs[i]);
			board.petID = PetsIDs[i];
			for (int set = 0; set < 3; set++)
			{
				ButtonItemCollectionReward reward = PetsPart<ButtonItemCollectionReward>(board.transform, "ButtonReward" + set);
				reward.petID = PetsIDs[i];
				reward.collectionNum = set;
				reward.itemBoard = board;
				reward.noticePrefab = PetsPrefab<CollectionRewardNotice>("CollectionRewardNotice");
				for (int piece = 0; piece < (set < 2 ? 3 : 1); piece++)
				{
					ItemPiece itemPiece = PetsPart<ItemPiece>(board.transform, "ItemPiece" + set + piece);
					itemPiece.petID = PetsIDs[i];
					itemPiece.collectionNum = set;
					itemPiece.itemNum = piece;
				}
			}
			collection.boards[i] = board;
		}
		PetsPlace(root);
	}

	static BuyCashConfirmModal PetsBuyCashModal()
	{
		BuyCashConfirmModal modal = PetsPrefab<BuyCashConfirmModal>("BuyCashConfirmModal");
		PetsPart<PandaUIButtonCredit>(modal.transform, "ButtonCredit").modalWindow = modal;
		PetsPart<PandaUIButtonGift>(modal.transform, "ButtonGift").modalWindow = modal;
		PetsPart<PandaUIButtonPhone>(modal.transform, "ButtonPhone").modalWindow = modal;
		return modal;
	}

	// A modal window prefab with its title, body, cancel (back) button and OK button.
	static T PetsModal<T>(string name) where T : ConfirmModal
	{
		T modal = PetsPrefab<T>(name);
		modal.backButton = PetsPart<PandaUIButtonDeleteModal>(modal.transform, "Cancel");
		PetsPart<PandaUIButtonOKModal>(modal.transform, "OK");
		return modal;
	}

	// A prefab root carrying the component, with what a shown object has (renderer, collider, animation).
	static T PetsPrefab<T>(string name) where T : Component
	{
		return PetsPrefabObject(name).AddComponent<T>();
	}

	static GameObject PetsPrefabObject(string name)
	{
		GameObject go = Host.CreatePrefab(name);
		PetsShown(go);
		PetsMade.Add(go);
		return go;
	}

	// The prefabs made for the scene being built, wired when it is placed.
	static readonly System.Collections.Generic.List<GameObject> PetsMade = new System.Collections.Generic.List<GameObject>();

	// A child carrying the component (added after parenting, so that a prefab's child gets no messages).
	static T PetsPart<T>(Transform parent, string name) where T : Component
	{
		return (T)PetsPart(typeof(T), parent, name);
	}

	static Component PetsPart(Type type, Transform parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		PetsShown(go);
		return type == typeof(Transform) ? go.transform : go.GetComponent(type) ?? go.AddComponent(type);
	}

	static void PetsShown(GameObject go)
	{
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
		go.AddComponent<BoxCollider>();
		go.AddComponent<Animation>();
	}

	// Places the scene's prefab: its objects wake up with their fields set.
	static void PetsPlace(GameObject prefab)
	{
		PetsMade.Add(prefab);
		while (PetsMade.Count > 0)
		{
			GameObject made = PetsMade[PetsMade.Count - 1];
			PetsMade.RemoveAt(PetsMade.Count - 1);
			foreach (MonoBehaviour script in made.GetComponentsInChildren<MonoBehaviour>(true))
				PetsWire(script);
		}
		UnityEngine.Object.Instantiate(prefab).name = prefab.name;
	}

	// Field names of prefabs (windows the code instantiates) among the fields PetsWire sets.
	static readonly Regex PetsPrefabField = new Regex("prefab|modal|notice|window|enough", RegexOptions.IgnoreCase);

	// Objects of the scene that other parts point at: set by the scene itself, never made for a field.
	static readonly Type[] PetsOwners = { typeof(ItemStore), typeof(Item), typeof(BuffPanda), typeof(PandaBox), typeof(PandaStage), typeof(ItemBoard), typeof(ItemCollection), typeof(GotchaDone), typeof(GotchaPandaDone), typeof(HeroPandaNormal), typeof(PandaUIButtonGotchaPandaStart) };

	// Buttons whose window field stays empty (they then act on the window they are in).
	static readonly Type[] PetsUnwired = { typeof(PandaUIButtonDeleteModal), typeof(PandaUIButtonOKModal), typeof(PandaUIButtonGotchaDone) };

	// Sets the saved fields the scene left empty, as the scene's objects hold them: a shown object for a GameObject, a
	// child with the component for a component (a prefab of its own for the windows the code opens), a curve, a
	// material, ten of each for an array (as many as the digits), an empty list; what it makes gets its fields the same way.
	static void PetsWire(Component component, int depth = 0)
	{
		if (depth > 3 || Array.IndexOf(PetsUnwired, component.GetType()) >= 0)
			return;
		for (Type t = component.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(PandaUIButton) && t.Assembly == typeof(GameStart).Assembly; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null))
					continue;
				object value = f.GetValue(component);
				if (value is UnityEngine.Object ? (UnityEngine.Object)value != null : value != null && !(value is Array && ((Array)value).Length == 0))
					continue;
				Type type = f.FieldType;
				if (type == typeof(AnimationCurve))
					f.SetValue(component, new AnimationCurve());
				else if (type == typeof(Material))
					f.SetValue(component, new Material(Shader.Find("Diffuse")));
				else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
					f.SetValue(component, Activator.CreateInstance(type));
				else if (type.IsArray && PetsMakes(type.GetElementType()))
				{
					Array array = Array.CreateInstance(type.GetElementType(), 10);
					for (int i = 0; i < array.Length; i++)
						array.SetValue(PetsMake(type.GetElementType(), component, f.Name + i, depth), i);
					f.SetValue(component, array);
				}
				else if (PetsMakes(type))
					f.SetValue(component, PetsMake(type, component, f.Name, depth));
			}
		}
	}

	static bool PetsMakes(Type type)
	{
		if (type == typeof(Material) || type == typeof(GameObject))
			return true;
		if (!typeof(Component).IsAssignableFrom(type) || Array.IndexOf(PetsOwners, type) >= 0)
			return false;
		return !type.IsAbstract || type == typeof(PandaUIButton) || type == typeof(Renderer) || type == typeof(Collider);
	}

	static object PetsMake(Type type, Component owner, string name, int depth)
	{
		if (type == typeof(Material))
			return new Material(Shader.Find("Diffuse"));
		if (type == typeof(PandaUIButton))
			type = typeof(PandaUIButtonDeleteModal);
		else if (type == typeof(Renderer))
			type = typeof(MeshRenderer);
		else if (type == typeof(Collider))
			type = typeof(BoxCollider);
		bool prefab = PetsPrefabField.IsMatch(name) || typeof(ConfirmModal).IsAssignableFrom(type) || typeof(Notice).IsAssignableFrom(type);
		Transform parent = prefab ? PetsPrefabObject(name).transform : owner.transform;
		if (type == typeof(GameObject))
			return prefab ? parent.gameObject : PetsPart<Transform>(parent, name).gameObject;
		Component made = prefab ? (parent.GetComponent(type) ?? parent.gameObject.AddComponent(type)) : PetsPart(type, parent, name);
		PetsWire(made, depth + 1);
		return made;
	}
}
