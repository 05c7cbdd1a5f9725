/*
 * Scrolls one wall left by m_fSpeedX while the player is neither crashed nor dead, removing it
 * past x -178 or when m_iGameSun is 1. Set starts it at y 677, and it then sinks 8 units a frame
 * until reaching m_fY.
 */
using UnityEngine;

public class WallUp : MonoBehaviour 
{	// Position
	public float m_fY = 0;
	public float m_fX = 172f;
	public bool AddScore = true;
	
	// Initialize
	void Start() 
	{
		AddScore = true;
	}
	
	// Frame update
	void Update() 
	{
		// Control
		if(false == User.g_User.m_bCrash && false == User.g_User.m_bDeadFlag) {
			m_fX -= GameManager.g_GameMgr.m_fSpeedX;
			
			// AddScore makes the coin sound and the score happen once, when the wall first passes
			// x -54 during play.
			if(m_fX < -54f && GameManager.g_GameMgr.m_iGameSun == 2 && AddScore) {
				AddScore = false;
				Sound.Instance.PlaySound("sfx_coin");
				GameManager.g_GameMgr.AddGameScore();
			}
		}
		
		// Clip
		if(m_fX < -178f || GameManager.g_GameMgr.m_iGameSun == 1) {
			Destroy(gameObject);
			return;
		}
		
		Vector3 pos = transform.position;
		pos.x = m_fX;
		pos.y -= 8f;
		if(pos.y < m_fY) pos.y = m_fY;
		transform.position = pos;
	}
	
	public void Set(string szFile, float fY){
		renderer.material.mainTexture = (Resources.Load(szFile,
			typeof(Texture)) as Texture);

		transform.localScale = new Vector3(5.2f, 1, 32f);
		Vector3 pos = transform.position;		pos.y = (800-123);		m_fY = fY;		transform.position = pos;
	}
}
