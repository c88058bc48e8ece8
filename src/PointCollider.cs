using UnityEngine;

/// <summary>
/// While detection is on, hands the position of the pin this object touches on to PolygonControl.
/// The object's own Collider is left alone: it takes clicks, and PolygonControl switches it.
/// </summary>
public class PointCollider : MonoBehaviour
{
	ScriptLoader loader;
	bool detection;

	void Start()
	{
		loader = FindObjectOfType<ScriptLoader>();
	}

	public void SetColliderDetection(bool active)
	{
		detection = active;
	}

	void OnTriggerEnter(Collider other)
	{
		if(detection)
		{
			loader.PolygonCtrl.PinSelectPosition(other.transform.position);
		}
	}
}
