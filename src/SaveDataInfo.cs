/*
 * Player counters saved under SaveDataInfo; a fresh save starts with 120 Stamina and MaxLevel 1.
 */
using System;

[Serializable]
public class SaveDataInfo
{
	public int Coin;

	public int Gem;

	public int SlgItemHealth;

	public int Shard;

	public int Stamina = 120;

	public int MaxLevel = 1;
}
