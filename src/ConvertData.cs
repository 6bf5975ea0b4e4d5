/// <summary>
/// Maps 1-based numeric codes to display strings: class codes 1 to 4 to the enum names, and rank
/// codes 1 to 4 to C, B, A and S.
/// </summary>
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
	/// Any code outside 1 to 4, including 0, gives "All", the same as 4.
	/// </summary>
	public static string Class(int index)
	{
		string className = "All";
		switch (index)
		{
		case 1:
			className = MyEnum.Warrior.ToString();
			break;
		case 2:
			className = MyEnum.Dualblade.ToString();
			break;
		case 3:
			className = MyEnum.BattleMage.ToString();
			break;
		case 4:
			className = MyEnum.All.ToString();
			break;
		default:
			className = "All";
			break;
		}
		return className;
	}

	/// <summary>
	/// Any code outside 1 to 4 gives "C", the same as 1.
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
