/*
 * Lets Unity's JsonUtility handle arrays, which it cannot take at the top level, by wrapping each
 * array in an object with a single Items field.
 */
using System;
using UnityEngine;

public static class JsonHelper
{
	[Serializable]
	private class Wrapper<T>
	{
		public T[] Items;
	}

	public static T[] FromJson<T>(string json)
	{
		// The input must use the same Items wrapper that ToJson writes, or the array will not be
		// found.
		Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
		return wrapper.Items;
	}

	public static string ToJson<T>(T[] array)
	{
		Wrapper<T> wrapper = new Wrapper<T>
		{
			Items = array
		};
		return JsonUtility.ToJson(wrapper);
	}

	public static string ToJson<T>(T[] array, bool prettyPrint)
	{
		Wrapper<T> wrapper = new Wrapper<T>
		{
			Items = array
		};
		return JsonUtility.ToJson(wrapper, prettyPrint);
	}
}
