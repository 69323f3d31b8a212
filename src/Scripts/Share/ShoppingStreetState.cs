/*
 * A serializable holder for an array of transform points.
 */
using UnityEngine;
using System;

[Serializable]
class ShoppingStreetState  {
	
	/// <summary>
	/// 就绪位置，步长10
	/// </summary>
	public Transform[] m_Points;

	public ShoppingStreetState() {
	}
}
