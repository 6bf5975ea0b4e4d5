/*
 * Serializable record of one item, saved in a PlayerPrefs list by CreatDataJson.
 */
using System;

[Serializable]
public class Items
{
	public int Id;

	public int AddStamina;

	public int AddCoin;

	public int BuyCost;

	public int SellCost;

	public string Description;

	public string ItemName = string.Empty;
}
