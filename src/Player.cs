/*
 * Serializable hero stats row, filled from DataPlayer.csv by CreatDataJson and saved as an array;
 * SlgShard has no CSV column.
 */
using System;

[Serializable]
public class Player
{
	public int ID;

	public string Name;

	public string Race;

	public string Sex;

	public int Class;

	public int Rank;

	public float Damage;

	public float MagicPower;

	public float Hp;

	public float ColdownSkill;

	public int Level;

	public int SlgShard;
}
