using UnityEngine;

namespace TORVILOR.MODULE.DailyBonus {

public enum ItemState
{
	Got,
	PreGot,
	Normal
}

public static class C
{
	/// <summary>
	/// Width and height that a claimed gift grows to fit.
	/// </summary>
	public static readonly Vector2 ITEM_BOUND = new Vector2(160, 160);
}}
