/*
 * Singleton holding settings shared across scenes: the background choice and its two change flags,
 * scale factors against a 480×320 layout, and random helpers. Instance finds an existing Global or
 * creates one. Awake keeps the first instance alive across loads and destroys duplicate
 * components.
 */
using UnityEngine;
using System.Collections;
public class Global : MonoBehaviour
{
	public const int BADAK_Y = -100;

	public const int SCREEN_X = 480;
	public const int SCREEN_Y = 320;

	private static Global _instance;

	public float Screen_X = Screen.width;
	public float Screen_Y = Screen.height;

	public float ScaleX = 1.0f;
	public float ScaleY = 1.0f;

	public float m_Width;
	public float m_Height;
	public int m_iMyIndex;
	public int m_iOtherIndex;
	public int m_iSelectChar1;
	public int m_iSelectChar2;
	public int m_iBgType;
	public bool m_bChangeBgFlag;
	public bool m_bChangeBgFlag2;

	public static Global Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(Global)) as Global;
				if (_instance == null)
				{
					_instance = new GameObject("Global").AddComponent<Global>();
				}
			}
			return _instance;
		}
	}

	/**
	 * Called when the game starts
	 */
	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (_instance != this)
		{
			Destroy(this);
		}
		Application.targetFrameRate = 60;
	}


	void Start()
	{
		Screen_X = Screen.width;
		Screen_Y = Screen.height;
		// Maps between screen pixels and the 480×320 layout; for example, a 960-wide screen gives
		// m_Width 0.5 and ScaleX 2.
		m_Width = SCREEN_X / Screen_X;
		m_Height = SCREEN_Y / Screen_Y;

		ScaleX = Screen_X/ SCREEN_X;
		ScaleY = Screen_Y / SCREEN_Y;
	}


	// Update is called once per frame
	void Update()
	{
	}

	public void InitBg()
	{
		m_bChangeBgFlag = true;
		m_bChangeBgFlag2 = true;
		// Both flags are set so BG and BG1 each reload, using the new type, 0 or 1.
		m_iBgType = random(2);
	}

	public int random(int imax)
	{
		// The integer Range excludes imax, so random(2) gives 0 or 1.
		return UnityEngine.Random.Range(0, imax);
	}
	public float randomf(float fmax)
	{
		return UnityEngine.Random.Range(0, fmax);
	}

	public float GetAddX(float xx)
	{

		return xx * Time.deltaTime;
	}

	public float GetDistance(float x1, float x2)
	{

		float x = x1 - x2;

		return Mathf.Abs(x);

	}



	public bool GetProbabilty(double p_Value)
	{
		double target = p_Value;
		// Draws 0 to 0.9999 in steps of 0.0001, so GetProbabilty(0.25) is true for 2500 of the
		// 10000 values.
		double number = random(10000) * 0.0001;

		if (number < target)
		{
			return true;
		}
		else
		{
			return false;
		}
	}




	public IEnumerator StartProgress()
	{
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.InversedLarge);
		Handheld.StartActivityIndicator();
		yield return null;
	}

	public void StopProgress()
	{
		Handheld.StopActivityIndicator();
	}


}
