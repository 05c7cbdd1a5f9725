using UnityEngine;

/// <summary>
/// Holds an animation manager but does nothing with it per frame.
/// </summary>
public class AniPlane : MonoBehaviour 
{
	AniMgr m_pAni = new AniMgr();			// 유저를 위한 애니 매니져
	// start
	void Start () 
	{
		
	}
	// Update
	void FixedUpdate () 
	{

	}
}
