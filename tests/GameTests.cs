/*
 * Plays the game end to end through Program.Play, which takes a line of input commands and returns
 * the screen text that many assertions read, while GameObject.Find and Engine.All inspect the
 * objects the engine holds. The constructor resets every static value the game and the engine
 * share, sends the console to a StringWriter and calls Scenes.Build, so tests do not see each
 * other's state. Because that state is static, the assembly runs tests one at a time. Sounds are
 * checked by counting the "sound" lines that AudioSource.Play writes to the captured output. Until
 * steps empty frames until a condition holds.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game through the host: its scenes, its input lines and its frame step.
public class GameTests
{
	readonly StringWriter output = new StringWriter();

	/// <summary>
	/// Every value set here is static and outlives a test, so each test starts from the same wave,
	/// tech, difficulty, space-race level, time scale, volume and empty input. The console is
	/// redirected before Scenes.Build, so sounds printed from then on are counted.
	/// </summary>
	public GameTests()
	{
		@global.wave = -1;
		@global.tech = 20;
		@global.timeTarget = 1;
		@global.difficulty = "easy";
		@global.overType = "";
		@global.gameStarted = @global.gameOver = @global.gamePaused = Application.quit = false;
		spacerace.current = 0;
		Time.timeScale = AudioListener.volume = 1;
		System.Console.SetOut(output);
		Input.Set(new string[0], 0, 0);
		InControl.InputDevice.Set(new InControl.InputControlType[0]);
		Scenes.Build();
	}

	static string Play(string line) => Program.Play(line);
	static Transform Find(string name) => GameObject.Find(name).transform;
	static List<Transform> Structures() => Find("lots").Cast<Transform>().SelectMany(lot => lot.Cast<Transform>()).ToList();
	static List<tech_code> Rewards() => Engine.All().Select(g => g.GetComponent<tech_code>()).Where(r => r != null).ToList();
	static List<RawImage> Items(string part = null) => Engine.All().Where(g => g.name == "item").Select(g => (part == null ? g.transform : g.transform.Find(part)).GetComponent<RawImage>()).ToList();
	static Vector3 Facing(string name) => Find(name).rotation * Vector3.forward;
	/// <summary>
	/// The argument is a regular expression matched against every sound line written so far. For
	/// example, "Audio/blast[1-4] " counts any of four clips, and its trailing space keeps longer
	/// names out.
	/// </summary>
	int Count(string sound) => Regex.Matches(output.ToString(), "sound " + sound).Count;

	/// <summary>
	/// Steps one empty frame at a time, checking done before each; the final assert fails the test
	/// if the frames run out first.
	/// </summary>
	static void Until(System.Func<bool> done, int frames = 3000)
	{
		for (int i = 0; i < frames && !done(); i++) Play("");
		Assert.True(done());
	}

	// A meteor sent straight at a point: it lands over it.
	static void SendMeteorAt(Vector3 position)
	{
		GameObject.Find("global").GetComponent<@global>().createMeteor();
		// FromToRotation turns the meteor's local x axis onto the direction from the world origin
		// to the point.
		Find("meteors").GetChild(0).rotation = Quaternion.FromToRotation(Vector3.right, position);
	}

	[Fact]
	public void TitleShowsThePlanetWithThreeCitiesAndFiveForestsWhileTheCameraOrbits()
	{
		Vector3 facing = Facing("cameraHolder");
		Assert.Equal("main | planet defense | easy | hard", Play("wait:30"));
		Assert.Equal(20, Find("lots").childCount);
		Assert.Equal(new[] { "city", "city", "city", "forest", "forest", "forest", "forest", "forest" }, Structures().Select(s => s.name).OrderBy(n => n));
		Assert.NotEqual(facing, Facing("cameraHolder"));
	}

	[Fact]
	public void StartingShowsTheTechCounterAndShopAndHoldingCGivesTenThousand()
	{
		string screen = Play("key:c click:easy");
		Assert.StartsWith("main | tech - 10000 | 10 | 20 | 30 | 200", screen);
		Assert.DoesNotContain("planet defense", screen);
		Assert.Equal(1, Count("Audio/start"));
	}

	[Fact]
	public void HardStartsWithNoTechAndSendsTwoMeteorsAtATime()
	{
		Play("pad:Action2");
		Assert.Equal(0, @global.tech);
		Assert.Equal("hard", @global.difficulty);
		Until(() => Find("meteors").childCount > 0);
		Assert.Equal(2, Find("meteors").childCount);
		Assert.Equal(2, Count("Audio/radar"));
	}

	[Fact]
	public void AWaveSendsMeteorsThatLandWithAShakeASplashABlastAndAPassingCopy()
	{
		Play("click:easy");
		Until(() => Play("").Contains("next wave"), 200);
		Assert.Equal(1, Count("Audio/wave"));
		Until(() => Count("Audio/blast[1-4] ") > 0, 1000);
		Assert.NotEqual(75, Camera.main.fieldOfView);
		Assert.NotNull(GameObject.Find("splash"));
		Transform landed = Find("planet").Cast<Transform>().First(t => t.GetComponent<meteor_collision>() != null);
		Assert.True(landed.GetComponent<meteor_collision>().landed);
		Play("wait:310");
		// A destroyed object converts to false, so this checks that the landed meteor was removed
		// within 310 frames.
		Assert.False(landed);
	}

	[Fact]
	public void ALandedMeteorDestroysTheStructureItTouches()
	{
		Transform target = Structures()[0];
		SendMeteorAt(target.position);
		Until(() => !target, 800);
		Assert.Contains("structure destroyed", Play(""));
		// Eight starting structures less the one destroyed.
		Assert.Equal(7, Structures().Count);
	}

	[Fact]
	public void AMeteorLandingOnTheSpaceBuildingTakesOneLevelAway()
	{
		spacerace.current = 2;
		SendMeteorAt(Find("space").position);
		Until(() => spacerace.current < 2, 800);
		Play("wait:10");
		Assert.Equal(1, spacerace.current);
	}

	[Fact]
	public void TheLastRowOfTheWaveTableRepeatsAndAWaveEndsAfterItsCount()
	{
		@global.wave = 19;
		Until(() => @global.wave == 21, 4000);
		Assert.Equal(10 + 2, Count("Audio/radar"));
	}

	[Fact]
	public void WhenAWavesMeteorsAreDownEachStructurePaysTechThatFliesToTheCounter()
	{
		Play("click:easy");
		Until(() => @global.wave == 1, 4000);
		int reward = Rewards().Sum(r => r.value);
		Assert.True(reward > 0);
		Until(() => Play("").Contains("+"), 200);
		Until(() => Rewards().Count == 0, 400);
		// Tech started at 20, so once every tech_code object is gone the counter is 20 plus the
		// sum of the reward values.
		Assert.Equal(20 + reward, @global.tech);
		Assert.True(Count("Audio/tech") > 0);
	}

	[Theory]
	[InlineData("easy", 2, 10, 20)]
	[InlineData("hard", 5, 20, 30)]
	public void RewardsDependOnTheDifficulty(string difficulty, int forest, int city, int lab)
	{
		Play("key:c click:" + difficulty);
		Play("click:item:3");
		@global.wave = 0;
		Play("");
		var values = new Dictionary<string, int> { { "forest", forest }, { "city", city }, { "lab", lab } };
		// Eight starting structures plus the lab bought with item 3 (the third shop texture is
		// btn_lab) give nine rewards.
		Assert.Equal(9, Rewards().Count);
		Assert.All(Rewards(), r => Assert.Equal(values[r.target.name], r.value));
	}

	[Fact]
	public void TheShopShowsPricesAndTexturesAndDimsWhatCannotBeBought()
	{
		Assert.StartsWith("main | tech - 20 | 10 | 20 | 30 | 200", Play("click:easy"));
		Assert.Equal(new[] { "Textures/btn_forest", "Textures/btn_city", "Textures/btn_lab", "Textures/btn_space" }, Items().Select(i => i.texture.name));
		Assert.Equal(new[] { "Textures/button.a", "Textures/button.b", "Textures/button.x", "Textures/button.y" }, Items("btn").Select(i => i.texture.name));
		// With 20 tech, the prices 10, 20, 30 and 200 leave only the first two affordable, so the
		// others show at alpha 0.25.
		Assert.Equal(new[] { 1, 1, 0.25f, 0.25f }, Items().Select(i => i.color.a));
		@global.tech = 10000;
		spacerace.current = spacerace.total - 1;
		Play("pad:Action4");
		// Action4 buys the last space level, so with 10000 tech only the completed space item
		// stays dimmed.
		Assert.Equal(new[] { 1, 1, 1, 0.25f }, Items().Select(i => i.color.a));
	}

	[Fact]
	public void BuyingAStructureDropsItOntoAFreeLot()
	{
		Play("click:easy");
		Play("click:item:1");
		Assert.Equal(10, @global.tech);
		Transform bought = Structures().Single(s => s.GetComponent<cakeslice.Outline>() != null);
		Assert.Equal("forest", bought.name);
		// A bought structure starts five units above its lot and has dropped to the lot's origin
		// 120 frames later.
		Assert.Equal(5, bought.localPosition.y, 1);
		Play("wait:120");
		Assert.Equal(Vector3.zero, bought.localPosition);
		Play("pad:Action1");
		// Action1 buys a second forest, giving 10 - 10 = 0 tech and 8 + 2 = 10 structures, with
		// one purchase sound each.
		Assert.Equal(0, @global.tech);
		Assert.Equal(10, Structures().Count);
		Assert.Equal(2, Count("Audio/purchase"));
	}

	[Fact]
	public void BuyingFailsWhenTechIsShortWhenNoLotIsFreeAndWhenTheSpaceRaceIsComplete()
	{
		Play("click:hard");
		Assert.Contains("not enough tech", Play("click:item:1"));
		@global.tech = 10000;
		for (int i = 0; i < 12; i++) Play("click:item:1");
		// Eight occupied lots plus twelve bought forests fill all twenty lots, so the thirteenth
		// purchase fails.
		Assert.Contains("not enough room to build", Play("click:item:1"));
		Assert.Equal(2, Count("Audio/error"));
		spacerace.current = spacerace.total;
		Play("click:item:4");
		// The twelve forests cost 12 × 10 = 120; item 4 with the space race complete charges
		// nothing.
		Assert.Equal(10000 - 120, @global.tech);
	}

	[Fact]
	public void BuyingASpaceLevelShowsOneMoreLevelAndRaisesTheProgress()
	{
		Play("key:c click:easy");
		Assert.Contains("| 20%", Play("click:item:4"));
		// 10000 less the 200 that the space level costs.
		Assert.Equal(9800, @global.tech);
		Assert.True(Find("space").Find("level_1").gameObject.active);
		Assert.False(Find("space").Find("level_2").gameObject.active);
		Play("pad:Action4");
		// Each level adds 20 to the shown percentage: 20% after one level and 40% after two.
		Assert.Contains("| 40%", Play(""));
	}

	[Fact]
	public void CompletingTheSpaceRaceWinsInSlowMotion()
	{
		Play("key:c click:easy");
		spacerace.current = spacerace.total - 1;
		Play("click:item:4");
		Assert.Equal(1, Count("Audio/gameFinish"));
		Play("");
		Assert.Null(GameObject.Find("ui"));
		Assert.NotNull(GameObject.Find("particles"));
		Assert.True(Time.timeScale < 1);
		Until(() => Engine.scene == "end_good", 400);
	}

	[Fact]
	public void LosingEveryStructureLosesInSlowMotion()
	{
		Play("click:easy");
		foreach (Transform structure in Structures()) Object.Destroy(structure.gameObject);
		Play("wait:1");
		Assert.Equal(1, Count("Audio/gameOver"));
		Until(() => Engine.scene == "end_bad", 400);
	}

	[Fact]
	public void PauseStopsTimeMutesSoundBlocksBuyingAndLetsTheGameBeQuit()
	{
		Play("click:easy");
		Assert.Contains("pause", Play("key:escape"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, AudioListener.volume);
		Vector3 sun = Facing("sun");
		Play("pad:Action1 wait:10");
		// With timeScale 0 the sun does not turn and Action1 buys nothing, so tech stays at 20.
		Assert.Equal(sun, Facing("sun"));
		Assert.Equal(20, @global.tech);
		Assert.DoesNotContain("pause", Play("key:p"));
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("pause", Play("pad:Command"));
		Play("key:e");
		Assert.True(Application.quit);
	}

	[Fact]
	public void DraggingOrTheSticksTurnThePlanetAndTheCameraWithInertia()
	{
		Play("click:easy wait:300");
		Vector3 planet = Facing("planet"), camera = Facing("cameraHolder");
		Play("pad:LeftStickRight pad:RightStickUp wait:10");
		Assert.True(Vector3.Distance(planet, Facing("planet")) > 0.01f);
		Assert.True(Vector3.Distance(camera, Facing("cameraHolder")) > 0.01f);
		Play("mouse:0:5:0 mouse:1:0:5");
		planet = Facing("planet");
		camera = Facing("cameraHolder");
		// This empty frame comes after the drag and still moves both, which is the inertia being
		// checked.
		Play("");
		Assert.True(Vector3.Distance(planet, Facing("planet")) > 0.01f);
		Assert.True(Vector3.Distance(camera, Facing("cameraHolder")) > 0.01f);
	}

	[Fact]
	public void TheCursorFollowsTheMouseAndShowsWhatTheButtonsDo()
	{
		RawImage cursor = Find("cursor").GetComponent<RawImage>();
		Assert.Equal("Textures/cursor_hand", cursor.texture.name);
		Play("click:easy");
		Assert.Equal("Textures/cursor_default", cursor.texture.name);
		Play("mouse:0:3:4");
		Assert.Equal("Textures/cursor_rotate", cursor.texture.name);
		// The cursor image sits at Input.mousePosition, which moves by each frame's mouse deltas.
		Assert.Equal(Input.mousePosition, cursor.transform.position);
		Play("mouse:1:0:0");
		Assert.Equal("Textures/cursor_move", cursor.texture.name);
		Play("ui");
		Assert.Equal("Textures/cursor_hand", cursor.texture.name);
	}

	[Fact]
	public void AnEndingShowsTheCursorAtNormalTimeSlidesItsTextInAndQuits()
	{
		Time.timeScale = 0.1f;
		SceneManager.LoadScene("end_bad");
		Assert.Equal("end_bad | the planet is lost", Play(""));
		Play("");
		// The ending shows the cursor and sets the 0.1 time scale back to 1.
		Assert.True(Cursor.visible);
		Assert.Equal(1, Time.timeScale);
		// After its first frames the text is at y 100; 62 frames later it sits at (400, 300), the
		// centre of the 800x600 screen.
		Assert.Equal(100, Find("text").position.y, 0);
		Play("wait:62");
		Assert.Equal(new Vector3(400, 300, 0), Find("text").position);
		Play("key:escape");
		Assert.True(Application.quit);
	}

	[Fact]
	public void PlaySoundPicksOneOfAListAndRemovesItsObjectWhenTheClipEnds()
	{
		_sound.playSound("Audio/a,Audio/b", new Hashtable { { "volume", 0.3f }, { "pitchOffset", true } });
		Match sound = Regex.Match(output.ToString(), @"^sound Audio/[ab] volume 0\.3 pitch ([\d.]+)");
		// pitchOffset gives a pitch within 0.1 of 1.
		Assert.InRange(float.Parse(sound.Groups[1].Value), 0.9f, 1.1f);
		// Placeholder clips last one second and a frame is 1/60 s, so the sound object is still
		// there after 58 frames and gone after 60.
		Play("wait:58");
		Assert.NotNull(GameObject.Find("Audio/a") ?? GameObject.Find("Audio/b"));
		Play("wait:2");
		Assert.Null(GameObject.Find("Audio/a") ?? GameObject.Find("Audio/b"));
	}

	[Fact]
	public void SceneComponentsBobRotateLookGrowAndRemove()
	{
		Play("wait:59");
		Assert.Equal(460, Find("title").position.y, 1);
		Play("wait:59");
		Assert.Equal(450, Find("title").position.y, 1);
		Vector3 sun = Find("sun").eulerAngles;
		Play("wait:59");
		Assert.Equal(10, Find("sun").eulerAngles.y - sun.y, 1);
		Vector3 toPlanet = (Vector3.zero - Camera.main.transform.position) / Vector3.Distance(Vector3.zero, Camera.main.transform.position);
		Assert.True(Vector3.Distance(toPlanet, Facing("Main Camera")) < 0.001f);
		GameObject.Find("global").GetComponent<@global>().nextWave();
		Play("");
		Assert.True(Find("next_wave").localScale.x < 0.5f);
		Play("wait:62");
		// The wave banner grows from under half size to full scale and is removed 60 frames later.
		Assert.Equal(new Vector3(1, 1, 1), Find("next_wave").localScale);
		Play("wait:60");
		Assert.Null(GameObject.Find("next_wave"));
	}
}
