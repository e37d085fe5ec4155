using UnityEngine;

/// <summary>
/// child tranform が見つからない場合に自動で検索し取得できる拡張メソッド
/// </summary>
public static class TransformExtension
{
	/// <summary>
	/// transformを再帰的に検索し、指定した名前のTransformを取得します
	/// </summary>
	/// <returns>hit したTransform</returns>
	/// <param name="aParent">A parent.</param>
	/// <param name="aName">A name.</param>
	public static Transform FindChildByRecursive (this Transform aParent, string aName)
	{
		// Find checks direct children (or a slash path) first, so a shallower match wins over a
		// deeper one.
		var result = aParent.Find (aName);

		if (result != null) {
			return result;
		}

		// Depth-first over children; returns the first match in child order, or null if none
		// anywhere below.
		foreach (Transform child in aParent) {
			result = FindChildByRecursive (child, aName);
			if (result != null) {
				return result;
			}
		}

		return null;
	}
}
