/*
 * Loads and saves the game's persistent state as JSON strings in PlayerPrefs: player info,
 * achievements, owned equipment and items, hero stats and five Change equipment entries, each held
 * in a static field for other code to read. Awake runs the loaders in a set order. Each loader
 * writes a default under its key when none is stored, then parses what is stored. The static Save
 * methods write a field back and replace it with a freshly parsed copy. Editor context-menu
 * commands rebuild the serialized hero and mission tables from CSV files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class CreatDataJson : MonoBehaviour
{
	/// <summary>
	/// These statics are null until this component's Awake has run.
	/// </summary>
	public static SaveDataInfo SaveDataInfo;

	public static Achievement SaveAchievement;

	public static List<Equipments> ListDataEquip;

	public static List<Items> ListDataItems;

	public static Player[] ListDataPlayer;

	public static DescriptMission[] DescriptDataMission;

	/// <summary>
	/// Serialized tables that the context-menu commands can fill; Awake exposes the mission table
	/// and uses the hero table as the first-run default.
	/// </summary>
	[SerializeField]
	private DescriptMission[] DescriptMission;

	[SerializeField]
	private Player[] ListsPlayer;

	/// <summary>
	/// Each Change field mirrors the PlayerPrefs key of the same name.
	/// </summary>
	public static Equipments ChangeAmor;

	public static Equipments ChangeSword;

	public static Equipments ChangeArtifact;

	public static Equipments ChangeSpell1;

	public static Equipments ChangeSpell2;

	/// <summary>
	/// GetDataEquip must come before GetChangeSpell1, because on first run SetChangeSpell1 adds to
	/// ListDataEquip and saves it.
	/// </summary>
	private void Awake()
	{
		GetDataEquip();
		GetDataInfo();
		GetDataItems();
		GetDataPlayer();
		GetAchievement();
		GetDescriptMission();
		GetChangeAmor();
		GetChangeSword();
		GetChangeArtifact();
		GetChangeSpell1();
		GetChangeSpell2();
	}

	/// <summary>
	/// Stores an empty string, which still reads as unset, so GetChangeAmor rewrites this default
	/// on each launch; the sword and artifact setters behave the same way.
	/// </summary>
	private void SetChangeAmor()
	{
		PlayerPrefs.SetString("ChangeAmor", string.Empty);
	}

	private void SetChangeSword()
	{
		PlayerPrefs.SetString("ChangeSword", string.Empty);
	}

	private void SetChangeArtifact()
	{
		PlayerPrefs.SetString("ChangeArtifact", string.Empty);
	}

	/// <summary>
	/// First-run default for Spell1: takes the fireball prefab's Equipments, adds a copy to the
	/// owned list and marks entry 0 equipped in slot 1, which is the new copy only if the list was
	/// empty.
	/// </summary>
	private void SetChangeSpell1()
	{
		Equipments infomations = Resources.Load<GameObject>("equipment/spell1_fireball").GetComponent<EquipController>().Infomations;
		Equipments equipments = new Equipments();
		equipments.Copy(infomations);
		ListDataEquip.Add(equipments);
		ListDataEquip[0].Equiped = true;
		ListDataEquip[0].SlotEquip = 1;
		// The prefab's own instance is assigned here, but SaveChangeSpell1 replaces it with a
		// parsed copy, so the prefab data is not shared afterwards.
		ChangeSpell1 = infomations;
		SaveChangeSpell1();
		SaveSetDataEquip();
	}

	private void SetChangeSpell2()
	{
		PlayerPrefs.SetString("ChangeSpell2", string.Empty);
	}

	/// <summary>
	/// The default comes from SaveDataInfo's field initializers: Stamina 120, MaxLevel 1 and the
	/// other counts 0.
	/// </summary>
	private void SetDataInfo()
	{
		string json = JsonUtility.ToJson(new SaveDataInfo(), true);
		PlayerPrefs.SetString("SaveDataInfo", json);
	}

	/// <summary>
	/// An empty list still serializes to an object with an empty Items array, so the key is no
	/// longer empty afterwards.
	/// </summary>
	private void SetDataEquip()
	{
		string json = JsonHelperList.ToJson(new List<Equipments>(), true);
		PlayerPrefs.SetString("SaveDataEquip", json);
	}

	private void SetDataItems()
	{
		string json = JsonHelperList.ToJson(new List<Items>(), true);
		PlayerPrefs.SetString("SaveDataItems", json);
	}

	/// <summary>
	/// The default hero table is this component's ListsPlayer array, which UpdatePlayerData can
	/// fill from CSV.
	/// </summary>
	private void SetDataPlayer()
	{
		string json = JsonHelper.ToJson(ListsPlayer, true);
		PlayerPrefs.SetString("SaveDataPlayer", json);
	}

	private void SetAchievement()
	{
		string json = JsonUtility.ToJson(new Achievement(), true);
		PlayerPrefs.SetString("SaveAchievement", json);
	}

	/// <summary>
	/// Load pattern shared by the Get methods: seed a default when the key is absent or empty, then
	/// parse the stored string into the static field.
	/// </summary>
	public void GetChangeAmor()
	{
		if (PlayerPrefs.GetString("ChangeAmor", string.Empty) == string.Empty)
		{
			SetChangeAmor();
		}
		string json = PlayerPrefs.GetString("ChangeAmor");
		ChangeAmor = JsonUtility.FromJson<Equipments>(json);
	}

	public void GetChangeSword()
	{
		if (PlayerPrefs.GetString("ChangeSword", string.Empty) == string.Empty)
		{
			SetChangeSword();
		}
		string json = PlayerPrefs.GetString("ChangeSword");
		ChangeSword = JsonUtility.FromJson<Equipments>(json);
	}

	public void GetChangeArtifact()
	{
		if (PlayerPrefs.GetString("ChangeArtifact", string.Empty) == string.Empty)
		{
			SetChangeArtifact();
		}
		string json = PlayerPrefs.GetString("ChangeArtifact");
		ChangeArtifact = JsonUtility.FromJson<Equipments>(json);
	}

	/// <summary>
	/// A single space as the fallback means only an absent key runs SetChangeSpell1; a stored empty
	/// string would be parsed as is.
	/// </summary>
	public void GetChangeSpell1()
	{
		if (PlayerPrefs.GetString("ChangeSpell1", " ") == " ")
		{
			SetChangeSpell1();
		}
		string json = PlayerPrefs.GetString("ChangeSpell1");
		ChangeSpell1 = JsonUtility.FromJson<Equipments>(json);
	}

	public void GetChangeSpell2()
	{
		// After SetChangeSpell2 has stored an empty string, later launches skip it, because ""
		// differs from the " " fallback, and parse the empty string directly.
		if (PlayerPrefs.GetString("ChangeSpell2", " ") == " ")
		{
			SetChangeSpell2();
		}
		string json = PlayerPrefs.GetString("ChangeSpell2");
		ChangeSpell2 = JsonUtility.FromJson<Equipments>(json);
	}

	public void GetDataInfo()
	{
		if (PlayerPrefs.GetString("SaveDataInfo", string.Empty) == string.Empty)
		{
			SetDataInfo();
		}
		string json = PlayerPrefs.GetString("SaveDataInfo");
		SaveDataInfo = JsonUtility.FromJson<SaveDataInfo>(json);
	}

	public void GetDataEquip()
	{
		if (PlayerPrefs.GetString("SaveDataEquip", string.Empty) == string.Empty)
		{
			SetDataEquip();
		}
		string json = PlayerPrefs.GetString("SaveDataEquip");
		ListDataEquip = JsonHelperList.FromJson<Equipments>(json);
	}

	public void GetDataItems()
	{
		if (PlayerPrefs.GetString("SaveDataItems", string.Empty) == string.Empty)
		{
			SetDataItems();
		}
		string json = PlayerPrefs.GetString("SaveDataItems");
		ListDataItems = JsonHelperList.FromJson<Items>(json);
	}

	public void GetDataPlayer()
	{
		if (PlayerPrefs.GetString("SaveDataPlayer", string.Empty) == string.Empty)
		{
			SetDataPlayer();
		}
		string json = PlayerPrefs.GetString("SaveDataPlayer");
		ListDataPlayer = JsonHelper.FromJson<Player>(json);
	}

	public void GetAchievement()
	{
		if (PlayerPrefs.GetString("SaveAchievement", string.Empty) == string.Empty)
		{
			SetAchievement();
		}
		string json = PlayerPrefs.GetString("SaveAchievement");
		SaveAchievement = JsonUtility.FromJson<Achievement>(json);
	}

	/// <summary>
	/// Mission data comes only from the serialized array, not from PlayerPrefs.
	/// </summary>
	public void GetDescriptMission()
	{
		DescriptDataMission = DescriptMission;
	}

	/// <summary>
	/// The JSON round trip makes the static field a new object that matches what was stored,
	/// detached from any reference a caller still holds.
	/// </summary>
	public static void SaveChangeAmor()
	{
		string json = JsonUtility.ToJson(ChangeAmor, true);
		PlayerPrefs.SetString("ChangeAmor", json);
		ChangeAmor = JsonUtility.FromJson<Equipments>(json);
	}

	public static void SaveChangeSword()
	{
		string json = JsonUtility.ToJson(ChangeSword, true);
		PlayerPrefs.SetString("ChangeSword", json);
		ChangeSword = JsonUtility.FromJson<Equipments>(json);
	}

	public static void SaveChangeArtifact()
	{
		string json = JsonUtility.ToJson(ChangeArtifact, true);
		PlayerPrefs.SetString("ChangeArtifact", json);
		ChangeArtifact = JsonUtility.FromJson<Equipments>(json);
	}

	public static void SaveChangeSpell1()
	{
		string json = JsonUtility.ToJson(ChangeSpell1, true);
		PlayerPrefs.SetString("ChangeSpell1", json);
		ChangeSpell1 = JsonUtility.FromJson<Equipments>(json);
	}

	public static void SaveChangeSpell2()
	{
		string json = JsonUtility.ToJson(ChangeSpell2, true);
		PlayerPrefs.SetString("ChangeSpell2", json);
		ChangeSpell2 = JsonUtility.FromJson<Equipments>(json);
	}

	public static void SaveSetDataInfo()
	{
		string json = JsonUtility.ToJson(SaveDataInfo, true);
		PlayerPrefs.SetString("SaveDataInfo", json);
		SaveDataInfo = JsonUtility.FromJson<SaveDataInfo>(json);
	}

	/// <summary>
	/// The list is replaced too, so code holding the old ListDataEquip or its elements no longer
	/// edits the saved data.
	/// </summary>
	public static void SaveSetDataEquip()
	{
		string json = JsonHelperList.ToJson(ListDataEquip, true);
		PlayerPrefs.SetString("SaveDataEquip", json);
		ListDataEquip = JsonHelperList.FromJson<Equipments>(json);
	}

	public static void SaveSetDataItems()
	{
		string json = JsonHelperList.ToJson(ListDataItems, true);
		PlayerPrefs.SetString("SaveDataItems", json);
		ListDataItems = JsonHelperList.FromJson<Items>(json);
	}

	public static void SaveSetDataPlayer()
	{
		string json = JsonHelper.ToJson(ListDataPlayer, true);
		PlayerPrefs.SetString("SaveDataPlayer", json);
		ListDataPlayer = JsonHelper.FromJson<Player>(json);
	}

	public static void SaveSetAchievement()
	{
		string json = JsonUtility.ToJson(SaveAchievement, true);
		PlayerPrefs.SetString("SaveAchievement", json);
		SaveAchievement = JsonUtility.FromJson<Achievement>(json);
	}

	/// <summary>
	/// Reads a CSV from the FileDataEditor folder under Application.dataPath and drops its first
	/// line as a header; a missing file throws, and so does an empty one at RemoveAt(0).
	/// </summary>
	public static List<string> GetListData(string fileName)
	{
		string folder = Application.dataPath + "/FileDataEditor/";
		List<string> list = File.ReadAllLines(folder + fileName).ToList();
		list.RemoveAt(0);
		return list;
	}

	/// <summary>
	/// Each data row becomes one Player, with columns in the fixed order ID, Name, Race, Sex,
	/// Class, Rank, Damage, MagicPower, Hp, ColdownSkill, Level. Only the serialized array changes,
	/// and stored SaveDataPlayer is seeded from it only while that key is unset.
	/// </summary>
	[ContextMenu("Update Player Data")]
	public void UpdatePlayerData()
	{
		List<string> listData = GetListData("DataPlayer.csv");
		ListsPlayer = new Player[listData.Count];
		for (int i = 0; i < listData.Count; i++)
		{
			ListsPlayer[i] = new Player();
			// A plain comma split means a quoted cell that contains a comma shifts the later
			// columns; a row with fewer than 11 cells throws IndexOutOfRangeException, and a
			// non-numeric cell throws FormatException.
			string[] cells = listData[i].Split(',');
			ListsPlayer[i].ID = Convert.ToInt32(cells[0]);
			ListsPlayer[i].Name = cells[1];
			ListsPlayer[i].Race = cells[2];
			ListsPlayer[i].Sex = cells[3];
			ListsPlayer[i].Class = Convert.ToInt32(cells[4]);
			ListsPlayer[i].Rank = Convert.ToInt32(cells[5]);
			ListsPlayer[i].Damage = Convert.ToInt32(cells[6]);
			ListsPlayer[i].MagicPower = Convert.ToInt32(cells[7]);
			// Convert.ToSingle parses with the current culture, so the decimal separator follows
			// the system locale.
			ListsPlayer[i].Hp = Convert.ToSingle(cells[8]);
			ListsPlayer[i].ColdownSkill = Convert.ToSingle(cells[9]);
			ListsPlayer[i].Level = Convert.ToInt32(cells[10]);
		}
	}

	/// <summary>
	/// Mission rows need 18 cells: Mission, Descript, five AvatarE values, five TypeDrop and Drop
	/// pairs, then BonusCoin; the result reaches DescriptDataMission on the next Awake.
	/// </summary>
	[ContextMenu("Update Descript Mission")]
	public void UpdateDescriptMission()
	{
		List<string> listData = GetListData("DescriptMission.csv");
		DescriptMission = new DescriptMission[listData.Count];
		for (int i = 0; i < listData.Count; i++)
		{
			DescriptMission[i] = new DescriptMission();
			string[] cells = listData[i].Split(',');
			DescriptMission[i].Mission = Convert.ToInt32(cells[0]);
			DescriptMission[i].Descript = cells[1];
			DescriptMission[i].AvatarE1 = Convert.ToInt32(cells[2]);
			DescriptMission[i].AvatarE2 = Convert.ToInt32(cells[3]);
			DescriptMission[i].AvatarE3 = Convert.ToInt32(cells[4]);
			DescriptMission[i].AvatarE4 = Convert.ToInt32(cells[5]);
			DescriptMission[i].AvatarE5 = Convert.ToInt32(cells[6]);
			DescriptMission[i].TypeDrop1 = Convert.ToInt32(cells[7]);
			DescriptMission[i].Drop1 = Convert.ToInt32(cells[8]);
			DescriptMission[i].TypeDrop2 = Convert.ToInt32(cells[9]);
			DescriptMission[i].Drop2 = Convert.ToInt32(cells[10]);
			DescriptMission[i].TypeDrop3 = Convert.ToInt32(cells[11]);
			DescriptMission[i].Drop3 = Convert.ToInt32(cells[12]);
			DescriptMission[i].TypeDrop4 = Convert.ToInt32(cells[13]);
			DescriptMission[i].Drop4 = Convert.ToInt32(cells[14]);
			DescriptMission[i].TypeDrop5 = Convert.ToInt32(cells[15]);
			DescriptMission[i].Drop5 = Convert.ToInt32(cells[16]);
			DescriptMission[i].BonusCoin = Convert.ToInt32(cells[17]);
		}
	}
}
