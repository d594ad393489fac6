using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI; // Uses Unity ui's

// Custom Scripts

public class PlayerSelector : MonoBehaviour {

	public GameObject[] PlayerPrefabs;   // Use this to spawn types of players
	public List<Table> TopButtons = new List<Table> ();  // To store types of players buttons
	// These parts will be used to create a player selection Screen
	public GameObject TopPrefab;
	public Transform TopParent;
	public TableProperties[] Tops;
	private GameObject CurrentPlayer;

	private void Start()
	{
		// This must run before the buttons are built so that the unlock list holds an entry for
		// every prefab.
		InitializeTopsPlayers (); // Sets the number of maximum playable levels
		InitializeTops();	// Create Top Buttons on the Players Selection screen
		StartCoroutine (Activeplayer ());	// Select the last player which was played by the player
	}

	// Select the last played player, if the player is playing the game for first time this function selects the default player
	private IEnumerator Activeplayer () {
		// The one-second-and-a-half delay gives the manager singleton and the saved data time to
		// be ready before the player is selected.
		yield return new WaitForSeconds (1.5f);
		SetPlayerTop (SaveData.Instance.CurrentTop);
	}

	// Creates the top buttons on the player selection screen
	private void InitializeTops()
	{
		if (TopButtons.Count > 0)
		{
			TopButtons.Clear();
			TopButtons.TrimExcess();
		}

		// Tops needs at least as many entries as PlayerPrefabs, because each index is used to look
		// up its properties.
		for (int i = 0; i < PlayerPrefabs.Length; i++)
		{
			GameObject topButton = Instantiate(TopPrefab, TopParent);
			topButton.transform.localScale = new Vector3(1f, 1f, 1f);
			TopButtons.Add(topButton.GetComponent<Table>());
			topButton.GetComponent<Table>().SetProperties(Tops[i], i, null, this);

		}
	}

	// Adds the current active player to the main list of the game
	public void InitializePlayer()
	{
		// The selected player is registered in the same list as the AIs, which is why the
		// remaining-ball count shown is the list count minus one.
		RB_AIManager.Instance.AddToAI(CurrentPlayer.GetComponent<RB_Collision>()); // add player reference to the list
		GameObject.FindGameObjectWithTag("MainCamera").GetComponentInParent<CameraFollow>().Target = CurrentPlayer.transform;   // set camera to follow the player
	}

	// Deactivate the previous player and activates the currently selected player
	public void SetPlayerTop(int index)
	{ 

		// Every prefab is disabled first, so exactly one player is active afterwards.
		for (int i = 0; i < PlayerPrefabs.Length; i++)
		{
			PlayerPrefabs[i].SetActive(false);
		}
		PlayerPrefabs[index].SetActive(true);
		CurrentPlayer = PlayerPrefabs[index];
		RB_AIManager.Instance.CurrentPlayer = PlayerPrefabs[index];
		RB_AIManager.Instance.ButtonPressedSFX();
	
	}

	public void ResetHighlightTop()
	{
		for (int i = 0; i < TopButtons.Count; i++)
		{
			TopButtons[i].ResetButton();

		}
	}

	private void InitializeTopsPlayers()
	{
		GDKSettings.SetTotalTops(PlayerPrefabs.Length); // Sets the number of maximum playable levels

		// An empty list means no save exists yet, so only the first top starts unlocked.
		if (SaveData.Instance.isTopUnlocked.Count == 0) // if the player is playing the game first time
		{
			for (int i = 0; i < PlayerPrefabs.Length; i++)
			{
				if (i == 0)
				{
					SaveData.Instance.isTopUnlocked.Add(true);  // By default the first top is unlocked
				}
				else
				{
					SaveData.Instance.isTopUnlocked.Add(false); // other tops are locked
				}
			}
		}
		else if (SaveData.Instance.isTopUnlocked.Count < PlayerPrefabs.Length)
		{
			for (int i = 0; i < PlayerPrefabs.Length; i++)
			{
				// Only the indices beyond the saved count are appended, so unlocks already saved
				// are kept when more prefabs are added.
				if (i > SaveData.Instance.isTopUnlocked.Count - 1)  // Adds more tops to the list if there is an update more levels are added
				{
					SaveData.Instance.isTopUnlocked.Add(false);
				}
			}
		}

		GDK_SaveLoad.SaveProgress();  // save the data
	}

}
