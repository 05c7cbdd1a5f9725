/*
 * Loads an animation table from a binary TextAsset into rows of cells, steps a shared play cursor
 * (row Now2, cell Now_Motion, tick counter Ani_cnt) by one tick per call, and draws the cell under
 * that cursor. _Ani loops a row, while the _end_motion overloads stop at its last or a chosen cell
 * and report when they get there; the ticking methods reset cell and counter when asked for a
 * different row. Draw loads the texture named by the cell's Motion from the folder set by AniLoad
 * or SetSpr. Until AniLoad has filled m_FrameList, GetMotion finds nothing, so Draw returns early
 * and GetJX and GetJY give 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// One cell of a row: Motion names the texture Draw loads, JX and JY are added to the draw
/// position, and Ani_Time sets how many ticks the cell lasts.
/// </summary>
public class StrMotion
{
	// 모션 번호
	public int Motion = 0;
	// 팔 맞추기
	public int JX = 0;
	public int JX2 = 0;
	public int JY = 0;
	public int REAL_NO = 0;
	public int Ani_Time = 0;	
	public int BAN = 0;
}

/// <summary>
/// One animation row; Ani_Last is the number of cells played before looping.
/// </summary>
public class StrFrame
{	// 한 프레임에 몇 개의 모션을 가지고 있는가
	public int Ani_Last = 0;
	// 스트라이트 모션
	public List<StrMotion> m_MotionList = new List<StrMotion>();
}

public class AniMgr : MonoBehaviour
{
	private int Total_Frame;		// 모션 수
	private int LoadAni;			// 프레임 당 몇개의 모션이 들어 있는 지
	private int Now_Frame = 0;		// 읽고 있는 것
		
    private string m_szFilePath = null;		// 파일 경로
    private int Ani_cnt = 0;			// 애니 카운트
	private int Now_Motion = 0;			// 모션
	private int Now2 = 0, JUMP = 0; 	// 현재 프레임
	
    // 파일
    protected FileInfo _sourceFile = null;
    protected TextReader _reader = null;

	// 스트라이트 프레임
	public List<StrFrame> m_FrameList = new List<StrFrame>();
		
	// 리셋
	void Awake()
	{
		Total_Frame = 0;
		Now_Frame = 0;
		Ani_cnt = 0;
		Now2 = 0;
		JUMP = 0;
	}
	
	private StrMotion GetMotion() { return GetMotion(Now2, Now_Motion); }
	private StrMotion GetMotion(int p_iFrame, int p_iMotion)
	{	// 범위 검사
        if(p_iFrame < 0 || p_iFrame >= m_FrameList.Count) return null;
        if(p_iMotion < 0 || p_iMotion >= m_FrameList[p_iFrame].m_MotionList.Count) return null;
		StrMotion pInfo = m_FrameList[p_iFrame].m_MotionList[p_iMotion];
		// AniLoad keeps slots marked -2 so they hold their place in the row; this check makes them
		// count as blank, so Draw skips them and GetJX and GetJY return 0.
		if(pInfo.Motion < 0) return null;
		return pInfo;
	}
	
	// 어깨
	public int GetJX()
	{
		StrMotion pInfo = GetMotion();
		if(pInfo != null) return pInfo.JX;
		return 0;
	}
	// 어깨
	public int GetJY()
	{
		StrMotion pInfo = GetMotion();
		if(pInfo != null) return pInfo.JY;
		return 0;
	}
	
	// File load
	private void Release()
	{	// Clear
		for(int i = 0; i < m_FrameList.Count; i++ ) m_FrameList.RemoveAt(i);
		m_FrameList.Clear();
	}

	/// <summary>
	/// 초기화
	/// </summary>
	private void _Init()
	{
		Now_Motion = 0;
		Ani_cnt = 0;
	}

	/// <summary>
	/// 모션 초기화 
	/// </summary>
	private void _Init(int istart)
	{
		Now_Motion = istart;
		Ani_cnt = 0;
	}
	
	public int GetNow_Motion()
	{
		return Now_Motion;
	}
	private void AddNowMotion()
	{
		Now_Motion++;
	}
	
	private void SetNowMotion(int inow)
	{
		Now_Motion = inow;
	}
	
	private void SetLastMotion(int Now)
	{
		Now_Motion = m_FrameList[Now].Ani_Last-1;
	}
	
	private void _SetNow2(int iani)
	{
		Now2 = iani;
	}
	
	private int _GetNow2()
	{
		return Now2;
	}

	/// <summary>
	/// 애니메이션 Loop
	/// </summary>
	public void _Ani(int Now)
	{
		if(Now<0 || Now>=m_FrameList.Count) return;
		// Ani_Last is a cell count, so the row plays indices 0 to Ani_Last-1.
		if(Now_Motion>=m_FrameList[Now].Ani_Last)
			Now_Motion = 0;
						
		// Checked after the wrap, so a row whose Ani_Last exceeds its stored cell count makes the
		// tick return instead of indexing past the list.
		if(Now_Motion<0 || Now_Motion>=m_FrameList[Now].m_MotionList.Count) return;
		
		// 새로운 액션
		if(Now2!=Now) { Now2=Now; _Init(); }
		// 키값을 가지고온다.
		if(Ani_cnt++>m_FrameList[Now].m_MotionList[Now_Motion].Ani_Time) {
			// Reached when the counter's value before incrementing exceeds Ani_Time: with Ani_Time
			// 2 the old values 0, 1 and 2 fail and 3 passes, so the cell advances on every fourth
			// call after a reset.
			Ani_cnt = 0;
			Now_Motion++;
			// 반복
			if(Now_Motion>=m_FrameList[Now].Ani_Last) Now_Motion = 0;
		}
	}
	
	/// <summary>
	/// 애니메이션이 끝났는지?
	/// </summary>
	public bool _end_motion(int Now)
	{
		if(Now<0 || Now>=m_FrameList.Count) return false;

		if(Now_Motion<0 || Now_Motion>=m_FrameList[Now].m_MotionList.Count) return false;
		
		// 새로운 액션
		if(Now2!=Now) { Now2=Now; _Init(); }
		// 키값을 가지고온다.
		if(Ani_cnt++>m_FrameList[Now].m_MotionList[Now_Motion].Ani_Time) {
			Ani_cnt = 0;
			Now_Motion++;
			// 끝난다
			if(Now_Motion>=m_FrameList[Now].Ani_Last) { 
				// Holds the cursor on cell Ani_Last-1 so the final image stays drawn; later calls
				// count through that cell again and return true once more each time it expires.
				SetLastMotion(Now);
				return true;
			}
		}
		return false;		
	}
	
	/// <summary>
	/// 1차 콤보 캔슬을 위한 할수
	/// </summary>
	public bool IsEndMotion(int Now)
	{
		// Unlike _end_motion this neither ticks nor switches rows; it only reports whether the
		// cursor sits on or past the last cell, e.g. Ani_Last 5 gives true from cell 4 on.
		if(Now<0 || Now>=m_FrameList.Count) return false;
		if(Now_Motion<0 || Now_Motion>=m_FrameList[Now].m_MotionList.Count) return false;
		// 새로운 액션
		if(Now_Motion>=m_FrameList[Now].Ani_Last-1)
			return true;
		return false;
	}
	
	/// <summary>
	/// 애니메이션이 끝났는지?
	/// </summary>
	public bool _end_motion(int Now,int iendmotion)
	{
		if(Now<0 || Now>=m_FrameList.Count) return false;
		if(Now_Motion<0 || Now_Motion>=m_FrameList[Now].m_MotionList.Count) return false;
		
		// 새로운 액션
		if(Now2!=Now) { Now2=Now; _Init(); }
		// 키값을 가지고온다.
		if(Ani_cnt++>m_FrameList[Now].m_MotionList[Now_Motion].Ani_Time) {
			Ani_cnt = 0;
			Now_Motion++;
			// 끝난다
			if(Now_Motion>iendmotion) { 
				// The end is the caller's cell rather than Ani_Last: with iendmotion 2, once cell
				// 2 expires the cursor reaches 3, is put back to 2 and true is returned.
				Now_Motion = iendmotion;
				return true;
			}
		}
		return false;		
	}

    // 파일을 바이트 배열로 읽기
    private byte[] LoadFileToBytes(string filePath)
    {
        string dataPath = Application.dataPath + "/Resources/" + filePath;

        _sourceFile = new FileInfo(dataPath);
        if (_sourceFile != null && _sourceFile.Exists)
        {
            _reader = _sourceFile.OpenText();
        }

        if (_reader == null)
        {
            Debug.LogError("File not found or not readable : " + dataPath);
        }

        if (_reader == null)
        {	// 읽기 실패
            Debug.LogError("LoadFile Fail : " + filePath);
            return null;
        }

        string text = _reader.ReadLine();
        {	// free
            _sourceFile = null;
            _reader.Dispose();
            _reader = null;

            // Encoding.Default depends on the runtime, so the same text can yield different bytes
            // on different platforms.
            return System.Text.Encoding.Default.GetBytes(text);
        }
    }
	
	/// <summary>
	/// Changes only the folder Draw loads textures from; the table from AniLoad is kept, so the new
	/// folder is drawn with the same motion numbers and offsets.
	/// </summary>
	public void SetSpr(string szFileName)
	{
		m_szFilePath = szFileName;
	}
	
	/// <summary>
	/// The file is a run of two-byte values read in sections: row count and slots per row, then a
	/// motion number per slot, one Ani_Last per row, JX, JX2 and JY per slot, and finally a time
	/// per slot. Each section walks every row and slot, so iindex advances the same amount whatever
	/// is kept.
	/// </summary>
	public void AniLoad(string szFileName, string szFilePath)
    { // 파일이름 보관
        m_szFilePath = szFilePath;
        
        // MainMenu
        TextAsset txt = (Resources.Load(szFileName)) as TextAsset;
        byte[] data = txt.bytes;

        int iindex = 0;
        // 전체 몇 줄
        Total_Frame = Parse.Instance.GetShort(data, iindex); iindex += 2;
        // 줄 당 몇개
        LoadAni = Parse.Instance.GetShort(data, iindex); iindex += 2;

        int i, j;
		// 메모리 할당
		for(i=0;i<Total_Frame;i++)
		{
			StrFrame fm = new StrFrame();
			m_FrameList.Add(fm);
		}

        // 모션 번호
        i = 0;
		for(; i<Total_Frame; i++)
        {
            j = 0;
			for(; j<LoadAni; j++)
            {
				int iMotion = Parse.Instance.GetShort(data, iindex); iindex += 2;
				// Other negative numbers are dropped, so cells after a dropped slot move down one
				// place in the row's list.
				if(iMotion >= 0 || iMotion == -2) {
					StrMotion pInfo = new StrMotion();
					pInfo.Motion = iMotion;
					m_FrameList[i].m_MotionList.Add(pInfo);
				}
			}
		}
		// 한 줄에 몇 개의 그림이 들어가 있는지
		i = 0;
		for(; i<Total_Frame; i++)
		{
			m_FrameList[i].Ani_Last = Parse.Instance.GetShort(data, iindex); iindex += 2;
		}
		// 어깨 맞추기
		i = 0;
		for(; i<Total_Frame; i++)
		{
            j = 0;
			for(; j<LoadAni; j++)
            {
                int iJX = Parse.Instance.GetShort(data, iindex); iindex += 2;
                int iJX2 = Parse.Instance.GetShort(data, iindex); iindex += 2;
                int iJY = Parse.Instance.GetShort(data, iindex); iindex += 2;
                // Slots past the number of kept cells are still read and discarded, which keeps
                // iindex in step with the file.
                if(j < m_FrameList[i].m_MotionList.Count) {
					m_FrameList[i].m_MotionList[j].JX = iJX;
					m_FrameList[i].m_MotionList[j].JX2 = iJX2;
	                m_FrameList[i].m_MotionList[j].JY = iJY;
				}
			}
		}
		// 한 장의 이미지 시간
		i = 0;
		for(; i<Total_Frame; i++)
		{
            j = 0;
			for(; j<LoadAni; j++)
            {
                int iTime = Parse.Instance.GetShort(data, iindex); iindex += 2;
                if(j < m_FrameList[i].m_MotionList.Count)  {
					m_FrameList[i].m_MotionList[j].Ani_Time = iTime;
				}
			}
		}
    }

	
	/// <summary>
	/// d 1 draws the texture as is and d 2 draws it mirrored; any other value leaves material and
	/// transform unchanged. The texture is loaded on every call from
	/// img/&lt;folder&gt;/&lt;Motion&gt;.
	/// </summary>
	public void Draw(float fPosX, float fPosY, int d, Material material, Transform trans)
	{
		StrMotion pInfo = GetMotion();
		if(pInfo == null) return;

		switch(d)
		{
		case 1:	// 좌에서 우로
			material.mainTexture = (Resources.Load("img/" + m_szFilePath + "/"+pInfo.Motion,
			                                              typeof(Texture)) as Texture);
			material.SetTextureScale ("_MainTex", new Vector2 (1, 1));
			material.SetTextureOffset ("_MainTex", new Vector2 (0, 0));
			// Size follows the texture at a tenth of its pixels, e.g. a 340 by 240 image gives a
			// scale of 34 by 24 on x and z.
			trans.localScale = new Vector3(material.mainTexture.width/10f, 1, material.mainTexture.height/10f);
			// Position
			Vector3 pos = trans.position;
			pos.x = fPosX+pInfo.JX;
			pos.y = fPosY+pInfo.JY;
			trans.position = pos;
			break;
		case 2:	// 우측에서 좌측
			material.mainTexture = (Resources.Load("img/" + m_szFilePath + "/"+pInfo.Motion,
			                                              typeof(Texture)) as Texture);
			// Scale -1 with offset 1 maps texture u to 1-u, flipping the image left to right; JX
			// is subtracted below so the offset mirrors with it.
			material.SetTextureScale ("_MainTex", new Vector2 (-1, 1));
			material.SetTextureOffset ("_MainTex", new Vector2 (1, 0));
			trans.localScale = new Vector3(material.mainTexture.width/10f, 1, material.mainTexture.height/10f);
			// Position
			Vector3 pos2 = trans.position;
			pos2.x = fPosX-pInfo.JX;
			pos2.y = fPosY+pInfo.JY;
			trans.position = pos2;
			break;
		}
	}

	// Start
	void Start() { }
	// Update
	void Update() { }
}
