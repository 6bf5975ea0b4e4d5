/*
 * Serializable record of one equipment piece, which CreatDataJson stores both in the owned list
 * and in the single Change entries.
 */
using System;

[Serializable]
public class Equipments
{
	public int Id;

	public string Type;

	public int Rate;

	public int Class;

	public int LevelEquipment;

	public float AddHp;

	public float AddDame;

	public float AddAttackSpeed;

	public float AddMoveSpeed;

	public int BuyCost;

	public int SellCost;

	public int SlotEquip;

	public bool Equiped;

	public string ItemName = string.Empty;

	/// <summary>
	/// Copies every field except Rate, which keeps this instance's current value, so a copy made
	/// into a new Equipments has Rate 0.
	/// </summary>
	public void Copy(Equipments t)
	{
		Id = t.Id;
		Type = t.Type;
		ItemName = t.ItemName;
		Class = t.Class;
		LevelEquipment = t.LevelEquipment;
		AddHp = t.AddHp;
		AddDame = t.AddDame;
		AddAttackSpeed = t.AddAttackSpeed;
		AddMoveSpeed = t.AddMoveSpeed;
		BuyCost = t.BuyCost;
		SellCost = t.SellCost;
		SlotEquip = t.SlotEquip;
		Equiped = t.Equiped;
	}
}
