// The host: plays Unity's part for the game. It builds the scene that the scripts expect (Unity would
// load it from a scene file) and runs it frame by frame on the commands typed on standard input,
// until their end or a quit. README lists the commands.
using System;
using UnityEngine;

public static class Host
{
	static ScoreServer s_pScoreServer;

	public static void Main()
	{
		BuildScene();
		string szLine;
		while (!Application.quitRequested && (szLine = Console.ReadLine()) != null) Command(szLine);
		if (s_pScoreServer != null) s_pScoreServer.Stop();
	}

	static GameObject Make(string szName, GameObject pParent, float x, float y)
	{
		GameObject go = new GameObject(szName);
		if (pParent != null) go.transform.parent = pParent.transform;
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	static GameObject Label(string szName, GameObject pParent, float x, float y)
	{
		GameObject go = Make(szName, pParent, x, y);
		go.AddComponent<UILabel>();
		go.AddComponent<SetString>();
		return go;
	}

	// A wall prefab: the script, a renderer, and a collider tagged "Finish".
	static GameObject Wall<T>(string szName) where T : Component, new()
	{
		GameObject go = GameObject.Prefab(szName);
		go.AddComponent<T>();
		go.AddComponent<Renderer>();
		go.AddComponent<Collider>();
		go.tag = "Finish";
		return go;
	}

	/// <summary>
	/// A fresh scene: the camera shows the 288x512 background on a 288x512 screen, world y 128 to 640.
	/// </summary>
	public static void BuildScene()
	{
		Engine.Clear();
		Screen.width = 288;
		Screen.height = 512;
		Make("Main Camera", null, 0, 384).AddComponent<Camera>().orthographicSize = 256;
		Make("Global", null, 0, 0).AddComponent<Global>();

		GameManager gm = Make("GameManager", null, 0, 0).AddComponent<GameManager>();
		gm.m_pTitle = Make("Title", null, 0, 450);
		gm.m_pReady = Make("Ready", null, 0, 450);
		gm.m_pWhite = Make("White", null, 0, 384);
		gm.m_pGameScore = Label("GameScore", null, 0, 560);
		gm.m_pGameOver = Make("GameOver", null, 0, 420);
		gm.m_pNewMark = Make("New", gm.m_pGameOver, 60, 430);
		gm.m_pResultGameScore = Label("ResultGameScore", gm.m_pGameOver, 90, 440);
		gm.m_pResultBestScore = Label("ResultBestScore", gm.m_pGameOver, 90, 400);
		gm.m_pWall[0] = Wall<WallUp>("WallUp");
		gm.m_pWall[1] = Wall<WallDown>("WallDown");

		GameObject player = Make("Player", null, 0, 0);
		player.AddComponent<Renderer>();
		player.AddComponent<Collider>();
		player.AddComponent<User>();
		Make("Adlib", null, 0, 0).AddComponent<AdlibTestScript>();

		// The back pair shows the background; the front pair is the ground, 112 high.
		GameObject[] tiles = { Make("Bg0", null, 0, 384), Make("Bg1", null, 288, 384), Make("Land0", null, 0, 155), Make("Land1", null, 288, 155) };
		tiles[0].AddComponent<Renderer>();
		tiles[0].AddComponent<BG>();
		tiles[1].AddComponent<Renderer>();
		tiles[1].AddComponent<BG1>();
		for (int i = 2; i < 4; i++) tiles[i].transform.localScale = new Vector3(28.8f, 1, 11.2f);
		Make("BgScroll", null, 0, 0).AddComponent<BgScrollManager>().m_pBackBg = tiles;
	}

	public static void Command(string szLine)
	{
		string[] a = szLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return;
		switch (a[0])
		{
		case "wait":
			for (int i = int.Parse(a[1]); i > 0 && !Application.quitRequested; i--) Engine.Step();
			break;
		case "down": Input.Press(int.Parse(a[1]), int.Parse(a[2])); break;
		case "move": Input.Move(int.Parse(a[1]), int.Parse(a[2])); break;
		case "up": Input.Release(); break;
		case "key": Input.PressKey(Enum.Parse<KeyCode>(a[1])); break;
		// A UI button's message to the GameManager, as the scene's buttons send it.
		case "click": GameObject.Find("GameManager").SendMessage(a[1]); break;
		case "send":
			// The score server's address is pointed at the stand-in on this machine.
			int port = int.Parse(Environment.GetEnvironmentVariable("SCORE_PORT") ?? "8931");
			if (s_pScoreServer == null) s_pScoreServer = new ScoreServer(port);
			GameManager.g_GameMgr.m_szScoreUrl = "http://127.0.0.1:" + port + "/Score.asp";
			GameManager.g_GameMgr.SendScore(a[1], int.Parse(a[2]));
			break;
		case "look": Look(); break;
		default: Console.WriteLine("unknown command: " + szLine); break;
		}
	}

	static void Look()
	{
		foreach (GameObject g in Engine.objects)
		{
			if (!g.activeInHierarchy) continue;
			Renderer r = g.GetComponent<Renderer>();
			Texture t = r != null ? r.material.mainTexture : null;
			Console.WriteLine(g.name + " " + g.transform.position.x.ToString("0.#") + " " + g.transform.position.y.ToString("0.#") + (t != null ? " " + t.name : ""));
		}
		foreach (GameObject g in Engine.objects)
		{
			UILabel l = g.GetComponent<UILabel>();
			if (l != null && g.activeInHierarchy) Console.WriteLine("label " + g.name + ": " + l.text);
		}
		foreach ((Rect rect, string text) in GUI.boxes) Console.WriteLine("box " + rect.x + " " + rect.y + " " + rect.width + "x" + rect.height + ": " + text);
	}
}
