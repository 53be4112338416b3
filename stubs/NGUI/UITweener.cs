// Stands in for NGUI 2.x's tweens: UITweener (a linear, play-once tween driven by Update) and
// TweenTransform (moves between two transforms). At the end it sends callWhenFinished to eventReceiver.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor = 0f;
	float mAmountPerDelta = 1f;

	float amountPerDelta { get { return duration > 0f ? 1f / duration : 1000f; } }

	// Plays forward from the start, or backward once the tween has moved.
	public void Toggle()
	{
		mAmountPerDelta = mFactor > 0f ? -amountPerDelta : amountPerDelta;
		enabled = true;
	}

	void Update()
	{
		mFactor += mAmountPerDelta * Time.deltaTime;
		if (mFactor > 1f || mFactor < 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			if ((mFactor == 1f && mAmountPerDelta > 0f) || (mFactor == 0f && mAmountPerDelta < 0f))
				enabled = false;
		}
		else OnUpdate(mFactor);
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	protected override void OnUpdate(float factor)
	{
		if (from == null || to == null) return;
		transform.position = from.position * (1f - factor) + to.position * factor;
		transform.rotation = Quaternion.Slerp(from.rotation, to.rotation, factor);
		transform.localScale = from.localScale * (1f - factor) + to.localScale * factor;
	}
}
