/*
 * One row of the mission table, filled from DescriptMission.csv by CreatDataJson: mission number,
 * text, five avatar codes, five TypeDrop and Drop pairs and a coin bonus.
 */
using System;

[Serializable]
public class DescriptMission
{
	public int Mission;

	public string Descript;

	public int AvatarE1;

	public int AvatarE2;

	public int AvatarE3;

	public int AvatarE4;

	public int AvatarE5;

	public int TypeDrop1;

	public int Drop1;

	public int TypeDrop2;

	public int Drop2;

	public int TypeDrop3;

	public int Drop3;

	public int TypeDrop4;

	public int Drop4;

	public int TypeDrop5;

	public int Drop5;

	public int BonusCoin;
}
