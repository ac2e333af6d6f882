using UnityEngine;

/// <summary>
/// The cooldown mask over a power-up slot: its height is the share of the cooldown still to run,
/// shrinking towards the slot's bottom edge.
/// </summary>
public class Transparent : MonoBehaviour
{
	Vector3 _fullScale;
	Vector3 _basePosition;
	
	void Awake()
	{
		_fullScale = transform.localScale;
		_basePosition = transform.position;
		ChangeColdDown(1f, 1f);
	}
	
	public void SetSizeFromSlot(Vector3 slotScale)
	{
		_fullScale = slotScale;
	}
	
	/// <summary>
	/// (0, 1) covers the slot, (max, max) uncovers it.
	/// </summary>
	public void ChangeColdDown(float current, float max)
	{
		float share = Mathf.Clamp01(1f - current / max);
		transform.localScale = new Vector3(_fullScale.x, _fullScale.y * share, _fullScale.z);
		transform.position = new Vector3(_basePosition.x, _basePosition.y - _fullScale.y * (1f - share) / 2f, _basePosition.z);
	}
}
