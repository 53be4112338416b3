// Stands in for NGUI 2.x's controls: UISlider, UICheckbox, UIButton and UIButtonMessage.
// No input is read here; a click reaches a control as NGUI's OnClick message (SendMessage("OnClick")).
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	// Kept within 0..1, as NGUI does.
	public float sliderValue { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UICheckbox : MonoBehaviour
{
	public bool isChecked = true;
}

public class UIButton : MonoBehaviour
{
	bool mEnabled = true;

	public bool isEnabled { get { return mEnabled; } set { mEnabled = value; } }
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (enabled) Send();
	}

	// Sends functionName to the target (this object when none), with this object as its argument.
	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
