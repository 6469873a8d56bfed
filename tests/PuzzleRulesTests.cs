using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The puzzle's rules, played on GameScene through the stage's own chain calls and the engine's clicks.
public class PuzzleRulesTests
{
	// A chain of three same tiles pops: the chain score of the base data; when no tile of its colour is left
	// beside it, it is perfect: the perfect rule on the score, one perfect more, the fever gauge's perfect rate.
	// A chain longer than ten tiles scores its own row too.
	[Fact]
	public void AChainPopsAndScoresByTheChainScoreAndPerfectRules()
	{
		SinglePlay.StartGameScene();
		// Rows are painted top first, so "11123" is row 4 and the chain (0,4),(1,4),(2,4) is three
		// 1s.
		SinglePlay.Paint(
			"11123",
			"44523",
			"55543",
			"23412",
			"34231");
		// (2,4) holds a 1 and (3,4) a 2.
		Assert.False(SinglePlay.At(2, 4).IsChainable(SinglePlay.At(3, 4)), "another colour does not chain");
		Assert.False(SinglePlay.At(0, 4).IsChainable(SinglePlay.At(2, 4)), "a tile two away does not chain");
		int basic = DiscoPandaGamePlatform.GetChainBasicScore(3);
		Assert.True(basic > 0, "the base data has a score for a chain of three");

		// Perfect: no 1 is left beside the chain.
		float fever = FeverGage.GetInstance().fevers;
		SinglePlay.Chain(0, 4, 1, 4, 2, 4);
		// Plus adds the perfect bonus to the chain score; any other operator multiplies by it.
		int perfectScore = DiscoPandaGamePlatform.NomalMode_PerfectOperator == OPERATOR.Plus
			? basic + (int)DiscoPandaGamePlatform.NomalMode_PerfectScoreBonus
			: basic * (int)DiscoPandaGamePlatform.NomalMode_PerfectScoreBonus;
		Assert.Equal(perfectScore, ScoreBar.score);
		Assert.True(ScoreBar.score > basic, "the perfect bonus adds score");
		Assert.Equal(1, SinglePlay.Tiles.perfectSign.perfectCounter);
		// Each of the three tiles adds the perfect rate to the gauge.
		Assert.Equal(fever + 3 * DiscoPandaGamePlatform.NomalMode_PerfectGageIncreaseAmount, FeverGage.GetInstance().fevers, 0);
		SinglePlay.Settle();
		// Once settled, the board is full again with all 25 tiles.
		Assert.Equal(25, SinglePlay.Tiles.GetTileAsPattern(TilePattern.All).Count);

		// Not perfect: the 5 at (2, 2) is left beside it.
		fever = FeverGage.GetInstance().fevers;
		// All three tiles are 5s. (2,2) is also a 5 and stays, so this chain is not perfect.
		SinglePlay.Chain(0, 2, 1, 2, 2, 3);
		// Scores add up over the game: the perfect chain's score plus a plain chain of three.
		Assert.Equal(perfectScore + basic, ScoreBar.score);
		Assert.Equal(1, SinglePlay.Tiles.perfectSign.perfectCounter);
		Assert.Equal(fever + 3 * DiscoPandaGamePlatform.NomalMode_GageIncreaseAmount, FeverGage.GetInstance().fevers, 0);

		// Twelve tiles, not perfect: the 1 at (2, 2) is left beside them.
		SinglePlay.Settle();
		// Twelve 1s: row 4, then row 3 back to the left, then (0,2) and (1,2).
		SinglePlay.Paint(
			"11111",
			"11111",
			"11123",
			"23412",
			"34231");
		SinglePlay.Chain(0, 4, 1, 4, 2, 4, 3, 4, 4, 4, 4, 3, 3, 3, 2, 3, 1, 3, 0, 3, 0, 2, 1, 2);
		int twelve = DiscoPandaGamePlatform.GetChainBasicScore(12);
		Assert.True(twelve > DiscoPandaGamePlatform.GetChainBasicScore(10), "the base data scores a chain of twelve above one of ten");
		// Being not perfect, the twelve-tile chain adds only its own row's score.
		Assert.Equal(perfectScore + basic + twelve, ScoreBar.score);
	}

	// A perfect chain over the whole board fills the fever gauge: fever mode starts (fever board, pattern
	// colours); the gauge runs down while it lasts, and the first pop after it is empty ends it.
	[Fact]
	public void FeverFillsRunsDownAndEndsWithThePopAfterItEmpties()
	{
		SinglePlay.StartGameScene();
		SinglePlay.WholeBoardChain();
		FeverGage gage = FeverGage.GetInstance();
		Assert.True(gage.IsInFeverMode(), "fever mode on");
		Renderer board = GameObject.Find("BlockBoard").renderer;
		// The board's material is BlockBoard1 during fever and BlockBoard0 otherwise.
		Assert.Equal("BlockBoard1", board.sharedMaterial.name);

		SinglePlay.Settle();
		// The gauge is read after settling, so the drop measured next happens during fever alone.
		float full = gage.fevers;
		Host.RunFrames(60);
		// Over these 60 frames the gauge falls by the decrease speed times its multiplier, checked
		// to one decimal place.
		Assert.Equal(full - DiscoPandaGamePlatform.FeverMode_GageDecreaseSpeed * gage.GageDecreaseMult, gage.fevers, 1);
		Assert.True(Host.RunUntil(() => gage.fevers <= 0, 60 * 60), "the gauge empties");
		Assert.True(gage.IsInFeverMode(), "fever lasts until the next pop");

		SinglePlay.Settle();
		// Any chain works here; it only needs to pop once after the gauge is empty.
		SinglePlay.Chain(SinglePlay.SameColourPair());
		Assert.False(gage.IsInFeverMode(), "fever mode off");
		Assert.Equal("BlockBoard0", board.sharedMaterial.name);
	}

	// A chain that meets an in-game condition of the base data turns a tile into the condition's special block:
	// more than four tiles make a pattern block, four do not (neither chain is perfect).
	[Fact]
	public void AChainMeetingAnInGameConditionMakesItsSpecialBlock()
	{
		SinglePlay.StartGameScene();
		// The four 1s at the top leave the 1 at (4,3) beside them, and the five 1s in row 1 leave
		// the 1 at (2,0), so neither chain is perfect.
		SinglePlay.Paint(
			"11112",
			"34251",
			"23423",
			"11111",
			"45145");
		SinglePlay.Chain(0, 4, 1, 4, 2, 4, 3, 4);
		SinglePlay.Settle();
		// Four tiles are not enough for a special block.
		Assert.Equal(0, SinglePlay.Tiles.HowManySpecialBlocksAreActive());
		SinglePlay.Chain(0, 1, 1, 1, 2, 1, 3, 1, 4, 1);
		SinglePlay.Settle();
		Assert.Equal(1, SinglePlay.Tiles.HowManySpecialBlocksAreActive(SpecialType.Pattern));
		Assert.Equal(1, SinglePlay.Tiles.HowManySpecialBlocksAreActive());
	}

	// Colour bombs pop alone with a tap: the second and third most common colours turn into the most common
	// one; the half bomb turns the second only.
	[Fact]
	public void ColourBombsTurnTheNextColoursIntoTheMostCommon()
	{
		SinglePlay.StartGameScene();
		// This board has twelve 1s, seven 2s, four 3s, one 4 and one 5, so 1 is the most common,
		// then 2, then 3.
		string[] board = { "11111", "11111", "12222", "22233", "33451" };
		SinglePlay.Paint(board);
		SinglePlay.At(3, 0).SetType(Tile.Type.NoChange, SpecialType.TypeBomb);
		SinglePlay.Tap(SinglePlay.At(3, 0).gameObject);
		SinglePlay.Settle();
		Assert.Equal(0, SinglePlay.Count(Tile.Type.Normal2));
		Assert.Equal(0, SinglePlay.Count(Tile.Type.Normal3));

		SinglePlay.Paint(board);
		SinglePlay.At(3, 0).SetType(Tile.Type.NoChange, SpecialType.TypeBombHalf);
		SinglePlay.Tap(SinglePlay.At(3, 0).gameObject);
		SinglePlay.Settle();
		Assert.Equal(0, SinglePlay.Count(Tile.Type.Normal2));
		// The half bomb leaves the four 3s. Refilled tiles may add more, hence at least four.
		Assert.True(SinglePlay.Count(Tile.Type.Normal3) >= 4, "the third colour stays");
	}

	// A pattern block popped in a chain repaints the board in two colours, one of them in a pattern; the half pattern
	// block (a tap) paints only its pattern in one colour, the rest keeps its colours. Either pattern may be the whole square.
	[Fact]
	public void PatternBlocksRepaintTheBoardInAPattern()
	{
		SinglePlay.StartGameScene();
		// The chain (0,4),(1,4) joins two 2s, one of them the pattern block.
		string[] board = { "22345", "34523", "45234", "52345", "23452" };
		SinglePlay.Paint(board);
		SinglePlay.At(0, 4).SetType(Tile.Type.NoChange, SpecialType.Pattern);
		SinglePlay.Chain(0, 4, 1, 4);
		SinglePlay.Settle();
		Assert.True(SinglePlay.Count(Tile.Type.Normal1) > 0, "the pattern painted");
		// All 25 tiles are one of the two colours.
		Assert.Equal(25, SinglePlay.Count(Tile.Type.Normal1) + SinglePlay.Count(Tile.Type.Normal2));

		SinglePlay.Paint(board);
		SinglePlay.At(2, 2).SetType(Tile.Type.NoChange, SpecialType.PatternHalf);
		SinglePlay.Tap(SinglePlay.At(2, 2).gameObject);
		SinglePlay.Settle();
		Assert.True(SinglePlay.Count(Tile.Type.Normal1) > 0, "the pattern painted");
		for (int y = 0; y < 5; y++)
			for (int x = 0; x < 5; x++)
				if (x != 2)	// the tapped tile's column falls
					Assert.True(SinglePlay.At(x, y).type == Tile.Type.Normal1 || SinglePlay.At(x, y).type == (Tile.Type)(board[4 - y][x] - '1'), "the rest kept");
	}

	// Stars in a chain multiply its score: x2 and x4.
	[Fact]
	public void StarsMultiplyTheChainScore()
	{
		SinglePlay.StartGameScene();
		// The chain leaves the 5 at (2,2) beside it, so no perfect bonus adds to the multiplied
		// score.
		string[] board = { "11123", "44523", "55543", "23412", "34231" };
		int basic = DiscoPandaGamePlatform.GetChainBasicScore(3);
		SinglePlay.Paint(board);
		SinglePlay.At(0, 2).SetType(Tile.Type.NoChange, SpecialType.Star);
		SinglePlay.Chain(0, 2, 1, 2, 2, 3);
		SinglePlay.Settle();
		Assert.Equal(2 * basic, ScoreBar.score);

		SinglePlay.Paint(board);
		SinglePlay.At(0, 2).SetType(Tile.Type.NoChange, SpecialType.StarX4);
		SinglePlay.Chain(0, 2, 1, 2, 2, 3);
		SinglePlay.Settle();
		// The scores add up: the x2 chain, then the x4 chain.
		Assert.Equal(2 * basic + 4 * basic, ScoreBar.score);
	}

	// A bomb in a chain of up to four pops the tiles next to it (the chain's score, then the bomb's pop scored
	// as a chain of the tiles it took).
	[Fact]
	public void ABombPopsTheTilesNextToIt()
	{
		SinglePlay.StartGameScene();
		SinglePlay.Paint("11123", "44523", "55543", "23412", "34231");
		// The bomb sits inside a chain of three that is not perfect.
		SinglePlay.At(1, 2).SetType(Tile.Type.NoChange, SpecialType.Bomb);
		SinglePlay.Chain(0, 2, 1, 2, 2, 3);
		// The bomb's pop goes on after the chain, so frames run before settling.
		Host.RunFrames(40);
		SinglePlay.Settle();
		// Here the bomb's pop takes five tiles and is scored as a chain of five.
		Assert.Equal(DiscoPandaGamePlatform.GetChainBasicScore(3) + DiscoPandaGamePlatform.GetChainBasicScore(5), ScoreBar.score);
	}

	// Time up: input stops; the last dance's sign and its numbers, hidden until then, show; one tile pops for each
	// perfect of the game, the n-th with the base data's bonus for n perfects; then the game ends and the result loads.
	[Fact]
	public void TimeUpEndsInputThenTheLastDanceBlowsOneTilePerPerfect()
	{
		SinglePlay.StartGameScene();
		Transform seScreen = TimerGage.GetInstance().seScreen.transform;
		Renderer[] lastDance = new[] { "LastDanceSign", "LastDanceNumber10", "LastDanceNumber1", "SecMoreSign/SecMoreText" }
			.Select(n => seScreen.Find(n).renderer).ToArray();
		Assert.DoesNotContain(lastDance, r => r.enabled);
		string[] board = { "11123", "44523", "55543", "23412", "34231" };
		// Two perfect chains give the last dance two tiles to pop.
		for (int i = 0; i < 2; i++)
		{
			SinglePlay.Paint(board);
			SinglePlay.Chain(0, 4, 1, 4, 2, 4);
			SinglePlay.Settle();
		}
		Assert.Equal(2, SinglePlay.Tiles.perfectSign.perfectCounter);
		int score = ScoreBar.score;

		Assert.True(Host.RunUntil(() => SinglePlay.Status == StageStatus.Void, 70 * 60), "time up stops the play");
		Assert.False(GameObject.Find("PauseButton").collider.enabled, "no pause after time up");
		Assert.True(Host.RunUntil(() => lastDance.Take(3).All(r => r.enabled), 20 * 60), "the last dance shows its sign");
		Assert.False(lastDance[3].enabled, "no extra seconds were counted");
		Assert.True(Host.RunUntil(() => SinglePlay.Status == StageStatus.Finished, 20 * 60), "the last dance ends");
		// With two perfects, the bonuses for one perfect and for two perfects are both added.
		int bonus = 0;
		foreach (PERFECTBONUSINFO info in DiscoPandaGamePlatform.perfectBonusData)
			if (info.numOfPerfect == 1 || info.numOfPerfect == 2)
				bonus += info.bonusScore;
		Assert.Equal(score + bonus, ScoreBar.score);
		Assert.Equal(ScoreBar.score, GameManager.lastPlayPoint);
		// The perfect count is used up by the last dance.
		Assert.Equal(0, SinglePlay.Tiles.perfectSign.perfectCounter);
		Assert.True(Game.RunUntilScene("GameResult", 300), "the result loads");
	}

	// Pause: the clock stops while the pause window is open; its resume button closes it and the clock runs on.
	[Fact]
	public void PauseStopsTheClockUntilTheWindowCloses()
	{
		SinglePlay.StartGameScene();
		TimerGage timer = TimerGage.GetInstance();
		SinglePlay.Tap(GameObject.Find("PauseButton"));
		// Pausing sets the time scale to 0.
		Assert.Equal(0f, Time.timeScale);
		float paused = timer.time;
		Host.RunFrames(60);
		Assert.Equal(paused, timer.time);
		SinglePlay.Tap(GameObject.Find("ButtonResume"));
		Host.RunFrames(60);
		Assert.Equal(1f, Time.timeScale);
		// The clock counts down; after 60 frames at normal speed it must have dropped by more than
		// 0.9.
		Assert.True(timer.time < paused - 0.9f, "the clock runs again");
	}
}

// Plays GameScene for the tests: starts it on the base data, paints the board, drags chains.
static class SinglePlay
{
	/// <summary>
	/// Covers the private members the tests read and call through reflection.
	/// </summary>
	const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

	// The scene's stage: StageManager (or a kind of it) or StageManagerTutorial.
	public static MonoBehaviour Stage
	{
		get
		{
			// FindObjectOfType also finds subclasses; the tutorial stage is tried only when no
			// StageManager exists.
			StageManager stage = UnityEngine.Object.FindObjectOfType<StageManager>();
			if (stage != null)
				return stage;
			return UnityEngine.Object.FindObjectOfType<StageManagerTutorial>();
		}
	}

	public static TileFactory Tiles { get { return TileFactory.GetInstance(); } }

	public static StageStatus Status
	{
		// Reads the private "status" field by name, so renaming it breaks every test that uses
		// this.
		get { return (StageStatus)Stage.GetType().GetField("status", Any).GetValue(Stage); }
	}

	// The tile at column x, row y (row 0 at the bottom).
	public static Tile At(int x, int y)
	{
		List<Tile> tiles = (List<Tile>)typeof(TileFactory).GetField("tiles", Any).GetValue(Tiles);
		// Tiles are stored row by row from the bottom, so a tile's index is x + y * tileNumX.
		return tiles[x + y * Tiles.tileNumX];
	}

	// A fresh engine on the base data, GameScene loaded and played until the board is full and the timer runs.
	public static void StartGameScene()
	{
		Game.Boot();
		// The base data is loaded before the scene, so its scores and rates are in place when play
		// starts.
		IXNEBEX.DataIOManager.LoadBaseAll();
		Game.LoadScene("GameScene");
		Assert.True(Host.RunUntil(() => Status == StageStatus.Idle && !Tiles.falling && TimerGage.GetInstance().enabled, 600), "the board fills and the timer starts");
	}

	// Runs frames until the board is full again and the stage takes input.
	public static void Settle()
	{
		// A special pop still running keeps the board from counting as settled.
		Assert.True(Host.RunUntil(() => Status == StageStatus.Idle && !Tiles.falling && !SpecialPopFactory.GetInstance().IsThereSpecialPop(), 300), "the board settles");
		Host.RunFrames(20);
	}

	// Two neighbouring tiles of one colour, as (x0, y0, x1, y1).
	public static int[] SameColourPair()
	{
		// Looks right, up and up-right from each tile; throws if no such pair exists.
		for (int y = 0; y < 5; y++)
			for (int x = 0; x < 5; x++)
				for (int dx = 0; dx <= 1; dx++)
					for (int dy = 0; dy <= 1; dy++)
						if ((dx != 0 || dy != 0) && x + dx < 5 && y + dy < 5 && At(x + dx, y + dy).IsChainable(At(x, y)))
							return new[] { x, y, x + dx, y + dy };
		throw new InvalidOperationException("no two neighbouring tiles of one colour");
	}

	// A tap on the tile (the engine's click: down, then up the next frame).
	public static void Tap(GameObject tile)
	{
		Host.Click(tile);
		Host.RunFrames(3);
	}

	public static int Count(Tile.Type type)
	{
		return Tiles.GetTileAsPattern(TilePattern.All).FindAll(t => t.type == type).Count;
	}

	// Sets the board's colours: one string a row, top row first, '1'..'5' for Normal1..Normal5.
	public static void Paint(params string[] rows)
	{
		for (int r = 0; r < rows.Length; r++)
			for (int x = 0; x < rows[r].Length; x++)
				At(x, rows.Length - 1 - r).SetType((Tile.Type)(rows[r][x] - '1'), SpecialType.None, true);
	}

	// Paints the whole board in one colour and drags one chain through all of it, row by row (a perfect chain).
	public static void WholeBoardChain()
	{
		Paint("11111", "11111", "11111", "11111", "11111");
		List<int> snake = new List<int>();
		for (int y = 0; y < 5; y++)
			for (int i = 0; i < 5; i++)
			{
				// Even rows run left to right and odd rows right to left, so every step moves to a
				// neighbour: 25 tiles, 50 numbers.
				snake.Add(y % 2 == 0 ? i : 4 - i);
				snake.Add(y);
			}
		Chain(snake.ToArray());
	}

	// Drags a chain through the tiles at (x0, y0, x1, y1, ...): the pointer goes down on the first (the
	// engine's click), the stage takes each next tile as its drag does, and the pointer comes up.
	public static void Chain(params int[] xy)
	{
		Tile first = At(xy[0], xy[1]);
		Host.Click(first.gameObject);
		// One frame lets the stage register the first tile before the drag adds more.
		Host.RunFrame();
		Tile last = first;
		for (int i = 2; i < xy.Length; i += 2)
		{
			Tile next = At(xy[i], xy[i + 1]);
			// Each tile must chain with the one before, so a wrongly painted board fails here
			// instead of inside the stage.
			Assert.True(next.IsChainable(last), "chainable at " + xy[i] + "," + xy[i + 1]);
			// Calls the stage's private MoreTileSelected, as the drag would.
			Stage.GetType().GetMethod("MoreTileSelected", Any).Invoke(Stage, new object[] { next });
			last = next;
		}
		Host.RunFrames(3);
	}
}
