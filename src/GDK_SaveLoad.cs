using System.IO;
using UnityEngine;

// Keeps SaveData in a file under persistentDataPath.
public static class GDK_SaveLoad {

	static string SavePath {
		get { return Path.Combine(Application.persistentDataPath, "save.json"); }
	}

	public static void SaveProgress () {
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(SavePath, JsonUtility.ToJson(SaveData.Instance));
	}

	public static void LoadProgress () {
		if (File.Exists(SavePath))
			SaveData.Instance = JsonUtility.FromJson<SaveData>(File.ReadAllText(SavePath));
	}
}
