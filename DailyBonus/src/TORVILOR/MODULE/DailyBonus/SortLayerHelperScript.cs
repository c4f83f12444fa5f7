using UnityEngine;

namespace TORVILOR.MODULE.DailyBonus {

/// <summary>
/// Sets the sorting layer and order of every Renderer under this object, inactive ones included.
/// </summary>
public class SortLayerHelperScript : MonoBehaviour
{
	private string mLayerName = "Default";
	private int mLayerValue;

	public string LayerName
	{
		get { return mLayerName; }
		set { mLayerName = value; Apply(); }
	}

	public int LayerValue
	{
		get { return mLayerValue; }
		set { mLayerValue = value; Apply(); }
	}

	private void Apply()
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
		{
			r.sortingLayerName = mLayerName;
			r.sortingOrder = mLayerValue;
		}
	}
}}
