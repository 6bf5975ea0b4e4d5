/*
 * The List version of the Items-wrapper approach for JsonUtility, with the difference that an
 * empty input string yields a new empty list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class JsonHelperList
{
	[Serializable]
	private class Wrapper<T>
	{
		public List<T> Items;
	}

	public static List<T> FromJson<T>(string json)
	{
		// Only string.Empty takes this shortcut; any other input, including whitespace, goes to
		// JsonUtility.
		if (json == string.Empty)
		{
			return new List<T>();
		}
		Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
		return wrapper.Items;
	}

	public static string ToJson<T>(List<T> list)
	{
		Wrapper<T> wrapper = new Wrapper<T>
		{
			Items = list
		};
		return JsonUtility.ToJson(wrapper);
	}

	public static string ToJson<T>(List<T> list, bool prettyPrint)
	{
		Wrapper<T> wrapper = new Wrapper<T>
		{
			Items = list
		};
		return JsonUtility.ToJson(wrapper, prettyPrint);
	}
}
