using UnityEngine;

/// <summary>
/// Shows a text on this object's label.
/// </summary>
public class SetString : MonoBehaviour
{
	public void SetText(string szText)
	{
		GetComponent<UILabel>().text = szText;
	}
}
