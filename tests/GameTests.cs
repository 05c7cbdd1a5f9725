/*
 * Drives the game end to end through Host.Command, the same text commands example/ reads, and
 * checks the scene, the GameManager and User fields, label texts and the captured console lines
 * after each run of frames. Helper methods start a round, steer the bird by dragging and step
 * until a condition holds, so each test reads as a script of taps and waits. The lower tests call
 * AniMgr, ColMgr, Global, User, UIButton and LanguageSelection directly on small hand-made
 * objects. Every test relies on the engine's static state that BuildScene and Engine.Clear reset,
 * and on the PlayerPrefs file being deleted first.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The tests share the stand-in's statics, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh scene, as example/ builds it, and fresh PlayerPrefs; what the
/// stand-ins print is captured.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Collects everything written to Console for the whole test, so assertions can search earlier
	/// lines as well as the latest.
	/// </summary>
	readonly StringWriter m_Out = new StringWriter();
	/// <summary>
	/// The bird's m_fY at the moment StartRound pressed; DragTo measures every later finger move
	/// from it.
	/// </summary>
	float m_fGrabY;

	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before every one of them.
	/// </summary>
	public GameTests()
	{
		Console.SetOut(m_Out);
		// File.Delete does not throw when the file is absent, so a test that saved nothing leaves
		// the next one unaffected.
		File.Delete(PlayerPrefs.path);
		// BuildScene calls Engine.Clear first, which destroys the previous test's objects and
		// resets time, input, GUI boxes and the quit flag.
		Host.BuildScene();
	}

	// What the stand-ins printed, with Unix line ends.
	string Printed { get { return m_Out.ToString().Replace("\r", ""); } }

	static void Run(params string[] lines) { foreach (string l in lines) Host.Command(l); }
	static GameManager Gm { get { return GameManager.g_GameMgr; } }
	/// <summary>
	/// GameObject.Find skips inactive objects, so this throws a NullReferenceException when the
	/// named object is inactive or absent.
	/// </summary>
	static Transform Get(string name) { return GameObject.Find(name).transform; }
	static string TextureOf(string name) { return GameObject.Find(name).GetComponent<Renderer>().material.mainTexture.name; }
	static string Label(GameObject go) { return go.GetComponent<UILabel>().text; }
	/// <summary>
	/// Wall prefabs are removed from Engine.objects when made, so only spawned "(Clone)" walls are
	/// counted.
	/// </summary>
	static int Walls() { return Engine.objects.Count(g => g.name.StartsWith("Wall")); }

	// Play, then the tap that starts the round; the finger stays down on the bird.
	void StartRound()
	{
		// The first wait lets Start run before the click; the press at x 144 is the middle of the
		// 288-wide screen.
		Run("wait 1", "click SetReady", "wait 1", "down 144 200", "wait 1");
		m_fGrabY = User.g_User.m_fY;
	}

	// Holds the bird in the middle of the first pair's 90-high gap until the pair has passed.
	void PassFirstWall()
	{
		StartRound();
		// The first pair spawns 200 frames after the round starts (see the spawn test), so after
		// 202 frames its gap height is known.
		Run("wait 202");
		DragTo(Gm.m_fWallY - 205);
		WaitFor(() => Gm.m_iGameScore == 1872, 60);
	}

	/// <summary>
	/// With orthographicSize 256 on a 512-high screen one pixel is one world unit, so the finger
	/// goes to 200 plus the wanted offset from the grab height; for grab 300 and y 100 the move is
	/// to screen y 0.
	/// </summary>
	void DragTo(float y) { Run("move 144 " + (int)Math.Round(200 + y - m_fGrabY), "wait 1"); }

	int WaitFor(Func<bool> done, int max)
	{
		// The condition is checked after each frame, and the returned count is the first frame on
		// which it held, from 1 to max.
		for (int i = 1; i <= max; i++) { Run("wait 1"); if (done()) return i; }
		throw new Exception("not reached in " + max + " frames");
	}

	[Fact]
	public void LaunchShowsTitleBestAndIdleBird()
	{
		// m_iBestScore reads back 1878, the stored value as it is.
		PlayerPrefs.SetInt("BestScore", 1871 + 7);
		Run("wait 1");
		Assert.True(Gm.m_pTitle.activeSelf);
		Assert.False(Gm.m_pReady.activeSelf || Gm.m_pGameOver.activeSelf || Gm.m_pGameScore.activeSelf);
		Assert.Equal(1878, Gm.m_iBestScore);
		float y = Get("Player").position.y;
		// The bird's height changes on the title screen with no input.
		Run("wait 4");
		Assert.NotEqual(y, Get("Player").position.y);
		Assert.StartsWith("img/bird0/", TextureOf("Player"));
		Assert.Contains("play games: connecting", Printed);
	}

	[Fact]
	public void PlayShowsReadyWithRandomBirdAndBackground()
	{
		Run("wait 1", "click SetReady", "wait 1");
		Assert.Equal(1, Gm.m_iGameSun);
		Assert.True(Gm.m_pReady.activeSelf);
		Assert.Matches("^img/bird[012]/[012]$", TextureOf("Player"));
		Assert.Equal("0", Label(Gm.m_pGameScore));
		Assert.Matches("^bg[12]$", TextureOf("Bg0"));
		Assert.Equal(TextureOf("Bg0"), TextureOf("Bg1"));
	}

	[Fact]
	public void TapStartsRoundDragMovesBirdAndWallsSpawnAndScroll()
	{
		Run("wait 1");
		// After one frame from x 0 the ground has moved 5 left and the background 1.5.
		Assert.Equal(-5, Get("Land0").position.x);
		Assert.Equal(-1.5f, Get("Bg0").position.x);
		StartRound();
		Assert.Equal(2, Gm.m_iGameSun);
		Assert.True(Gm.m_pGameScore.activeSelf);
		Assert.False(Gm.m_pTitle.activeSelf || Gm.m_pReady.activeSelf);
		Run("move 144 230", "wait 1");
		Assert.Equal(m_fGrabY + 30, User.g_User.m_fY, 3);
		Run("move 144 700", "wait 1");
		// A finger at screen y 700 leaves the bird at 540, not higher.
		Assert.Equal(540, User.g_User.m_fY);
		Run("wait 199");
		Assert.Equal(0, Walls());
		Run("wait 1");
		// Two frames apart the clones differ by 5 in x, the ground's scroll per frame.
		Assert.Equal(172, Get("WallUp(Clone)").position.x);
		Run("wait 1");
		Assert.Equal(167, Get("WallDown(Clone)").position.x);
	}

	[Fact]
	public void PassedWallScoresCoinAndLabelNextFrame()
	{
		PassFirstWall();
		Assert.Contains("sound: sfx_coin", Printed);
		// The coin sound plays on the scoring frame, but the label only shows the new value one
		// frame later; it reads 1 while m_iGameScore is 1872.
		Assert.Equal("0", Label(Gm.m_pGameScore));
		Run("wait 1");
		Assert.Equal("1", Label(Gm.m_pGameScore));
	}

	[Fact]
	public void GroundDeathFlashesThenShowsResultAndSavesNewBest()
	{
		PassFirstWall();
		DragTo(100);
		// Dragging toward 100 stops the bird at 223.
		Assert.Equal(223, User.g_User.m_fY);
		Assert.True(Gm.m_pWhite.activeSelf);
		Assert.False(Gm.m_pGameScore.activeSelf);
		Assert.EndsWith("sound: sfx_hit\n", Printed);
		float x = Get("Land0").position.x;
		WaitFor(() => !Gm.m_pWhite.activeSelf, 8);
		Assert.Contains("sound: sfx_die\nad: shown", Printed);
		// The ground no longer scrolls once the bird has died.
		Assert.Equal(x, Get("Land0").position.x);
		// The result panel appears 120 to 122 frames after the white flash ends.
		Assert.InRange(WaitFor(() => Gm.m_pGameOver.activeSelf, 122), 120, 122);
		Run("wait 1");
		Assert.True(Gm.m_pNewMark.activeSelf);
		Assert.Equal("1", Label(Gm.m_pResultGameScore));
		Assert.Equal("1", Label(Gm.m_pResultBestScore));
		// Rebuilding the scene keeps the PlayerPrefs file, so this checks that the best score was
		// saved and read back at launch.
		Host.BuildScene();
		Run("wait 1");
		Assert.Equal(1872, Gm.m_iBestScore);
	}

	[Fact]
	public void WallHitEndsRoundAndEqualScoreShowsNoNewMarkAndSavesNothing()
	{
		StartRound();
		// Height 530 is above the gap the first pair gets, so the bird meets a wall rather than
		// the ground.
		DragTo(530);
		Run("wait 200");
		WaitFor(() => User.g_User.m_bDeadFlag, 60);
		Assert.Contains("sound: sfx_hit", Printed);
		float y = User.g_User.m_fY;
		WaitFor(() => Gm.m_pGameOver.activeSelf, 130);
		Run("wait 1");
		// After the hit the bird keeps falling until the result panel shows.
		Assert.True(User.g_User.m_fY < y);
		Assert.False(Gm.m_pNewMark.activeSelf);
		Assert.Equal("0", Label(Gm.m_pResultBestScore));
		// The score equals the zero best of a fresh launch, so no PlayerPrefs file may appear.
		Assert.False(File.Exists(PlayerPrefs.path));
	}

	[Fact]
	public void RetryStartsNewReadyWithoutWallsAndResetGoesHome()
	{
		StartRound();
		Run("wait 205");
		DragTo(100);
		WaitFor(() => Gm.m_pGameOver.activeSelf, 130);
		// The dead round's two walls are still present while the result shows; SetReady must
		// remove them.
		Assert.Equal(2, Walls());
		Run("click SetReady", "wait 1");
		Assert.Equal(1, Gm.m_iGameSun);
		Assert.Equal(0, Walls());
		Assert.False(Gm.m_pGameOver.activeSelf);
		Assert.True(Gm.m_pReady.activeSelf);
		Assert.False(User.g_User.m_bDeadFlag);
		Run("click Reset", "wait 1");
		Assert.Equal(0, Gm.m_iGameSun);
		Assert.True(Gm.m_pTitle.activeSelf);
		Assert.False(Gm.m_pReady.activeSelf);
	}

	[Fact]
	public void LeaderboardOpensAndSubmitsBestWithoutOffset()
	{
		Run("wait 1");
		Gm.m_iBestScore = 1871 + 9;
		Run("click ShowRank");
		Assert.Contains("play games: signed in\nplay games: leaderboard YOUR_LEADERBOARD_ID", Printed);
		Run("click ShowRankforScore");
		// The board receives 9 for a best of 1880, and the second click also opens the board
		// showing that best.
		Assert.Contains("play games: submitted 9 to YOUR_LEADERBOARD_ID\nplay games: leaderboard YOUR_LEADERBOARD_ID, best 9", Printed);
	}

	[Fact]
	public void CommingSoonBoxShowsAtCentreForOneAndAHalfSeconds()
	{
		Run("wait 60", "click ShowCommingSoon", "wait 1");
		(Rect r, string text) = Assert.Single(GUI.boxes);
		// The box sits at (144, 256), the centre of the 288x512 screen.
		Assert.Equal((144f, 256f, "Comming Soon"), (r.x, r.y, text));
		Run("wait 88");
		Assert.Single(GUI.boxes);
		Run("wait 3");
		// The box is still drawn 89 frames after the click and gone by frame 92, about 1.5 s at 60
		// frames a second.
		Assert.Empty(GUI.boxes);
	}

	[Fact]
	public void EscapeQuits()
	{
		Run("wait 1", "key Escape", "wait 1");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void SendScorePostsNickAndScoreToServer()
	{
		// Binding port 0 makes the OS pick a free loopback port; the listener is stopped so
		// ScoreServer can take that port.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		Environment.SetEnvironmentVariable("SCORE_PORT", ((IPEndPoint)free.LocalEndpoint).Port.ToString());
		free.Stop();
		Run("wait 1", "send bob 7");
		Assert.Contains("score server: NickName=bob Score=7", Printed);
	}

	static void WriteResource(string name, params short[] values)
	{
		// BitConverter writes in the machine's byte order, which matches Parse.GetShort's
		// low-byte-first reading on a little-endian machine.
		File.WriteAllBytes(Path.Combine(Application.dataPath, "Resources", name + ".bytes"), values.SelectMany(BitConverter.GetBytes).ToArray());
	}

	[Fact]
	public void AniMgrLoopsPlaysOnceAndDraws()
	{
		// One row of three cells: images 0 1 2, Ani_Last 3 (the cell count), offsets (JX, JX2, JY), no hold time.
		WriteResource("t_ani", 1, 3, 0, 1, 2, 3, 1, 0, 2, 3, 0, 4, 5, 0, 6, 0, 0, 0);
		AniMgr ani = new AniMgr();
		ani.AniLoad("t_ani", "bird0");
		int[] seen = Enumerable.Range(0, 6).Select(i => { ani._Ani(0); return ani.GetNow_Motion(); }).ToArray();
		// Six _Ani calls show each later cell for two calls before wrapping back to cell 0.
		Assert.Equal(new[] { 0, 1, 1, 2, 2, 0 }, seen);
		ani._Ani(0);
		ani._Ani(0);
		Assert.Equal((3, 4), (ani.GetJX(), ani.GetJY()));
		Transform t = new GameObject("t").transform;
		Material m = new Material();
		ani.Draw(10, 20, 1, m, t);
		// Draw adds the cell offsets to the given position, 10+3 and 20+4.
		Assert.Equal(("img/bird0/1", 13f, 24f, 3.4f), (m.mainTexture.name, t.position.x, t.position.y, t.localScale.x));
		ani.Draw(10, 20, 2, m, t);
		// Direction 2 mirrors the drawing: x becomes 10-3 and the texture's x scale turns
		// negative.
		Assert.Equal((7f, -1f), (t.position.x, m.mainTextureScale.x));

		Assert.False(ani.IsEndMotion(0));
		bool[] ends = Enumerable.Range(0, 6).Select(i => ani._end_motion(0)).ToArray();
		// _end_motion reports true on two of six calls and then stays on the last cell.
		Assert.Equal(new[] { false, false, false, true, false, true }, ends);
		Assert.Equal(2, ani.GetNow_Motion());
		Assert.True(ani.IsEndMotion(0));
		ani._Ani(0);
		ani._Ani(0);
		// With the second argument 0 the animation returns to cell 0 after finishing, as the final
		// assertion shows.
		Assert.False(ani._end_motion(0, 0));
		Assert.True(ani._end_motion(0, 0));
		Assert.Equal(0, ani.GetNow_Motion());
	}

	[Fact]
	public void AniLoadKeepsMinusTwoDropsOtherNegativesAndStaysAligned()
	{
		WriteResource("t_ani2", 2, 3, 0, -1, -2, 2, 1, 0, 2, 1, 1, 0, 2, 3, 0, 4, 5, 0, 6, 11, 0, 12, 13, 0, 14, 15, 0, 16, 7, 8, 9, 17, 18, 19);
		AniMgr ani = new AniMgr();
		ani.AniLoad("t_ani2", "bird0");
		// A cell with image -1 is dropped from the list while -2 is kept, and the cells that
		// follow still read their own offsets and times.
		Assert.Equal(new[] { 0, -2 }, ani.m_FrameList[0].m_MotionList.Select(c => c.Motion));
		Assert.Equal(new[] { 3, 8 }, new[] { ani.m_FrameList[0].m_MotionList[1].JX, ani.m_FrameList[0].m_MotionList[1].Ani_Time });
		Assert.Equal(new[] { 11, 13, 15 }, ani.m_FrameList[1].m_MotionList.Select(c => c.JX));
		Assert.Equal(new[] { 17, 18, 19 }, ani.m_FrameList[1].m_MotionList.Select(c => c.Ani_Time));
		Assert.Equal(1, ani.m_FrameList[1].Ani_Last);
	}

	[Fact]
	public void ColLoadReadsSignedCells()
	{
		WriteResource("t_col", 1, 2, 1, 10, 20, 30, 40, 0, -5, -6, -7, -8);
		ColMgr col = new ColMgr();
		col.ColLoad("t_col");
		strCol c = col.m_MainList[0].m_ColList[1];
		Assert.Equal((1, 0, 0, -5, -6, -7, -8), (c.Motion, c.ATT, c.SAVEATT, c.AX1, c.AY1, c.AX2, c.AY2));
		Assert.Equal((1, 40), (col.m_MainList[0].m_ColList[0].ATT, col.m_MainList[0].m_ColList[0].AY2));
	}

	[Fact]
	public void GlobalHelpersAndScale()
	{
		Engine.Clear();
		Screen.width = 960;
		Screen.height = 640;
		Global g = new GameObject("G").AddComponent<Global>();
		// One frame runs Start, so fields set there are in place before they are read.
		Engine.Step();
		Assert.Equal((0.5f, 2f, 2f), (g.m_Width, g.ScaleX, g.ScaleY));
		Assert.Same(g, Global.Instance);
		int[] ints = Enumerable.Range(0, 300).Select(i => g.random(3)).ToArray();
		Assert.Equal(new[] { 0, 1, 2 }, ints.Distinct().OrderBy(i => i));
		Assert.All(Enumerable.Range(0, 300).Select(i => g.randomf(2)), f => Assert.InRange(f, 0, 2));
		Assert.All(Enumerable.Range(0, 300), i => Assert.True(g.GetProbabilty(1) && !g.GetProbabilty(0)));
		Assert.Equal((5f, 1f), (g.GetDistance(3, 8), g.GetAddX(60)));
		g.InitBg();
		Assert.True(g.m_bChangeBgFlag && g.m_bChangeBgFlag2);
		// One MoveNext runs the enumerator up to its first yield or to its end.
		g.StartProgress().MoveNext();
		g.StopProgress();
		Assert.Contains("activity indicator: started\nactivity indicator: stopped", Printed);
	}

	[Fact]
	public void LaterWallGapsStayWithinBounds()
	{
		StartRound();
		// Triggers skips disabled colliders, so the bird can't hit anything and the round outlasts
		// 60 wall pairs.
		GameObject.Find("Player").GetComponent<Collider>().enabled = false;
		Run("wait 202");
		for (int i = 0; i < 60; i++)
		{
			float y = Gm.m_fWallY, t = Gm.m_fWallTime;
			WaitFor(() => Gm.m_fWallTime != t, 40);
			Assert.InRange(Gm.m_fWallY, 485, 676);
			// Each new gap's y stays within 485 to 676 and moves at most 110 from the one before.
			Assert.InRange(Math.Abs(Gm.m_fWallY - y), 0, 110);
		}
	}

	[Fact]
	public void ContAngleGivesZeroTo360()
	{
		User u = new User();
		Vector3 x = new Vector3(1, 0, 0), z = new Vector3(0, 0, 1);
		Assert.Equal(90, u.ContAngle(z, x), 3);
		Assert.Equal(270, u.ContAngle(x, z), 3);
		Assert.Equal(0, u.AngleDir(x, x, Vector3.up));
		// A vector barely off parallel still gives an angle of about 0.
		Assert.Equal(0, u.ContAngle(x, new Vector3(1, 0, 1e-6f)), 3);
	}

	[Fact]
	public void UIButtonGreysWhenDisabledAndPassesEventsOnlyWhenEnabled()
	{
		GameObject go = new GameObject("Button");
		go.AddComponent<Renderer>().material.color = new Color(1, 0, 0);
		go.AddComponent<Collider>();
		UIButton b = go.AddComponent<UIButton>();
		b.tweenTarget = go;
		b.pressed = new Color(0, 0, 1);
		Material m = go.GetComponent<Renderer>().material;
		b.isEnabled = false;
		// Disabling the button also disables its collider.
		Assert.False(go.GetComponent<Collider>().enabled);
		Run("wait 10");
		Assert.Equal(Color.grey, m.color);
		go.SendMessage("OnHover", true);
		go.SendMessage("OnPress", true);
		Run("wait 15");
		Assert.Equal(Color.grey, m.color);
		b.isEnabled = true;
		Run("wait 10");
		Assert.Equal(new Color(1, 0, 0), m.color);
		go.SendMessage("OnPress", true);
		Run("wait 15");
		Assert.Equal(new Color(0, 0, 1), m.color);

		b.isEnabled = false;
		go.SetActive(false);
		go.SetActive(true);
		// No frame runs between the SetActive calls and this check, so re-enabling the object must
		// turn the disabled button grey at once.
		Assert.Equal(Color.grey, m.color);

		UIButton bare = new GameObject("Bare").AddComponent<UIButton>();
		bare.isEnabled = true;
		// A button whose object has no collider cannot be enabled.
		Assert.False(bare.isEnabled);
	}

	[Fact]
	public void LanguageSelectionListsLanguagesAndSwitches()
	{
		Localization loc = new GameObject("Loc").AddComponent<Localization>();
		// The null entry is skipped, so only the two named languages are listed.
		loc.languages = new[] { new TextAsset { name = "English" }, null, new TextAsset { name = "Deutsch" } };
		loc.currentLanguage = "English";
		GameObject go = new GameObject("Lang");
		go.AddComponent<LanguageSelection>();
		UIPopupList list = go.GetComponent<UIPopupList>();
		Run("wait 1");
		Assert.Equal(new[] { "English", "Deutsch" }, list.items);
		Assert.Equal("English", list.selection);
		list.selection = "Deutsch";
		Assert.Equal("Deutsch", loc.currentLanguage);

		loc.languages = null;
		GameObject empty = new GameObject("Empty");
		empty.AddComponent<LanguageSelection>();
		empty.GetComponent<UIPopupList>().items.Add("old");
		Run("wait 1");
		// With no languages the list keeps the items it already had.
		Assert.Equal(new[] { "old" }, empty.GetComponent<UIPopupList>().items);
	}
}
