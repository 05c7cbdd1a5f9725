using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One hit-box entry; SAVEATT keeps the loaded hit flag so ATT can be cleared and restored.
/// </summary>
public class strCol
{
	public int Motion = 0;	// 모션 번호
	public int ATT = 0;		// 맞는 모션인가?
	
	// 몸통 폭
	public int AX1=0;
	// 몸통 FY
	public int AY1=0;
	// 몸통 LY
	public int AX2=0;
	// 몸통 범위
	public int AY2=0;
	
	// 스트라이트 레벨
	public int SAVEATT = 0;		// 상대 캐릭의 피격 셋팅
}

// Main List
public class StrMain {
	public List<strCol> m_ColList = new List<strCol>();
}

public class ColMgr : MonoBehaviour
{
	// load 중인가?
	private bool m_bLoading = false;
	private int Total_Frame=0;			// 모션 수
	private int LoadAni=0;				// 프레임 당 몇개의 모션이 들어 있는 지
	
	private int iATT = 0;				// 맞는 모션인가?
	private int iAX1 = 0;				// 몸통 X1
	private int iAY1 = 0;				// 몸통 Y1
	private int iAX2 = 0;				// 몸통 X2
	private int iAY2 = 0;				// 몸통 Y2
	
	// Frame
	public List<StrMain> m_MainList = new List<StrMain>();
	
	///////////////////////////////////////
	// File load
	void Release()
	{	// Clear
		for(int i = 0; i < m_MainList.Count; i++ ) m_MainList.RemoveAt(i);
		m_MainList.Clear();
	}

	// 파일 불러오기
	public void ColLoad(string szFileName)
	{
		// While loading, lookups return null and Restore does nothing.
		m_bLoading = true;

		// Clear
		Release();
		
		// ColMgr.act	콜리젼데이타
	    {	// MainMenu.act
			// MainMenu
			TextAsset txt = (Resources.Load(szFileName)) as TextAsset;
			byte[] data = txt.bytes;
			int Index = 0;
			// 전체 몇 줄
			Total_Frame = Parse.Instance.GetShort(data, Index); Index += 2;
			// 줄 당 몇개
			LoadAni = Parse.Instance.GetShort(data, Index); Index += 2;

			int i, j;
			// 메모리 할당
			for(i=0;i<Total_Frame;i++)
			{
				StrMain fm = new StrMain();
				m_MainList.Add(fm);
			}

			for(i=0; i<Total_Frame; i++)
			{
				for(j=0; j<LoadAni; j++)
				{	// 맞는 모션인가?
					iATT = Parse.Instance.GetShort(data, Index); Index += 2;
					// 몸통 X1
					iAX1 = Parse.Instance.GetShort(data, Index); Index += 2;
					// 몸통 Y1
					iAY1 = Parse.Instance.GetShort(data, Index); Index += 2;
					// 몸통 X2
					iAX2 = Parse.Instance.GetShort(data, Index); Index += 2;
					// 몸통 Y2
					iAY2 = Parse.Instance.GetShort(data, Index); Index += 2;

					// Alloc
					strCol pInfo = new strCol();
					// Motion is the slot index within the row, which GetCol searches by.
					pInfo.Motion = j;
					// 스트라이트 레벨
					pInfo.SAVEATT = iATT;
					// 맞는 모션인가?
					pInfo.ATT = iATT;
					// 몸통 X1
					pInfo.AX1 = iAX1;
					// 몸통 Y1
					pInfo.AY1 = iAY1;
					// 몸통 X2
					pInfo.AX2 = iAX2;
					// 몸통 Y2
					pInfo.AY2 = iAY2;
					// 추가
					m_MainList[i].m_ColList.Add(pInfo);
				}
			}			
		} // ColMgr.act

		m_bLoading = false;
	}
	
	private void Restore()
	{
		if(m_bLoading == true) return;

		for(int i=0; i<Total_Frame; i++)
		{
			// Assumes every row holds LoadAni entries, which ColLoad always adds.
			for(int j=0; j<LoadAni; j++)
			{	// Restore
				m_MainList[i].m_ColList[j].ATT = m_MainList[i].m_ColList[j].SAVEATT;
			}
		}
	}

	private strCol GetCol(int p_iFrame, int p_iMotion)
	{
		if(m_bLoading) return null;
		if(p_iFrame < 0 || p_iFrame >= m_MainList.Count) return null;
		
		strCol pInfo;
		// Linear search by Motion rather than by list position.
		for(int i=0; i<m_MainList[p_iFrame].m_ColList.Count; i++)
		{
			pInfo = m_MainList[p_iFrame].m_ColList[i];
			if(pInfo == null) continue;
			if(pInfo.Motion == p_iMotion) return pInfo;
		}
		return null;
	}
	
	private int GetATT(int now, int nowmotion)
	{	// Get
		strCol pInfo = GetCol(now, nowmotion);
		if(pInfo == null) return 0;
		return pInfo.ATT;
	}
	
	private int GetAX1(int now, int nowmotion)
	{	// Get
		strCol pInfo = GetCol(now, nowmotion);
		if(pInfo == null) return 0;
		return pInfo.AX1;
	}

	private int GetAY1(int now, int nowmotion)
	{	// Get
		strCol pInfo = GetCol(now, nowmotion);
		if(pInfo == null) return 0;
		return pInfo.AY1;
	}

	private int GetAX2(int now, int nowmotion)
	{	// Get
		strCol pInfo = GetCol(now, nowmotion);
		if(pInfo == null) return 0;
		return pInfo.AX2;
	}

	private int GetAY2(int now, int nowmotion)
	{	// Get
		strCol pInfo = GetCol(now, nowmotion);
		if(pInfo == null) return 0;
		return pInfo.AY2;
	}

	/// <summary>
	/// Clears the hit flag until Restore copies SAVEATT back.
	/// </summary>
	private void SetATTClear(int now, int nowmotion)
	{	// Set
		strCol pInfo = GetCol(now, nowmotion);
		if(pInfo == null) return;
		pInfo.ATT = 0;
	}

	void Start() {}
	void Update() {}
}
