/*
 * Loads one of two background textures, chosen by Global's m_iBgType, when the object starts, and
 * again whenever Global.InitBg raises m_bChangeBgFlag.
 */
using UnityEngine;

public class BG : MonoBehaviour
{
	void Start()
	{
		string[] Stage = new string[] { "bg1", "bg2"};
		SetStage(Stage[Global.Instance.m_iBgType]);
	}

	void Update()
	{
		if (Global.Instance.m_bChangeBgFlag == true)
		{
			// Clearing the flag first means each raise causes exactly one reload.
			Global.Instance.m_bChangeBgFlag = false;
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
