/*
 * Saves an object as JSON to a .ssb file in Application.persistentDataPath and reads it back by
 * the same file name.
 */
using System.IO;
using UnityEngine;

public class MyFile
{
	public static void SaveScriptableObject<T>(string fileName, T data)
	{
		string contents = JsonUtility.ToJson(data);
		File.WriteAllText(Application.persistentDataPath + "/" + fileName + ".ssb", contents);
	}

	public static T ReadScriptableObject<T>(string fileName)
	{
		if (File.Exists(Application.persistentDataPath + "/" + fileName + ".ssb"))
		{
			string json = File.ReadAllText(Application.persistentDataPath + "/" + fileName + ".ssb");
			return JsonUtility.FromJson<T>(json);
		}
		// When the file is missing, a reference type gets null, while a value type such as int
		// makes ChangeType throw InvalidCastException.
		return (T)System.Convert.ChangeType(null, typeof(T));
	}
}
