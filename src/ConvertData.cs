public class ConvertData
{
	public enum MyEnum
	{
		Warrior,
		Dualblade,
		BattleMage,
		All
	}

	/// <summary>
	/// Maps 1..3 to class names; 4 and any other value give "All".
	/// </summary>
	public static string Class(int index)
	{
		string text = "All";
		switch (index)
		{
		case 1:
			text = MyEnum.Warrior.ToString();
			break;
		case 2:
			text = MyEnum.Dualblade.ToString();
			break;
		case 3:
			text = MyEnum.BattleMage.ToString();
			break;
		case 4:
			text = MyEnum.All.ToString();
			break;
		default:
			text = "All";
			break;
		}
		return text;
	}

	/// <summary>
	/// Maps 1..4 to ranks C, B, A, S; any other value gives "C".
	/// </summary>
	public static string Rank(int index)
	{
		string result = "C";
		switch (index)
		{
		case 1:
			result = "C";
			break;
		case 2:
			result = "B";
			break;
		case 3:
			result = "A";
			break;
		case 4:
			result = "S";
			break;
		default:
			result = "C";
			break;
		}
		return result;
	}
}
