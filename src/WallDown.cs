/*
 * Scrolls one wall left by GameManager's m_fSpeedX while the player is neither crashed nor dead,
 * and destroys it past x -178 or when m_iGameSun is 1. Set places it at y 90 and stores a target;
 * each frame it rises 8 units until reaching m_fY.
 */
using UnityEngine;

public class WallDown : MonoBehaviour 
{	// Position
	public float m_fY = 0;
	public float m_fX = 172f;
			
	// Initialize
	void Start() 
	{
	}
	
	// Frame update
	void Update() 
	{
		// Control
		if(false == User.g_User.m_bCrash && false == User.g_User.m_bDeadFlag) {
			m_fX -= GameManager.g_GameMgr.m_fSpeedX;
		}
		
		// Clip
		if(m_fX < -178f || GameManager.g_GameMgr.m_iGameSun == 1) {
			Destroy(gameObject);
			return;
		}
		
		Vector3 pos = transform.position;
		pos.x = m_fX;
		pos.y += 8f;
		if(pos.y > m_fY) pos.y = m_fY;
		transform.position = pos;
	}
	
	public void Set(string szFile, float fY){
		renderer.material.mainTexture = (Resources.Load(szFile,
			typeof(Texture)) as Texture);

		transform.localScale = new Vector3(5.2f, 1, 32f);
		Vector3 pos = transform.position;		pos.y = 90f;		m_fY = fY;		transform.position = pos;
	}
}
