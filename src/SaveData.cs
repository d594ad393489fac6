using System.Collections.Generic;

// The saved progress, written and read by GDK_SaveLoad.
[System.Serializable]
public class SaveData {

	public static SaveData Instance = new SaveData();

	public List<bool> isTopUnlocked = new List<bool>();
	public int CurrentTop;
	public int Coins;
	public bool Vibration = true;
}
