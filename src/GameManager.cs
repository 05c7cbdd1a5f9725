/*
 * Runs the game as a state machine in m_iGameSun: 0 shows the title, 1 waits on the ready panel
 * for a tap, and 2 plays and spawns wall pairs. InitGameOver starts a white flash. Update ends the
 * flash, plays the death sound and an ad, then after two seconds fills the result panel and saves
 * any new best to PlayerPrefs. Scores are held offset by 1871, and every display and leaderboard
 * submission subtracts it.
 */
using UnityEngine;
using System;
using System.Text;
using System.Net;
using System.IO;
using GooglePlayGames;


public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Other scripts reach this through a static handle, such as BgScrollManager reading m_fSpeedX;
	/// Start fills it from the object named "GameManager".
	/// </summary>
	public static GameManager   g_GameMgr = null;

	string leaderboardid = "YOUR_LEADERBOARD_ID";

	public	GameObject   m_pTitle;
	public	GameObject   m_pReady;
	public	GameObject   m_pGameOver;
	public	GameObject   m_pGameScore;

	public	GameObject   m_pResultBestScore;
	public	GameObject   m_pResultGameScore;

	public GameObject   m_pNewMark;


	public GameObject[] m_pWall = new GameObject[4];
	/// <summary>
	/// State 0 is the title, 1 is ready and 2 is playing. Reset, SetReady and a tap in Update
	/// change it.
	/// </summary>
	public	int    m_iGameSun;
	public float m_fWallTime;
	/// <summary>
	/// Counts Update frames in state 2, and walls spawn only after it passes 200.
	/// </summary>
	public float m_fFrameCount;

	public GameObject   m_pWhite;
	public bool m_bGameOver;
	public bool m_bWhite;
	public float m_fFlashTime;
	public bool m_bGameScore;
	public bool m_bResultGameScore;
	public bool m_bResultBestScore;
	public int m_iGameScore;
	public int m_iBestScore;

	bool m_bNewCheckFlag;
	public float m_fWallY;
	public float m_fSpeedX;

	public bool m_bCommingSoonFlag;
	public float m_fMsgDelay;

	public string m_szScoreUrl = "http://203.0.113.75/Score.asp";

	public void AddGameScore()
	{
		m_bGameScore = true;
		m_iGameScore++;
	}

	public void InitGameOver()
	{
		m_pGameScore.SetActive(false);
		// Update clears the flash after 0.1 s and only then sets m_bGameOver, which starts the
		// two-second wait before results.
		m_bWhite = true;
		m_bGameOver = false;   
		m_pWhite.SetActive(true);
		m_fFlashTime = Time.time;
	}

	/// <summary>
	/// Play and Retry: state 1 shows the ready panel and waits for a tap.
	/// </summary>
	public void SetReady()
	{
		m_iGameSun = 1;
		m_pReady.SetActive(true);
		User.g_User.SetReady();
	}

	public void ShowCommingSoon()
	{
		m_bCommingSoonFlag = true;
		m_fMsgDelay = Time.time;
	}

	public void Reset()
	{
		// Starting at 1871 makes the shown value, score minus 1871, begin at 0.
		m_iGameScore = 1871;
		m_iGameSun = 0;
		m_bGameOver = false;
		m_pTitle.SetActive(true);
		m_pReady.SetActive(false);
		m_pWhite.SetActive(false);
		m_pGameScore.SetActive(false);
		m_pGameOver.SetActive (false);
		
		User.g_User.Reset();
		User.g_User.m_bCrash = false;
		User.g_User.m_bDeadFlag = false;
	}
	// Use this for initialization
	void Start()
	{
		m_fSpeedX = 5f;
		m_iGameScore = 1871;
		// GetInt gives 0 when nothing is saved, and that case is raised to the 1871 base so it
		// shows as 0.
		m_iBestScore = PlayerPrefs.GetInt("BestScore");
		if(m_iBestScore==0){
			m_iBestScore += 1871;
		}
		Application.targetFrameRate = 60;
		m_iGameSun = 0;
		if (null == g_GameMgr)
		{
			g_GameMgr = GameObject.Find("GameManager").GetComponent<GameManager>();
		}
		
		m_pTitle.SetActive(true);
		m_pReady.SetActive(false);
		m_pWhite.SetActive(false);
		m_pGameScore.SetActive(false);
		m_pGameOver.SetActive(false);
		GPGSUnityPlugin.StartConnections();
	}

	void Awake()
	{ 
		GPGSUnityPlugin.EnableDebugLog(true);
		GPGSUnityPlugin.StartPlay(true);
		
	}


	public void ShowRank()
	{
		GPGSUnityPlugin.BeginUserInitiatedSignIn();
		GPGSUnityPlugin.ShowLeaderboard(leaderboardid);
	}

	public void ShowRankforScore()
	{
		GPGSUnityPlugin.BeginUserInitiatedSignIn();
		try{
			// Removes the offset, so a stored best of 1881 submits 10.
			Int64 s=Convert.ToInt64(m_iBestScore-1871);
			GPGSUnityPlugin.SubmitScore(leaderboardid,s);
		}catch{
		}
		GPGSUnityPlugin.ShowLeaderboard(leaderboardid);
	}

	// Update is called once per frame
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
		if (m_bGameScore == true)
		{
			m_bGameScore = false;
			m_pGameScore.GetComponent<SetString>().SetText("" + (m_iGameScore-1871));
		}
		// After 0.1 s the flash ends and the timer restarts, so the result panel appears two
		// seconds later.
		if (m_bWhite == true && Time.time - m_fFlashTime > 0.1)
		{
			m_bWhite = false;
			m_pWhite.SetActive(false);
			m_fFlashTime = Time.time;
			m_bGameOver = true;

			Sound.Instance.PlaySound("sfx_die");
			AdlibTestScript.g_Adlib.ShowAD();

		}
		if (m_bGameOver == true && Time.time - m_fFlashTime > 2)
		{
			// The first pass only activates the panel. m_bNewCheckFlag then fills the texts once,
			// on the next frame.
			if (m_pGameOver.activeSelf == false)
			{
				m_pGameOver.SetActive(true);
				m_pNewMark.SetActive(false);
				m_bNewCheckFlag = true;
				
			}
			else
			{
				if (m_bNewCheckFlag == true)
				{
					m_bNewCheckFlag = false;
					m_pResultGameScore.GetComponent<SetString>().SetText("" + (m_iGameScore-1871));
					m_pResultBestScore.GetComponent<SetString>().SetText("" + (m_iBestScore-1871));
					// A new best is shown and saved at once; for example, score 1891 over best
					// 1881 shows 20 with the new mark.
					if(m_iGameScore > m_iBestScore){
						m_pNewMark.SetActive(true);
						m_pResultBestScore.GetComponent<SetString>().SetText("" + (m_iGameScore-1871));
						m_iBestScore = m_iGameScore;
						PlayerPrefs.SetInt("BestScore", m_iBestScore);
					}
				}
			}
		}
		if (m_iGameSun == 0)
		{
			
		}
		else if (m_iGameSun == 1)
		{
			// Hides the result panel left over from the last round.
			if (m_pGameOver.activeSelf == true)
			{
				m_pGameOver.SetActive(false);
			}
			if (Input.GetMouseButtonDown(0))
			{
				m_iGameSun = 2;
				m_fFrameCount = 0;
				m_pTitle.SetActive(false);
				m_pReady.SetActive(false);
				m_pGameScore.SetActive(true);
			}
		}
		else if (m_iGameSun == 2)
		{
		  
			// The post-increment counts every frame. After 200 frames, a wall pair spawns at most
			// every 0.6 s while the game is not over.
			if (m_fFrameCount++ > 200 && m_bGameOver == false && Time.time - m_fWallTime > 0.6)
			{
				m_fWallTime = Time.time;
				float posy = 0.0f;
				if (m_fWallY == 0.0f)
				{
					// With no previous wall, the gap height is random from 485 to 677.
					posy = Global.Instance.randomf(192.0f) + 485.0f;
				}
				else
				{
					// Later gaps move 15 to 110 up or down from the last gap, clamped to 485–676;
					// for example, 500 minus 30 gives 470, which is raised to 485.
					if (Global.Instance.random(2) == 0)
					{
						posy = m_fWallY - (Global.Instance.randomf(95.0f) + 15.0f);
						if (posy < 485.0f) posy = 485.0f;
					}
					else
					{
						posy = m_fWallY + (Global.Instance.randomf(95.0f) + 15.0f);
						if (posy > 676.0f) posy = 676.0f;
					}
				}
				m_fWallY = posy;
				GameObject pObj;

				// The upper wall sits at the gap height and the lower one 410 below it, both at x
				// 172 with the same rotation.
				pObj = (GameObject)Instantiate(m_pWall[0], new Vector3(172, posy, -1), Quaternion.identity);
				pObj.transform.Rotate(90.0f, 180.0f, 0);
				pObj.GetComponent<WallUp>().Set("wall1_up", posy);
				pObj = (GameObject)Instantiate(m_pWall[1], new Vector3(172, posy - 410, -1), Quaternion.identity);
				pObj.GetComponent<WallDown>().Set("wall1_down", posy - 410);
				pObj.transform.Rotate(90.0f, 180.0f, 0);
			}
		}
    }


	public void MakeMsgBox()
	{
		GUI.Box(new Rect(50, 50, 100, 100), "Comming Soon");
	}

	void OnGUI()
	{
		if (m_bCommingSoonFlag == true)
		{
			if (Time.time - m_fMsgDelay >= 1.5f)
			{
				m_bCommingSoonFlag = false;
			}
			// The box shows for 1.5 s after ShowCommingSoon, with its corner at the screen centre
			// taken from Global's pixel size.
			GUI.Box(new Rect(Global.Instance.Screen_X/2, Global.Instance.Screen_Y/2, 100, 20), "Comming Soon");
		}
	}

	public void SendScore(string szNick, int iscore)
	{

		string responseResult = string.Empty;
		try
		{
			string url = m_szScoreUrl;
			string senddata = "NickName=" + szNick + "&Score=" + iscore;
			responseResult = RequestPost(url, senddata);
		}
		catch (WebException)
		{

		}
		catch (Exception)
		{
			
		}
		
	}
	private string _requestResult = null;
	/// <summary>
	/// Sends the body as UTF-8 form data and reads the whole reply as UTF-8 text. The call blocks
	/// until the reply arrives, and any exception reaches the caller.
	/// </summary>
	public string RequestPost(string url, string senddata)
	{

		HttpWebRequest request = null;
		
		request = (HttpWebRequest)WebRequest.Create(url);
		request.Method = "POST";
		request.ContentType = "application/x-www-form-urlencoded";

		using (Stream stream = request.GetRequestStream())
		{
			UTF8Encoding encoding = new UTF8Encoding();
			byte[] buffer = encoding.GetBytes(senddata);
			stream.Write(buffer, 0, buffer.Length);

		}

		using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
		{
			using (Stream resStream = response.GetResponseStream())
			{
				using (System.IO.StreamReader sr = new System.IO.StreamReader(resStream, System.Text.Encoding.UTF8))
				{

					_requestResult = sr.ReadToEnd();
				}

			}
		}

		return _requestResult;
	}
}
