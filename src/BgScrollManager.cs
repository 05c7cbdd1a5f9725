/*
 * Scrolls two pairs of background tiles left each frame while the player has neither crashed nor
 * died. Each pair jumps back to 0 at -288, and its second tile is kept 288 to the right to cover
 * the gap.
 */
using UnityEngine;

public class BgScrollManager : MonoBehaviour
{
	public GameObject[] m_pBackBg = new GameObject[4];

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		if (User.g_User.m_bCrash == false && User.g_User.m_bDeadFlag == false)
		{
			Vector3 v3Pos01 = m_pBackBg[0].transform.position;
			// The first pair moves a fixed 1.5 per frame, and the second moves at GameManager's
			// m_fSpeedX (5 from its Start).
			v3Pos01.x -= 1.5f;
			if (v3Pos01.x <= -288.0f)
			{
				v3Pos01.x = 0.0f;
			}
			m_pBackBg[0].transform.position = v3Pos01;

			Vector3 v3Pos02 = m_pBackBg[1].transform.position;
			v3Pos02.x = v3Pos01.x + 288.0f;
			m_pBackBg[1].transform.position = v3Pos02;


			Vector3 v3Pos03 = m_pBackBg[2].transform.position;
			v3Pos03.x -= GameManager.g_GameMgr.m_fSpeedX;
			if (v3Pos03.x <= -288.0f)
			{
				v3Pos03.x = 0.0f;
			}
			m_pBackBg[2].transform.position = v3Pos03;

			Vector3 v3Pos04 = m_pBackBg[3].transform.position;
			v3Pos04.x = v3Pos03.x + 288.0f;
			m_pBackBg[3].transform.position = v3Pos04;


		}


	}


}
