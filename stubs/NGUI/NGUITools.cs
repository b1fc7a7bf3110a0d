// Stand-in for NGUI 2.x: NGUITools, the helpers the screens call. There is no sound to play.
using UnityEngine;

public static class NGUITools
{
	// Kept in PlayerPrefs ("Sound"), as NGUI keeps it, in hundredths.
	public static float soundVolume
	{
		get { return PlayerPrefs.GetInt("Sound", 100) / 100f; }
		set { PlayerPrefs.SetInt("Sound", Mathf.RoundToInt(value * 100f)); }
	}

	public static AudioSource PlaySound(AudioClip clip)
	{
		return null;
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (state) Activate(go.transform);
		else go.SetActive(false);
	}

	// Activates the object and, when none of its children is active, each child the same way
	// (kept from engines where a child's active state did not follow its parent's).
	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		foreach (Transform child in t)
		{
			if (child.gameObject.activeSelf) return;
		}
		foreach (Transform child in t)
		{
			Activate(child);
		}
	}

	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		GameObject child = new GameObject();
		child.transform.parent = go.transform;
		child.transform.localPosition = Vector3.zero;
		child.transform.localRotation = Quaternion.identity;
		child.transform.localScale = Vector3.one;
		return child.AddComponent<T>();
	}
}
