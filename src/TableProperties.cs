// What a top's button shows: its name and its price in coins.
[System.Serializable]
public class TableProperties {
	public string Name;
	public int Price;
}
