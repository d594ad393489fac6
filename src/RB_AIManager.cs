/*
 * Runs a match as a scene singleton. StartMatch picks a random arena, places the player, shuffles
 * the AI names and starts a countdown coroutine. That coroutine spawns the AIs and then releases
 * every registered ball's movement. Balls register through AddToAI and leave through RemoveFromAI,
 * and the match is won when one entry remains. GameLose and GameWin work out and save the coin
 * reward and stop power-up spawning, and a completed rewarded video doubles the reward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using RavenInteractive.EasyMonetizer;

public class RB_AIManager : MonoBehaviour
{

    /// <summary>
    /// Player and AI movement runs only while this is GameState.None.
    /// </summary>
    public GameState CurrentState;

    public static RB_AIManager Instance { get; private set; } // only one reference of this file


    private void Awake()
    {
        // singleton
        if (Instance != null)
        {
            // A second manager destroys its own object, and the return keeps Instance pointing at
            // the first one.
            DestroyImmediate(this.gameObject);

            return;
        }

        Instance = this;
    }

    /// <summary>
    /// Holds the player's ball as well as the AIs, since PlayerSelector.InitializePlayer adds the
    /// player here.
    /// </summary>
    public List<RB_Collision> RB_AIs = new List<RB_Collision>();
    public GameObject Counter;
    public Text CountDown;
    public Text PocketsText;
    public Text BallsLeft;

    public GameObject Log;
    public Text LogText;


    public GameObject MMCanvas;
    public GameObject GPCanvas;
    public GameObject GameComplete;
    public Text KillsFinal;
    public Text RewardCoins;
    public GameObject GameLooseObj;
    public GameObject GameWinObj;
    public Text GameLooseText;

    /// <summary>
    /// Spawner reads AIPrefabs, ShuffledNames and AISpawns at index i, so each of them needs at
    /// least AICount entries from the arena's start.
    /// </summary>
    public int AICount;

    internal int envNum;

    public GameObject[] Arenas;
    public GameObject[] AIPrefabs;

    /// <summary>
    /// Laid out as seven points per arena: arena k uses indices k×7 to k×7+6.
    /// </summary>
    public Transform[] AISpawns;
    /// <summary>
    /// One entry per arena, indexed by envNum.
    /// </summary>
    public Transform[] PlayerSpawns;
    [SerializeField] private GameObject[] PowerUps;



    internal GameObject CurrentPlayer;
    /// <summary>
    /// Keeps LoadCurrentLevel from starting more than one reload.
    /// </summary>
    bool StartLoadNextScene;

    public string[] DummyNames;
    public List<string> ShuffledNames = new List<string>();


    public GameObject DoubleCoins;

    /// <summary>
    /// Knockouts credited to the player by RB_Collision.
    /// </summary>
    public int Pockets;
    public int Reward;

    /// <summary>
    /// The single live power-up, replaced on each spawn.
    /// </summary>
    GameObject SpawnedPowerUp;

    /// <summary>
    /// Rebuilds ShuffledNames as an upper-case random ordering of DummyNames.
    /// </summary>
    private void GetRandomNames()
    {
        if (ShuffledNames.Count > 0)
        {
            ShuffledNames.Clear();
            ShuffledNames.TrimExcess();
        }
        Stack<string> deck = CreateShuffledDeck(DummyNames);
        while (deck.Count > 0)
        {
            string name = deck.Pop();
            ShuffledNames.Add(name.ToUpper());
        }


    }

    void RewardedVideoCompleted()
    {
        Debug.Log("Rewarded video call back Received. You can give your rewards here !");

        // Each completed video doubles the reward currently shown, and the extra coins are saved.
        SaveData.Instance.Coins = SaveData.Instance.Coins + Reward;
        GDK_SaveLoad.SaveProgress();
        // E.g. a shown reward of 90 adds 90 coins and then shows 180.
        Reward = Reward * 2;
        RewardCoins.text = Reward.ToString();





    }


    private void GetEnvNum()
    {
        // The int upper bound is exclusive, so any arena index from 0 to Length-1 can be chosen.
        envNum = UnityEngine.Random.Range(0, Arenas.Length);
    }
    internal int spawnvalue = 0;
    private void ActivateEnv()
    {

        for (int i = 0; i < Arenas.Length; i++)
        {
            if (i == envNum)
            {
                // E.g. arena 2 gives spawnvalue 14.
                spawnvalue = envNum * 7;
                Arenas[i].SetActive(true);
            }
            else
            {
                Arenas[i].SetActive(false);
            }
        }
    }

    private void SetPlayerSpawn()
    {

        // CurrentPlayer must already be set, as PlayerSelector.SetPlayerTop does, before
        // StartMatch runs.
        CurrentPlayer.transform.position = PlayerSpawns[envNum].transform.position;

    }

    /// <summary>
    /// The arena and names are chosen before the coroutine starts because Spawner reads spawnvalue
    /// and ShuffledNames.
    /// </summary>
    public void StartMatch()
    {
        GetEnvNum();
        ActivateEnv();
        SetPlayerSpawn();
        GetRandomNames();
        CurrentState = GameState.None;
        MMCanvas.SetActive(false);
        GPCanvas.SetActive(true);
        StartCoroutine(StartSpawner());
        // The first power-up comes after 10 seconds, then one every 7.5 seconds.
        InvokeRepeating("SpawnPowers", 10f, 7.5f);

        // The double-coins button is shown only if a rewarded video is available when the match
        // starts.
        if (EasyMonetizer.Instance.IsRewardedVideoAvailable(0))
        {
            DoubleCoins.SetActive(true);
        }
        else
        {
            DoubleCoins.SetActive(false);
        }
    }

    void SpawnPowers()
    {
        if (SpawnedPowerUp != null)
        {
            Destroy(SpawnedPowerUp);
        }

        // The Range upper bound is exclusive, so spawnvalue + 7 lets any of the arena's seven spawn
        // points receive a power-up. Only one power-up exists at a time; the previous one is
        // destroyed.
        SpawnedPowerUp = Instantiate(PowerUps[UnityEngine.Random.Range(0, PowerUps.Length)], AISpawns[UnityEngine.Random.Range(spawnvalue, spawnvalue + 7)].position, Quaternion.identity);
        // Activates the instance in case the prefab is stored inactive.
        if (!SpawnedPowerUp.activeSelf)
        {
            SpawnedPowerUp.SetActive(true);
        }
    }

    public void SHowRewardedVideo()
    {
        // The button is hidden so the video cannot be requested twice.
        DoubleCoins.SetActive(false);
        EasyMonetizer.Instance.ShowRewardedVideoAd(0);

    }
    /// <summary>
    /// The rewarded-video callback is received only while this component is enabled.
    /// </summary>
    private void OnEnable()
    {
        EasyMonetizer.OnRewardedVideoCompleted += RewardedVideoCompleted;
    }

    private void OnDisable()
    {
        EasyMonetizer.OnRewardedVideoCompleted -= RewardedVideoCompleted;
    }

    /// <summary>
    /// Runs the countdown: "3" at 0 s, Spawner starts and "2" at 1 s, "1" at 2 s, "GO" at 3 s, the
    /// counter is hidden at 4 s, and balls are released at 5 s.
    /// </summary>
    IEnumerator StartSpawner()
    {


        Counter.SetActive(true);
        Log.SetActive(true);
        CountDown.text = "3";
        yield return new WaitForSeconds(1f);
        StartCoroutine(Spawner());
        CountDown.text = "2";
        yield return new WaitForSeconds(1f);
        CountDown.text = "1";
        yield return new WaitForSeconds(1f);

        CountDown.text = "GO";
        yield return new WaitForSeconds(1f);
        Counter.SetActive(false);
        yield return new WaitForSeconds(1f);

        // AIs set AutoMove false in their own Start, so this loop is what starts them moving.
        for (int i = 0; i < RB_AIs.Count; i++)
        {
            RB_AIs[i].ResumeAutoMove();
        }
        Log.SetActive(false);

    }

    IEnumerator Spawner()
    {

        int spawnIndex = spawnvalue;

        for (int i = 0; i < AICount; i++)
        {

            GameObject obj = Instantiate(AIPrefabs[i], AISpawns[spawnIndex].position, AISpawns[spawnIndex].rotation);
            // AI i is placed at AISpawns[spawnvalue + i].
            spawnIndex = spawnIndex + 1;

            obj.name = ShuffledNames[i];

            // The count shown is i, so with AICount 5 the lines run from (0/5) to (4/5).
            LogText.text = "<color=red>" + obj.name + "</color> JOINED (" + i + "/" + AICount + ")";




            // Staggers the joins by 0.2 to 0.5 seconds each.
            float randWait = UnityEngine.Random.Range(0.2f, 0.5f);
            yield return new WaitForSeconds(randWait);
        }

        LogText.text = "<color=red>LOBBY FULL !</color>";
    }

    public void AddToAI(RB_Collision ai)
    {

        RB_AIs.Add(ai);
        // Shows one less than the list count, e.g. the player plus 5 AIs shows 5.
        BallsLeft.text = (RB_AIs.Count - 1).ToString();
    }

    public void RemoveFromAI(RB_Collision ai, bool isPlayer = false)
    {
        RB_AIs.Remove(ai);
        BallsLeft.text = (RB_AIs.Count - 1).ToString();

        // RB_Collision calls this for knocked-out AIs with isPlayer false, e.g. the player plus 1
        // AI drops to 1 entry and the match is won.
        if (!isPlayer && RB_AIs.Count == 1)
        {
            GameWin();
        }

    }

    public void AddToPocket()
    {

        Pockets++;
        PocketsText.text = Pockets.ToString();

    }

    public void GameLose(string killer)
    {
        AdsManager.ShowAdvertisement(1, "GamePlay");

        KillsFinal.text = "KILLS : " + Pockets.ToString();
        Reward = 0;
        // 30 coins per knockout, e.g. 3 knockouts give 90.
        Reward = Pockets * 30;
        // With no knockouts there is nothing to double, so the button is hidden.
        if (Reward == 0)
        {
            DoubleCoins.SetActive(false);
        }
        RewardCoins.text = Reward.ToString();
        SaveData.Instance.Coins = SaveData.Instance.Coins + Reward;
        GDK_SaveLoad.SaveProgress();

        // Points the camera at its default target in place of the player.
        FindObjectOfType<CameraFollow>().SwitchDefault();
        CurrentState = GameState.GameLoose;
        GameComplete.SetActive(true);
        GameLooseObj.SetActive(true);
        CancelInvoke("SpawnPowers");
        // An empty name means no ball touched the player before it fell out.
        if (killer != string.Empty)
        {

            GameLooseText.text = "YOU WERE KNOCKED OUT BY <color=red>" + killer + "</color>";
        }
        else
        {
            GameLooseText.text = "YOU KNOCKED YOURSELF OUT";
        }

    }

    public void GameWin()
    {
        AdsManager.ShowAdvertisement(1, "GamePlay");


        KillsFinal.text = "KILLS : " + Pockets.ToString();
        CurrentState = GameState.GameWin;
        Reward = 0;
        // A 200-coin bonus plus 30 per knockout, e.g. 3 knockouts give 290.
        Reward = 200 + (Pockets * 30);
        if (Reward == 0)
        {
            DoubleCoins.SetActive(false);
        }
        RewardCoins.text = Reward.ToString();
        SaveData.Instance.Coins = SaveData.Instance.Coins + Reward;
        GDK_SaveLoad.SaveProgress();
        GameComplete.SetActive(true);
        GameWinObj.SetActive(true);
        CancelInvoke("SpawnPowers");
    }

    // Loads the current level
    public void LoadCurrentLevel()
    {
        if (!StartLoadNextScene)
        {
            // Time scale is set back to 1 before the scene reload.
            Time.timeScale = 1f;

            ButtonPressedSFX(); // Plays sfx to notify the user

            StartLoadNextScene = true;
            // Fades out, reloads the active scene by name, then fades back in.
            Fader.Instance.FadeIn(GDKSettings.GetFadeDuration()).LoadLevel(SceneManager.GetActiveScene().name).FadeOut(GDKSettings.GetFadeDuration());
        }
    }
    // Plays the button press sound
    public void ButtonPressedSFX()
    {
        if (GameManager.Instance.IsSFXControllerAvailable())
        {
            GDK_SFXController.Instance.PlaySingleSFX(SoundType.ButtonPressed);
        }
    }
    
    // Plays the Virtual item purchased sound
    public void TablePurchasedSFX()
    {
        if (GameManager.Instance.IsSFXControllerAvailable())
        {
            GDK_SFXController.Instance.PlaySingleSFX(SoundType.VirtualItemPurchased);

        }
    }

    /// <summary>
    /// Builds a random stack by repeatedly taking a uniformly chosen remaining item, so every order
    /// is equally likely. An empty input gives an empty stack.
    /// </summary>
    static Stack<T> CreateShuffledDeck<T>(IEnumerable<T> values)
    {
        System.Random rng = new System.Random();
        List<T> valueList = new List<T>(values);
        Stack<T> deck = new Stack<T>();

        while (valueList.Count > 0)
        {
            int index = rng.Next(0, valueList.Count);
            T value = valueList[index];
            valueList.RemoveAt(index);
            deck.Push(value);
        }

        return deck;
    }
}
