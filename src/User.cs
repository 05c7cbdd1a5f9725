/*
 * Drives the player bird: each frame it ticks row 0 of its animation, draws it at (m_fX, m_fY),
 * and acts on GameManager's m_iGameSun. Below 2 the bird bobs in place; at 2 a mouse or touch drag
 * moves it vertically until it dies, after which it falls under m_fGravity. Dying by reaching y
 * 223 or by entering a trigger tagged Finish sets m_bDeadFlag once, plays sfx_hit and calls
 * InitGameOver. SetReady resets the round, and the static g_User lets the walls read the flags.
 */
using UnityEngine;

public class User: MonoBehaviour 
{	// Position
	public float m_fX = 0;
	public float m_fY = 0;
	public float m_fGY = 0;
	public float m_fAngle = 0;
	public float m_fLimitAngle = 0;
	public int m_iGYCount = 0;
	float GYTime = 0;
	AniMgr m_pAni = new AniMgr();			// 애니 매니져
	// Dead flag
	public bool m_bDeadFlag = false;
	// Crash flag
	public bool m_bCrash = false;
	// Gravity
	public float m_fGravity = 0.3f;
	float speed = 7;
	// Y offset
	public float m_fInitY = 0;
	
	/// <summary>
	/// Set once in Start from the object named Player; WallUp and WallDown read its m_bCrash and
	/// m_bDeadFlag to stop scrolling.
	/// </summary>
	public static User g_User = null;
	public static Vector3 CameraPos = new Vector3();
	public static bool m_bMoveFlag;
	public static bool m_bObjectMove;
	
	// start
	void Start()
	{	// Game Global Object
		if(null == g_User) {
			g_User = GameObject.Find("Player").GetComponent<User>();
		}
		
		// Set up
		m_fX = 0f;
		m_fY = 337.5646f;
		m_fGravity = 0.3f;
		
		// Load Animation
		m_pAni.AniLoad("bird", "bird0");
	}
	
	public void SetReady()
	{
		string[] szbirdFile={"bird0","bird1", "bird2"};
		m_pAni.SetSpr(szbirdFile[Global.Instance.random(szbirdFile.Length)]);
		GameManager.g_GameMgr.m_iGameScore = 1871;
		GameManager.g_GameMgr.m_bGameScore = true;
		GameManager.g_GameMgr.m_bGameOver = false;
		GameManager.g_GameMgr.m_bWhite = false;
		
		m_fX = -70f;
		m_fY = 337.5646f;
		m_fGY = 0;
		m_fAngle = 0;
		m_fLimitAngle = 0;
		m_bDeadFlag = false;
		m_bMoveFlag = false;
		m_bCrash = false;
		m_fInitY = m_fY;
		Global.Instance.InitBg();
		transform.eulerAngles=new Vector3(90,180,0);
	}
	
	public void Reset()
	{
		m_fX = 0f;
		m_fY = 337.5646f;
		m_fGY = 0;
		transform.eulerAngles=new Vector3(90,180,0);
	}
	
	// update
	void Update()
	{	// Animation
		m_pAni._Ani(0);		
		m_pAni.Draw(m_fX, m_fY, 1, renderer.material, transform);
		
		// rot
		if(m_fAngle > 0) {
			// m_fLimitAngle counts frames of tilt: one way it reaches 1 to 4 with a rotation each,
			// so at most 12 degrees, and the other way -1 to -22, so at most 66 degrees.
			m_fLimitAngle++;	if(m_fLimitAngle > 5f) m_fLimitAngle = 5;
			if(m_fLimitAngle < 5) transform.RotateAround(transform.position, transform.up, -3);
		} else if(m_fAngle < 0) {
			m_fLimitAngle--;	if(m_fLimitAngle < -23) m_fLimitAngle = -23;
			if(m_fLimitAngle > -23) transform.RotateAround(transform.position, transform.up, 3);
		}
			
		// Logo
		// base
		if(GameManager.g_GameMgr.m_iGameSun < 2) {
			float[] fY = {-1, -2, -3, -2, -1, 0, 1, 2, 3, 2, 1, 0};

			if(Time.time - GYTime > 0.03) {
				GYTime = Time.time;
				// The post-increment wraps after the old value 11, so indices run 1 to 11 then 0,
				// one step per 0.03 seconds.
				if(m_iGYCount++ >= (fY.Length-1) ) { 
					m_iGYCount = 0;
				}

				// The table sums to zero over its twelve entries, so the idle bob returns to the
				// start height each cycle; one offset is added each time the index advances.
				m_fY += fY[m_iGYCount];
			}
		}
		
		// start
		if(GameManager.g_GameMgr.m_iGameSun == 2) {
			// Control
			if(false == m_bDeadFlag) {
				if(false == m_bMoveFlag) {
					if(Input.GetMouseButtonDown(0)) {
						if(Input.touchCount > 1 || m_bObjectMove) return;
						m_bMoveFlag = true;
						Vector3 vTmp = Camera.main.ScreenToWorldPoint(new Vector3(
							Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane));
						// m_fInitY is reused here as the gap between pointer and bird, so the bird
						// keeps its offset: pointer at 400 with bird at 380 stores 20, and moving
						// the pointer to 450 puts the bird at 430.
						m_fInitY = vTmp.y - m_fY;
					}
				} else {
					if(Input.GetMouseButton(0)) {
						m_bMoveFlag = true;
						Vector3 vTmp = Camera.main.ScreenToWorldPoint(new Vector3(
							Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane));
						m_fY = vTmp.y - m_fInitY;
					}
					if(Input.GetMouseButtonUp(0)) {
						m_bMoveFlag = false;
					}
				}
			} else {
				// m_fGY starts at 0 and loses 0.3 a frame, so the fall goes 0, -0.3, -0.6 and so
				// on until the floor check stops it.
				m_fAngle += m_fGY;
				m_fY += m_fGY;		
				m_fGY -= m_fGravity;
			}
			
			// Clip
			if(m_fY > 540f) m_fY = 540f;

			if(m_fX < -127f) m_fX = -127f;
			if(m_fX > 128f) m_fX = 128f;

			// Dead
			if(m_fY < 223f) {
				m_fY = 223f;
				m_fGY = 0;
				
				// sound
				if(false == m_bDeadFlag) {
					m_bDeadFlag = true;
					Sound.Instance.PlaySound("sfx_hit");
					GameManager.g_GameMgr.InitGameOver();	
				}
			}
		}
	}
	
	// Collision detection
	public void OnTriggerEnter(Collider pObj)
	{ 	
		if(GameManager.g_GameMgr.m_iGameSun == 2 && pObj.tag == "Finish" && false == m_bDeadFlag) {
			m_bDeadFlag = true;
			Sound.Instance.PlaySound("sfx_hit");
			GameManager.g_GameMgr.InitGameOver();	
		}
	}
	
	// Calcurate angle
	public float ContAngle(Vector3 fwd, Vector3 targetDir) { 
		float angle = Vector3.Angle(fwd, targetDir);
	    // when the angle is more than 180 degree, it normalises the angle 
	    if ( AngleDir(fwd, targetDir, Vector3.up) == -1) { 
	    	// When the cross product points against up, the angle is measured the long way round:
	    	// 90 becomes 270, and results above 359.9999 wrap to just below 0.
	    	angle = 360.0f - angle;
	    	if(angle > 359.9999f) angle -= 360;
	    	return angle; 
	    } else { 
			return angle; 
		} 
	} 

	// Calcurate angle
	public int AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up) { 
		Vector3 perp = Vector3.Cross(fwd, targetDir);
	    float dir = Vector3.Dot(perp, up); 
	 
	    if (dir > 0.0) { 
	        return 1;
	    } else if (dir < 0.0) { 
	        return -1;
	    } else { 
	        return 0;
	    }
	}
}
