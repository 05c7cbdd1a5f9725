using UnityEngine;

/// <summary>
/// This script is responsible for showing the list of languages to choose from,
/// and can be attached to the dropdown list widget. The list is populated when
/// the game starts, so if you add languages at runtime, they will show up here.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	/// <summary>
	/// Start the callback and load the current culture.
	/// </summary>

	void Start()
	{
		mList = GetComponent<UIPopupList>();
		// The list is filled and the selection set before the receiver is registered, so the
		// start-up selection raises no callback.
		UpdateList();
		mList.eventReceiver = gameObject;
		mList.functionName = "OnLanguageSelection";
	}

	/// <summary>
	/// Update the list of languages to select from.
	/// </summary>

	void UpdateList ()
	{
		// Without Localization, the popup keeps the items it already had.
		if (Localization.instance != null && Localization.instance.languages != null)
		{
			mList.items.Clear();

			for (int i = 0, imax = Localization.instance.languages.Length; i < imax; ++i)
			{
				TextAsset asset = Localization.instance.languages[i];
				// Null entries are skipped, so item positions may differ from the languages array.
				if (asset != null) mList.items.Add(asset.name);
			}
			mList.selection = Localization.instance.currentLanguage;
		}
	}

	/// <summary>
	/// Language selection callback function.
	/// </summary>

	void OnLanguageSelection (string language)
	{
		if (Localization.instance != null)
		{
			Localization.instance.currentLanguage = language;
		}
	}
}
