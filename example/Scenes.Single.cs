using System;
using System.Collections.Generic;
using UnityEngine;

// Single play: the puzzle scenes (GameScene, GameSceneTutorial, GameSceneMinigame) and the scenes around a game
// (ItemStore, EmptyLoading, GameResult, MiniGameResult, Tutorial_GameResult, and LevelUp / NewBadge / RankUp after a result).
public static partial class Scenes
{
	// --- GameScene ---

	static void GameScene()
	{
		SingleStage(SingleBoard<StageManager>("StageManager", "TileFactory"));
		SingleWake();
	}

	// The stage's own parts besides the board: start/end screen, background art and the pause button.
	static void SingleStage<TStage>(SinglePuzzle<TStage> puzzle) where TStage : StageManager
	{
		StageManager stage = puzzle.Stage;
		Set(stage, "pandaFac", puzzle.PandaFac);
		Set(stage, "cableFac", puzzle.CableFac);
		Set(stage, "chainNum", puzzle.ChainNum);
		Set(stage, "comboGage", puzzle.ComboGage);
		Set(stage, "seScreen", puzzle.SEScreen);
		Set(stage, "feverBG", SinglePrefabSprite("FeverBG"));
		Set(stage, "blockBoard", SingleSprite("BlockBoard", null));
		Set(stage, "blockBoardMats", NamedMaterials("BlockBoard", 2));
		Set(stage, "IngameTop", SingleSprite("IngameTop", null));

		// The pause button: a pause window while it is open; closing it resumes.
		PandaUIButtonGamePause pause = SingleNew<PandaUIButtonGamePause>("PauseButton");
		pause.gameObject.AddComponent<BoxCollider>();
		pause.transform.position = new Vector3(2.5f, 4.5f, 0f);
		GameObject pauseWindow = SinglePrefabSprite("PauseWindow");
		PandaUIButtonDeleteModal resume = SingleChild("ButtonResume", pauseWindow, true).AddComponent<PandaUIButtonDeleteModal>();
		resume.gameObject.AddComponent<BoxCollider>();
		resume.modalWindow = pauseWindow;
		pause.pauseWindowPrefab = pauseWindow;
		Set(stage, "pauseButton", pause.gameObject);
	}

	// --- GameSceneMinigame: the panda challenge (a fever game counting perfects) ---

	// The board with the mini-game's fever gauge and timer, the perfect count against the mission's target and the
	// gauges that follow the perfects (fever challenge) and the score (fixed challenge).
	static void GameSceneMinigame()
	{
		SinglePuzzle<StageManagerMinigame> puzzle = SingleBoard<StageManagerMinigame, TileFactory, FeverGageMinigame, TimerGageMinigame, ScoreBar>("StageManagerMinigame", "TileFactory");
		SingleStage(puzzle);
		PerfectTargetCount count = SingleNew<PerfectTargetCount>("PerfectTargetCount");
		count.countText = Text("CountText", count);
		count.perfectSign = SingleChild("PerfectSign", count, true);
		count.missedSign = SingleChild("MissedSign", count, true);
		count.successSign = SingleChild("SuccessSign", count, true);
		Set(puzzle.Stage, "perfectTargetCount", count);
		GageManagerFever feverCount = SingleNew<GageManagerFever>("GageManagerFever");
		SingleRenderer(feverCount.gameObject);
		feverCount.gageText = Text("GageText", feverCount);
		GageManagerFixed scoreGage = SingleNew<GageManagerFixed>("GageManagerFixed");
		SingleRenderer(scoreGage.gameObject);
		scoreGage.gageText = Text("GageText", scoreGage);
		SingleWake();
	}

	// The mini-game's result: success (the panda won, shown dancing) or failure (the count reached, retry); close goes
	// back to the lobby.
	static void MiniGameResult()
	{
		GameObject root = Host.CreatePrefab("MiniGameResult");
		MiniGameResult result = root.AddComponent<MiniGameResult>();
		// The success and failure parts start hidden: the result shows the one that it sets.
		GameObject success = SingleChild("successObject", root, false), failed = SingleChild("failedObject", root, false);
		success.SetActive(false);
		failed.SetActive(false);
		Set(result, "successObject", success);
		Set(result, "failedObject", failed);
		foreach (string sign in new[] { "successPerfectSign", "successPerfectTargetNumber", "successPerfectTargetNumber10", "failedPerfectSign", "failedPerfectSlash", "failedPerfectTargetNumber", "failedPerfectTargetNumber10", "failedPerfectPointNumber", "failedPerfectPointNumber10" })
		{
			GameObject go = SingleChild(sign, sign.StartsWith("success") ? success : failed, true);
			Set(result, sign, go);
		}
		Set(result, "numbs", NamedMaterials("Number", 10));
		PetsPart<MiniGameButtonSuccess>(success.transform, "ButtonSuccess");
		Set(result, "buttonRetry", PetsPart<PandaUIButtonBuyPandaChallenge>(failed.transform, "ButtonRetry"));
		PetsPart<PandaUIButtonLoadScene>(root.transform, "ButtonClose").sceneName = "RankingList";
		SingleDancingPanda(GameManager.targetPandaIDInFeverMode);
		SinglePlace(root);
	}

	// The dancing model of a panda (the challenge's, or the PvP match's), among the pandas' art the kept PandaChecker
	// holds.
	static void SingleDancingPanda(string id)
	{
		PandaChecker checker = UnityEngine.Object.FindObjectOfType<PandaChecker>();
		int pandaId;
		if (checker == null || !int.TryParse(id, out pandaId) || PandaChecker.GetPandaAssetData(pandaId) != null)
			return;
		checker.assetDataList.Add(SinglePandaArt(pandaId));
	}

	// One panda's art: its dancing model.
	static PandaAssetData SinglePandaArt(int id)
	{
		PandaAssetData data = new PandaAssetData();
		data.pandaID = id;
		data.dancingPandaNormal = Host.CreatePrefab("DancingPanda" + id);
		data.dancingPandaNormal.AddComponent<Animation>();
		SingleRenderer(data.dancingPandaNormal);
		data.dancingPandaNormalMaterial = data.dancingPandaNormal.renderer.sharedMaterial;
		return data;
	}

	// --- GameSceneTutorial: the guided first game ---

	// The tutorial board (TileFactory lays the tutorial tiles), its message panels (a start panel, then one text
	// a step: 0 start, 1-3 chains, 4 fever, 5-7 x2 / pattern / colouring blocks), the retry sign and the step gauge.
	// When the last panel is read the stage opens ConfirmModal_Tutorial from Resources, whose OK resumes the stage.
	static void GameSceneTutorial()
	{
		SinglePuzzle<StageManagerTutorial> puzzle = SingleBoard<StageManagerTutorial>("StageManagerTutorial", "TileFactory");
		StageManagerTutorial stage = puzzle.Stage;
		// The guided game has no start screen (Ready-Go), so its timer runs from the start.
		puzzle.TimerGage.seScreen = null;
		Set(stage, "pandaFac", puzzle.PandaFac);
		Set(stage, "cableFac", puzzle.CableFac);
		Set(stage, "chainNum", puzzle.ChainNum);
		Set(stage, "comboGage", puzzle.ComboGage);
		Set(stage, "feverBG", SinglePrefabSprite("FeverBG"));

		TutorialPanelAnim startPanel = SingleTutorialPanel("TutorialMSGStart", stage, 0);
		TutorialPanelAnim panel = SingleTutorialPanel("TutorialMSG", stage, 8);
		panel.noBack = SingleChild("NoBack", panel, true);
		panel.tutorialPandaFace = SingleChild("PandaFace", panel, true);
		panel.tutorialx2Sign = SingleChild("X2Sign", panel, true);
		panel.tutorialPaintSign = SingleChild("PaintSign", panel, true);
		panel.tutorialSpecialSign = SingleChild("SpecialSign", panel, true);
		panel.OKSign = SingleChild("OKSign", panel, true);
		Set(stage, "tutorialMSGStart", startPanel);
		Set(stage, "tutorialMSG", panel);
		TutorialStartPanel start = SingleNew<TutorialStartPanel>("TutorialStartPanel");
		SingleRenderer(start.gameObject);
		start.gameObject.AddComponent<BoxCollider>();
		start.anim = startPanel;
		start.man = stage;
		TutorialRetryPanel retry = SingleNew<TutorialRetryPanel>("TutorialRetryPanel");
		SingleRenderer(retry.gameObject);
		Set(stage, "tutorialRetry", retry);
		Set(stage, "tutorialMSGMats", NamedMaterials("TutorialMSG", 8));
		Set(stage, "tutorialGage", SingleSprite("TutorialGage", null));
		Set(stage, "tutorialGageNum", Text("TutorialGageNum"));
		Set(SingleNew<TutorialFactory>("TutorialFactory"), "tilePrefab", ((GameObject)typeof(TileFactory).GetField("tilePrefab", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(puzzle.TileFac)).GetComponent<Tile>());

		// The "tutorial done" window the stage loads from Resources (the stage stops the time as it opens): OK closes it
		// and lets the time run again (the game's time-play button), so the stage plays on to its own end.
		GameObject finish = (GameObject)Resources.Load("ConfirmModal_Tutorial");
		if (finish.GetComponent<ConfirmModal>() == null)
		{
			ConfirmModal modal = finish.AddComponent<ConfirmModal>();
			modal.textTitle = Text("Title", modal);
			modal.textBody = Text("Body", modal);
			GameObject ok = SingleChild("OK", finish, true);
			ok.AddComponent<BoxCollider>();
			ok.AddComponent<PandaUIButtonShowTimePlay>();
			ok.AddComponent<PandaUIButtonOKModal>();
		}
		SingleWake();
	}

	static TutorialPanelAnim SingleTutorialPanel(string name, StageManagerTutorial stage, int texts)
	{
		TutorialPanelAnim panel = SingleNew<TutorialPanelAnim>(name);
		SingleRenderer(panel.gameObject);
		panel.gameObject.AddComponent<BoxCollider>();
		panel.tutorialManager = stage;
		panel.upAni = SingleCurve();
		panel.flipAni = SingleCurve();
		panel.tutorialText = new TextMesh[texts];
		for (int i = 0; i < texts; i++)
		{
			panel.tutorialText[i] = Text("Text" + i, panel);
			SingleRenderer(panel.tutorialText[i].gameObject);
		}
		return panel;
	}

	// The tutorial's result: the result page (which reports the finished tutorial) with the how-to pages; the
	// last page shows the way back to the lobby.
	static void Tutorial_GameResult()
	{
		GameResult();
		GameObject root = Host.CreatePrefab("PandaUITutorial");
		PandaUITutorial pages = root.AddComponent<PandaUITutorial>();
		pages.m_ListHelpMaterial = NamedMaterials("TutorialHelp", 3);
		pages.m_RenderHelp = PetsPart<MeshRenderer>(root.transform, "Help");
		pages.m_TxtPageInfo = Text("PageInfo", pages);
		pages.textTitle = Text("Title", pages);
		pages.textBody = Text("Body", pages);
		PandaUIButtonTutorialArrow next = PetsPart<PandaUIButtonTutorialArrow>(root.transform, "ButtonNext");
		next.window = pages;
		next.isNext = true;
		PandaUIButtonTutorialArrow prev = PetsPart<PandaUIButtonTutorialArrow>(root.transform, "ButtonPrev");
		prev.window = pages;
		pages.m_BtnNext = next.gameObject;
		pages.m_BtnPrev = prev.gameObject;
		PandaUIButtonLoadScene close = PetsPart<PandaUIButtonLoadScene>(root.transform, "ButtonClose");
		close.sceneName = "RankingList";
		close.gameObject.AddComponent<ScaleAnim>().m_AnimCurve = SingleCurve();
		pages.backButton = close;
		SinglePlace(root);
	}

	// --- ItemStore: the ready page (pick pets, start) ---

	// The pets (as in the pet shop: one Item per pet with its lock sign) with the coin and cash bars, and the start
	// button. Made as a prefab whose empty fields are filled as the scene holds them, then placed.
	static void ItemStore()
	{
		GameObject root = Host.CreatePrefab("ItemStore");
		ItemStore store = root.AddComponent<ItemStore>();
		store.coinBar = PetsPart<SetCoin>(root.transform, "CoinBar");
		store.coinBar.IsItemStore = true;
		store.cashBar = PetsPart<SetCash>(root.transform, "CashBar");
		store.items = ItemStoreObjects(store);
		foreach (Item item in store.items)
		{
			item.petObject = PetsPart<PetLevelClothes>(item.transform, "Pet");
			item.petObject.petMaterial = new Material(Shader.Find("Diffuse"));
		}
		PandaUIButtonStartGame start = PetsPart<PandaUIButtonStartGame>(root.transform, "ButtonStart");
		start.itemStore = store;
		start.readyTutorialPrefab = SingleHelpWindow(TUTORIAL_TYPE.readyFirstIn, 3).gameObject;
		start.enoughEnergy = ShopNotEnough("EnergyStore");
		start.enoughCoin = ShopNotEnough("CoinStore");
		start.enoughCash = ShopNotEnough("CashStore");
		// The third-pet offer: its first button takes the pet, its second starts with two.
		MoreItemChance offer = start.itemChance = PetsPrefab<MoreItemChance>("MoreItemChance");
		offer.button1 = PetsPart<PandaUIButtonUseMorePet>(offer.transform, "ButtonTake");
		offer.button1.morePetSelected = true;
		offer.button2 = PetsPart<PandaUIButtonUseMorePet>(offer.transform, "ButtonNo");
		offer.button1.modalWindow = offer.button2.modalWindow = offer.gameObject;
		// The energy (wonton) icons; the first shown one is eaten when the game starts.
		start.m_WontonList = new GameObject[5];
		for (int i = 0; i < start.m_WontonList.Length; i++)
			start.m_WontonList[i] = PetsPart<Transform>(root.transform, "Wonton" + i).gameObject;
		PandaUIButtonLoadScene back = PetsPart<PandaUIButtonLoadScene>(root.transform, "ButtonBack");
		back.sceneName = "RankingList";
		PetsPlace(root);
	}

	// --- Help pages ---

	// The paged help window (how to play; the first-visit help of the ready page, pet shop and panda list): a
	// picture a page, its title and text, the page number, next / previous arrows and a close button. A prefab,
	// for the buttons and pages that open it.
	static PandaUIHelpWindow SingleHelpWindow(TUTORIAL_TYPE type, int pages)
	{
		PandaUIHelpWindow help = Prefab<PandaUIHelpWindow>("HelpWindow" + type);
		help.tutorialType = type;
		help.m_ListHelpMaterial = NamedMaterials("Help" + type, pages);
		help.m_RenderHelp = SingleChild("Picture", help, true).GetComponent<MeshRenderer>();
		help.m_TxtPageInfo = Text("PageInfo", help);
		help.titleText = Text("TitleText", help);
		help.textDescription = Text("Description", help);
		help.x2Description = Text("X2Description", help);
		help.SPDescription = Text("SPDescription", help);
		help.patternDescription = Text("PatternDescription", help);
		foreach (TextMesh text in new[] { help.x2Description, help.SPDescription, help.patternDescription })
			SingleRenderer(text.gameObject);
		help.textTitle = Text("Title", help);
		help.textBody = Text("Body", help);
		PandaUIButtonHelpArrow next = SingleChild("ButtonNext", help, true).AddComponent<PandaUIButtonHelpArrow>();
		next.gameObject.AddComponent<BoxCollider>();
		next.window = help;
		next.isNext = true;
		PandaUIButtonHelpArrow prev = SingleChild("ButtonPrev", help, true).AddComponent<PandaUIButtonHelpArrow>();
		prev.gameObject.AddComponent<BoxCollider>();
		prev.window = help;
		help.m_BtnNext = next.gameObject;
		help.m_BtnPrev = prev.gameObject;
		PandaUIButtonDeleteModal close = SingleChild("ButtonClose", help, true).AddComponent<PandaUIButtonDeleteModal>();
		close.gameObject.AddComponent<BoxCollider>();
		help.backButton = close;
		return help;
	}

	// --- After a game: the loading step and the result ---

	// The empty scene that loads EmptyLoading.LoadLevelName.
	static void EmptyLoading()
	{
		Add<EmptyLoading>("EmptyLoading");
	}

	// The result: score, rewards, the pets of the game; close goes on (lobby or the follow-up the result picks),
	// play goes to the ready page. The clan-point and review checks run beside it.
	static void GameResult()
	{
		GameObject root = Host.CreatePrefab("GameResult");
		GameResult result = root.AddComponent<GameResult>();
		result.buttonClose = PetsPart<PandaUIButtonLoadScene>(root.transform, "ButtonClose");
		result.buttonClose.sceneName = "RankingList";
		result.buttonPlay = PetsPart<PandaUIButtonLoadScene>(root.transform, "ButtonPlay");
		result.buttonPlay.sceneName = "ItemStore";
		result.petResult = new GameResultPet[2];
		for (int i = 0; i < result.petResult.Length; i++)
			result.petResult[i] = PetsPart<GameResultPet>(root.transform, "PetResult" + i);
		result.petPrefab = new PetLevelClothes[PetsIDs.Length];
		for (int i = 0; i < result.petPrefab.Length; i++)
		{
			result.petPrefab[i] = PetsPrefab<PetLevelClothes>("ResultPet" + i);
			result.petPrefab[i].petMaterial = new Material(Shader.Find("Diffuse"));
		}
		result.m_Exp = PetsPart<SetExperience>(root.transform, "Exp");
		result.m_Exp.renderer.sharedMaterial = new Material(Shader.Find("Diffuse"));
		PetsPart<ContributeClanPointCheck>(root.transform, "ContributeClanPointCheck");
		PetsPart<ReviewCheck>(root.transform, "ReviewCheck").reviewObject = StartModal<ErrorNotice>("ReviewNotice");
		result.facebookpostButton = MailPostButton(root.transform).gameObject;
		result.facebookpostButton.SetActive(false);
		SinglePlace(root);
	}

	static void LevelUp()
	{
		LevelUp levelUp = Host.CreatePrefab("LevelUp").AddComponent<LevelUp>();
		levelUp.buttonShare = MailPostButton(levelUp.transform).gameObject;
		SinglePlace(levelUp.gameObject);
	}

	static void NewBadge()
	{
		NewBadge badge = Host.CreatePrefab("NewBadge").AddComponent<NewBadge>();
		badge.buttonShare = MailPostButton(badge.transform).gameObject;
		SinglePlace(badge.gameObject);
	}

	static void RankUp()
	{
		RankUpScroll rankUp = Host.CreatePrefab("RankUp").AddComponent<RankUpScroll>();
		rankUp.facebookpostButton = MailPostButton(rankUp.transform).gameObject;
		SinglePlace(rankUp.gameObject);
	}

	// --- The board and the gauges every puzzle scene holds ---

	// The parts of a puzzle scene, made asleep (their Awake runs in SingleWake, after the fields are set).
	sealed class SinglePuzzle<TStage> where TStage : MonoBehaviour
	{
		public TStage Stage;
		public TileFactory TileFac;
		public FeverGage FeverGage;
		public TimerGage TimerGage;
		public ScoreBar ScoreBar;
		public SpecialPopFactory SpFactory;
		public PandaScoreFactory PandaFac;
		public ChainCableFactory CableFac;
		public ChainNumber ChainNum;
		public ComboGage ComboGage;
		public StartEndScreen SEScreen;
		public InGameArtChanger ArtChanger;
	}

	static SinglePuzzle<TStage> SingleBoard<TStage>(string stageName, string factoryName) where TStage : MonoBehaviour
	{
		return SingleBoard<TStage, TileFactory, FeverGage, TimerGage, ScoreBar>(stageName, factoryName);
	}

	static SinglePuzzle<TStage> SingleBoard<TStage, TFactory, TFever, TTimer, TScore>(string stageName, string factoryName)
		where TStage : MonoBehaviour where TFactory : TileFactory where TFever : FeverGage where TTimer : TimerGage where TScore : ScoreBar
	{
		SinglePuzzle<TStage> p = new SinglePuzzle<TStage>();

		// The camera the board is seen (and touched) through.
		MainCamera();

		TileBoundary boundary = SingleNew<TileBoundary>("TileBoundary");
		boundary.transform.position = new Vector3(0f, -1f, 0f);
		boundary.transform.localScale = new Vector3(6f, 6f, 1f);
		PandaScoreBoundary pandaBoundary = SingleNew<PandaScoreBoundary>("PandaScoreBoundary");
		pandaBoundary.transform.position = new Vector3(0f, 3.2f, 0f);
		pandaBoundary.transform.localScale = new Vector3(6f, 0.8f, 1f);

		// Blocks: a tile prefab with its mesh, special mark, lighting and the panda on it.
		Tile tile = Prefab<Tile>("Tile");
		tile.meshObject = SingleChild("Mesh", tile, true);
		tile.specialObject = SingleChild("Special", tile, true);
		tile.specialObjectAxis = SingleChild("SpecialAxis", tile, false);
		tile.lightingObject = SingleChild("Lighting", tile, true);
		PandaOnTile pandaOnTile = SingleChild("Panda", tile, true).AddComponent<PandaOnTile>();
		Set(pandaOnTile, "pandaMats", NamedMaterials("Panda", 4));
		pandaOnTile.acX = SingleCurve();
		pandaOnTile.acY = SingleCurve();
		Set(tile, "pandaObject", pandaOnTile);
		Set(tile, "selectedPulse", SingleCurve());
		Set(tile, "selectedPulse2", SingleCurve());
		tile.blockMats = NamedMaterials("Block", 6);
		tile.blockMatsSelected = NamedMaterials("BlockSelected", 6);
		tile.blockMatsDark = NamedMaterials("BlockDark", 6);
		tile.specialMats = NamedMaterials("BlockSpecial", 6);
		tile.specialMatsOver = NamedMaterials("BlockSpecialOver", 6);
		tile.fillMats = NamedMaterials("BlockFill", 6);
		tile.spMats = NamedMaterials("SpecialMark", 9);
		tile.specialObjAnimCurve = SingleCurve();

		p.TileFac = SingleNew<TFactory>(factoryName);
		p.TileFac.tileNumX = 5;
		p.TileFac.tileNumY = 5;
		Set(p.TileFac, "tilePrefab", tile.gameObject);
		p.TileFac.perfectSign = SingleNew<PerfectSign>("PerfectSign");
		p.TileFac.perfectSign.gameObject.AddComponent<MeshRenderer>();
		Set(p.TileFac, "perfectFeverSign", SingleNew<PerfectFeverSign>("PerfectFeverSign"));
		p.TileFac.popCongrat3Man = SingleParticles("PopCongrat3");
		p.TileFac.popCongrat4Man = SingleParticles("PopCongrat4");
		p.TileFac.popCongratNormalMan = SingleParticles("PopCongratNormal");
		p.TileFac.popCongratPerfectMan = SingleParticles("PopCongratPerfect");
		p.TileFac.popCongratFeverMan = SingleParticles("PopCongratFever");
		p.TileFac.tutorialFinger = SingleNew<TutorialFinger>("TutorialFinger");
		p.TileFac.tutorialFinger.gameObject.AddComponent<MeshRenderer>();

		p.SpFactory = SingleNew<SpecialPopFactory>("SpecialPopFactory");
		PrefabFactory prefabs = SingleNew<PrefabFactory>("PrefabFactory");
		prefabs.thunderParticlePrefab = SinglePrefabSprite("ThunderParticle");
		prefabs.x2 = SinglePrefabSprite("X2Sign").AddComponent<X2X4Sign>();
		prefabs.x4 = SinglePrefabSprite("X4Sign").AddComponent<X2X4Sign>();

		// Pets' item pictures that slide in when a pet's item works.
		PetImageShower petShower = SingleSprite("PetImageShower", null).AddComponent<PetImageShower>();
		petShower.petMats = NamedMaterials("Pet", 7);
		petShower.showingAnim = SingleCurve();
		PetImageIncoming petIncoming = SingleSprite("PetImageIncoming", null).AddComponent<PetImageIncoming>();
		petIncoming.petMats = NamedMaterials("PetIncoming", 7);
		petIncoming.showingAnim = SingleCurve();
		petIncoming.BGAnim = SingleCurve();
		petIncoming.BG = SingleChild("BG", petIncoming, true);

		// Background art that turns to fever art.
		p.ArtChanger = SingleNew<InGameArtChanger>("InGameArtChanger");
		p.ArtChanger.BG = SingleChild("BG", p.ArtChanger, true);
		p.ArtChanger.Ground = SingleChild("Ground", p.ArtChanger, true);
		p.ArtChanger.bgBox = SingleChild("BGBox", p.ArtChanger, true);
		p.ArtChanger.matBGNormal = NamedMaterials("BGNormal", 1)[0];
		p.ArtChanger.matBGFever = NamedMaterials("BGFever", 1)[0];
		p.ArtChanger.matGroundNormal = NamedMaterials("GroundNormal", 1)[0];
		p.ArtChanger.matGroundFever = NamedMaterials("GroundFever", 1)[0];
		p.ArtChanger.feverObjects = new GameObject[0];
		p.ArtChanger.feverEffectMusicNotesPrefab = SinglePrefabSprite("FeverMusicNotes");
		PulseBox feverBox = SingleChild("FeverBox", p.ArtChanger, true).AddComponent<PulseBox>();
		feverBox.scaleCurve = SingleCurve();
		feverBox.alphaCurve = SingleCurve();
		feverBox.mats = NamedMaterials("FeverBox", 2);
		p.ArtChanger.feverBox = feverBox;

		p.FeverGage = SingleNew<TFever>("FeverGage");
		SingleRenderer(p.FeverGage.gameObject);
		p.FeverGage.artChanger = p.ArtChanger;
		p.FeverGage.backDance = new atlas_BackDanceSprite[0];
		p.FeverGage.feverFBXPrefab = SingleChild("FeverFBX", p.FeverGage, false);
		p.FeverGage.feverFBXPrefab.SetActive(false);
		p.FeverGage.feverStartSign = SingleChild("FeverSign", p.FeverGage, true).AddComponent<SignFever>();
		p.FeverGage.feverStartSign.scaleCurve = SingleCurve();
		p.FeverGage.feverStartSign.alphaCurve = SingleCurve();

		// Score: the printed number, the popping numbers and the x2/x4... marks.
		p.ScoreBar = SingleNew<TScore>("ScoreBar");
		Set(p.ScoreBar, "scorePrinter", SingleNew<UINumberPrinter>("ScorePrinter"));
		Set(p.ScoreBar, "poppingNumberPrefab", SinglePrefabSprite("PoppingNumber"));
		Set(p.ScoreBar, "numPoppingMats", NamedMaterials("PoppingNumber", 10));
		Set(p.ScoreBar, "numPoppingMatsBig", NamedMaterials("PoppingNumberBig", 10));
		X24816Sign[] marks = new X24816Sign[6];
		for (int i = 0; i < marks.Length; i++)
			marks[i] = SingleChild("X" + (2 << i), p.ScoreBar, true).AddComponent<X24816Sign>();
		Set(p.ScoreBar, "scoreX248", marks);
		Set(p.ScoreBar, "perfectComboBonus", SingleChild("PerfectComboBonus", p.ScoreBar, true));
		p.ScoreBar.transYCurve = SingleCurve();
		p.ScoreBar.scaleYCurve = SingleCurve();
		p.ScoreBar.alphaCurve = SingleCurve();
		p.ScoreBar.sumTransYCurve = SingleCurve();

		// Ready / Go / time over / last dance signs.
		p.SEScreen = SingleNew<StartEndScreen>("StartEndScreen");
		SingleRenderer(p.SEScreen.gameObject);
		Set(p.SEScreen, "ReadySign", SingleChild("ReadySign", p.SEScreen, true));
		Set(p.SEScreen, "ReadyFBX", SinglePrefabSprite("ReadyFBX"));
		Set(p.SEScreen, "GoSign", SingleChild("GoSign", p.SEScreen, true));
		Set(p.SEScreen, "DiscoFBX", SinglePrefabSprite("DiscoFBX"));
		Set(p.SEScreen, "GameoverSign", SingleChild("GameoverSign", p.SEScreen, true));
		Set(p.SEScreen, "GameOverFBX", SingleChild("GameOverFBX", p.SEScreen, true));
		Set(p.SEScreen, "LastDanceSign", Hidden(SingleChild("LastDanceSign", p.SEScreen, true)));
		Set(p.SEScreen, "LastDanceFBX", SinglePrefabSprite("LastDanceFBX"));
		Set(p.SEScreen, "LastDanceNumber10Sign", Hidden(SingleChild("LastDanceNumber10", p.SEScreen, true)));
		Set(p.SEScreen, "LastDanceNumber1Sign", Hidden(SingleChild("LastDanceNumber1", p.SEScreen, true)));
		Set(p.SEScreen, "LastDanceNumberMats", NamedMaterials("LastDanceNumber", 10));
		GameObject secMore = SingleChild("SecMoreSign", p.SEScreen, true);
		Set(p.SEScreen, "SecMoreSign", secMore);
		Set(p.SEScreen, "SecMoreSecSign", SingleChild("SecMoreSec", secMore, true));
		Set(p.SEScreen, "SecMoreSec10Sign", SingleChild("SecMoreSec10", secMore, true));
		Set(p.SEScreen, "SecMats", NamedMaterials("Sec", 10));
		TextMesh secMoreText = Text("SecMoreText", secMore.transform);
		SingleRenderer(secMoreText.gameObject);
		Hidden(secMoreText.gameObject);
		Set(p.SEScreen, "secMoreText", secMoreText);
		TextMesh originalTimeText = Text("OriginalTimeText", p.SEScreen);
		SingleRenderer(originalTimeText.gameObject);
		Set(p.SEScreen, "originalTimeText", originalTimeText);
		p.SEScreen.finishScaleCurve = SingleCurve();

		p.TimerGage = SingleNew<TTimer>("TimerGage");
		p.TimerGage.seScreen = p.SEScreen;
		p.TimerGage.artChanger = p.ArtChanger;
		Sec3ResumeScreen resume = SinglePrefabSprite("Sec3ResumeScreen").AddComponent<Sec3ResumeScreen>();
		resume.numMats = NamedMaterials("Sec3", 4);
		resume.sec = SingleChild("Sec", resume, true);
		p.TimerGage.sec3ResumePrefab = resume;

		p.PandaFac = SingleNew<PandaScoreFactory>("PandaScoreFactory");
		PandaOnTile scoredPanda = SinglePrefabSprite("PandaScored").AddComponent<PandaOnTile>();
		Set(scoredPanda, "pandaMats", NamedMaterials("PandaScored", 4));
		scoredPanda.acX = SingleCurve();
		scoredPanda.acY = SingleCurve();
		Set(p.PandaFac, "pandaPrefab", scoredPanda);
		p.CableFac = SingleNew<ChainCableFactory>("ChainCableFactory");
		p.CableFac.cablePrefab = SinglePrefabSprite("ChainCable");
		p.ChainNum = SingleNew<ChainNumber>("ChainNumber");
		p.ComboGage = SingleNew<ComboGage>("ComboGage");

		p.Stage = SingleNew<TStage>(stageName);
		Set(p.Stage, "tileFac", p.TileFac);
		Set(p.Stage, "feverGage", p.FeverGage);
		Set(p.Stage, "timerGage", p.TimerGage);
		Set(p.Stage, "spFactory", p.SpFactory);
		return p;
	}

	// --- Helpers for the single-play scenes ---

	// Places a scene made as a prefab, after filling the fields its objects leave empty (the parts made for a
	// field get theirs in the next pass).
	static void SinglePlace(GameObject prefab)
	{
		for (int pass = 0; pass < 4; pass++)
			foreach (MonoBehaviour script in prefab.GetComponentsInChildren<MonoBehaviour>(true))
				PetsWire(script);
		PetsPlace(prefab);
	}

	// Root objects made asleep, woken together by SingleWake so that each Awake sees its fields set.
	static readonly List<GameObject> SingleSleeping = new List<GameObject>();

	static T SingleNew<T>(string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		SingleSleeping.Add(go);
		return go.AddComponent<T>();
	}

	static void SingleWake()
	{
		GameObject[] sleeping = SingleSleeping.ToArray();
		SingleSleeping.Clear();
		foreach (GameObject go in sleeping)
			go.SetActive(true);
	}

	// A child object (with a renderer and its own material when asked).
	static GameObject SingleChild(string name, Component parent, bool renderer)
	{
		return SingleChild(name, parent.gameObject, renderer);
	}

	static GameObject SingleChild(string name, GameObject parent, bool renderer)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		if (renderer)
			SingleRenderer(go);
		return go;
	}

	// A root object of the scene with a renderer.
	static GameObject SingleSprite(string name, Component parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		SingleRenderer(go);
		return go;
	}

	static GameObject SinglePrefabSprite(string name)
	{
		GameObject go = Host.CreatePrefab(name);
		SingleRenderer(go);
		return go;
	}

	static void SingleRenderer(GameObject go)
	{
		go.AddComponent<MeshRenderer>().sharedMaterial = NamedMaterial(go.name);
	}

	// A curve at 1 for the first second (scales and alphas that stay as they are).
	static AnimationCurve SingleCurve()
	{
		return new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f));
	}

	static ParticleManager SingleParticles(string name)
	{
		ParticleManager pm = SingleNew<ParticleManager>(name);
		pm.PE = pm.gameObject.AddComponent<ParticleEmitter>();
		pm.scaleAC = SingleCurve();
		pm.alphaAC = SingleCurve();
		pm.positionAC = SingleCurve();
		return pm;
	}
}
