using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the item catalogue of a scene.
/// </summary>
public class ItemList : MonoBehaviour
{
	public List<ItemAtributes> Items = new List<ItemAtributes>();
}
