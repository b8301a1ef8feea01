using UnityEngine;
using System;

/// <summary>
/// One entry of the item catalogue, as the shop and the zones read it.
/// </summary>
[Serializable]
public class ItemAtributes
{
	public enum ItemTypesEnum
	{
		Fruits,Bugs,Plants,Energetics,Trainings
	}

	public enum TrainTypeEnum
	{
		Abs,TreeAbs,TreeArms,Burpees,Squats,PushUps1H,PushUps2H,BreakDance
	}

	public string Name;
	public int Value;
	public int Price;
	public ItemTypesEnum Type;
	public TrainTypeEnum TrainType;
	public Sprite Image;
	public GameObject Model;
	public bool Locked;
	public string Code;
	public bool ExclusiveItem;
	public bool SpecialItem;
}
