// Stand-in for NGUI 2.x: UICheckbox keeps its checked state. Checking one of a radio group (the
// checkboxes sharing a radioButtonRoot) unchecks the others; every change is told to onStateChange
// and sent as functionName(bool) to eventReceiver (by default its own object).
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	// Without prefabs no checkbox starts checked; the screens check the ones they mean to.
	public bool startsChecked;
	public string functionName = "OnActivate";
	public OnStateChange onStateChange;

	// Properties, so that the scene wiring leaves them unset as a prefab would.
	public Transform radioButtonRoot { get; set; }
	public GameObject eventReceiver { get; set; }

	bool mChecked;
	bool mStarted;

	public bool isChecked
	{
		get { return mChecked; }
		// Once started, a radio button is unchecked only by checking another of its group.
		set
		{
			if (radioButtonRoot == null || value || !mStarted) Set(value);
		}
	}

	void Start()
	{
		mStarted = true;
		mChecked = !startsChecked;
		Set(startsChecked);
	}

	void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}

	void Set(bool state)
	{
		if (!mStarted)
		{
			mChecked = state;
			startsChecked = state;
			return;
		}
		if (mChecked == state) return;
		if (state && radioButtonRoot != null)
		{
			foreach (UICheckbox other in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
			{
				if (other != this && other.radioButtonRoot == radioButtonRoot) other.Set(false);
			}
		}
		mChecked = state;
		if (onStateChange != null) onStateChange(state);
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		if (!string.IsNullOrEmpty(functionName)) receiver.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
	}
}
