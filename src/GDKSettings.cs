// The game's settings.
public static class GDKSettings {

	static int totalTops;

	public static void SetTotalTops (int count) {
		totalTops = count;
	}

	public static float GetFadeDuration () {
		return 0.5f;
	}
}
