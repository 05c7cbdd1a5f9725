/*
 * Does the same texture choice as BG but watches m_bChangeBgFlag2, so InitBg can signal both
 * backgrounds without either clearing the other's flag.
 */
using UnityEngine;

public class BG1 : MonoBehaviour
{
	void Start()
	{
		string[] Stage = new string[] { "bg1", "bg2"};
		SetStage(Stage[Global.Instance.m_iBgType]);
	}

	void Update()
	{
		if (Global.Instance.m_bChangeBgFlag2 == true)
		{
			// Reset before reloading, so each raise triggers one reload.
			Global.Instance.m_bChangeBgFlag2 = false;
			string[] Stage = new string[] { "bg1", "bg2"};
			SetStage(Stage[Global.Instance.m_iBgType]);
		}
	}

	void SetStage(string szStage)
	{
		renderer.material.mainTexture = Resources.Load(szStage, typeof(Texture)) as Texture;
        transform.localScale = new Vector3(28.8f, 1f, 51.2f);
	}
}
