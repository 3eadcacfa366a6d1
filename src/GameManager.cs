/*
 * Switches the play scene between Play, Pause, Win and Lose from string names and persists level
 * progress in PlayerPrefs. The menu scene reads the same LevelCurrent, LevelEnded, Score and
 * "lvl"+n keys. Pausing and scene changes use counters held on ControlCam.Instance and compare
 * deltaADS with GBNHZshow.Instance.t, so ShowNow runs at most once per 30 units of t. LoadMenu and
 * LoadMenulLevel leave the flags param_level and MenuShowADS for MenuManager.Start to read.
 */
using UnityEngine;
using System;

// GameManager manages game state and GUI screens

public class GameManager : MonoBehaviour
{
    public enum GameState
    {
        Play,
        Pause,
        Win,
        Lose
    }

    [Serializable]
    public struct PlayerData
    {
        public int LevelCurrent;
        public int LevelEnded;
        public int LevelMax;
        public int Score;
        public int Star;
    }

    public GameObject screenGame;
    public GameObject screenPause;
    public GameObject screenWin;
    public GameObject screenLose;

    public GameState gameState;
    public PlayerData playerInfo;

    public Sprite[] star;

    /// <summary>
    /// Star is reset after loading, so each play starts with zero stars.
    /// </summary>
    void Start()
    {
        LoadPlayerData();
        playerInfo.Star = 0;

        ChangeState("Play");
    }

    void Update()
    {
        if (gameState == GameState.Play)
        {


        }

    }

    /// <summary>
    /// Unknown names only log a warning and leave gameState and timeScale unchanged.
    /// </summary>
    public void ChangeState(string state)
    {
        Debug.Log("Switch game state to " + state);


        switch (state)
        {
            case "Play":                    // Игровой процесс
                gameState = GameState.Play;
                Time.timeScale = 1;
                break;

            case "Pause":               // На паузе
                // Calls ShowNow only from the third pause on and only when more than 30 has passed
                // since deltaADS. For example, with t 100 and deltaADS 60 the gap of 40 qualifies,
                // and then deltaADS becomes 100 and the counter resets.
                ControlCam.Instance.countPauseADS++;
                if (ControlCam.Instance.countPauseADS > 2 && GBNHZshow.Instance.t - ControlCam.Instance.deltaADS > 30)
                {
                    ControlCam.Instance.deltaADS = GBNHZshow.Instance.t;
                    ControlCam.Instance.countPauseADS = 0;
                    GBNHZshow.Instance.ShowNow();
                }
                gameState = GameState.Pause;
                Time.timeScale = 0;
                break;

            case "Win":                 // Победа
                gameState = GameState.Win;
                break;

            case "Lose":                // Поражение
                gameState = GameState.Lose;
                break;

            default:                    // Неизвестное состояние
                Debug.LogWarning("STATE NOT FOUND!");
                break;
        }
    }

    public void LevelRestart()
    {
        if (GBNHZshow.Instance.t - ControlCam.Instance.deltaADS > 30)
        {
            ControlCam.Instance.deltaADS = GBNHZshow.Instance.t;
            GBNHZshow.Instance.ShowNow();
        }
        SavePlayerData();
        // timeScale carries over across scene loads, so it is reset before loading "game".
        Time.timeScale = 1;
        Application.LoadLevel("game");
    }

    public void LoadMenu()
    {

        // Counts menu returns across scenes in PlayerPrefs. On the third return, when 30 has also
        // passed, MenuShowADS is set so the menu scene calls ShowNow on start.
        int countADS = PlayerPrefs.GetInt("ADSMENU", 0);
        countADS++;
        PlayerPrefs.SetInt("ADSMENU", countADS);
        if (countADS > 2 && GBNHZshow.Instance.t - ControlCam.Instance.deltaADS > 30)
        {
            ControlCam.Instance.deltaADS = GBNHZshow.Instance.t;
            PlayerPrefs.SetInt("MenuShowADS", 1);
            PlayerPrefs.SetInt("ADSMENU", 0);
        }
        // 0 makes the menu open on the main panel. LoadMenulLevel sets 1 to open the level list.
        PlayerPrefs.SetInt("param_level", 0);
        SavePlayerData();
        Time.timeScale = 1;
        Application.LoadLevel("menu");
    }

    public void LoadMenulLevel()
    {
        PlayerPrefs.SetInt("param_level", 1);
        SavePlayerData();
        Time.timeScale = 1;
        Application.LoadLevel("menu");
    }

    public void Lose()
    {
        Debug.Log("Lose");

        screenGame.SetActive(false);
        screenLose.SetActive(true);
    }

    public void Win()
    {
        Debug.Log("Win " + playerInfo.Star + " stars");

        screenGame.SetActive(false);
        screenWin.SetActive(true);
        // Clamps Star to 0 to 3 so it stays a valid index into star, which therefore needs four
        // sprites.
        playerInfo.Star = Mathf.Clamp(playerInfo.Star, 0, 3);

        SetLevelStar(playerInfo.Star);

        // Отображение звезд на победном экране
        if (playerInfo.LevelCurrent > playerInfo.LevelEnded)
        {
            // This raised LevelEnded reaches PlayerPrefs only through a later SavePlayerData call,
            // from LevelRestart, LoadMenu or LoadMenulLevel.
            playerInfo.LevelEnded = playerInfo.LevelCurrent;
        }

        screenWin.transform.Find("Image").GetComponent<UnityEngine.UI.Image>().sprite = star[playerInfo.Star];
    }

    // ---

    void LoadPlayerData()
    {
        // Загрузка номера текущего уровня
        if (PlayerPrefs.HasKey("LevelCurrent"))
        {
            // A missing key leaves the field at its current value. LevelMax is never loaded and
            // keeps its serialized value.
            playerInfo.LevelCurrent = PlayerPrefs.GetInt("LevelCurrent");
        }

        // Загрузка последнего пройденного игроком уровня
        if (PlayerPrefs.HasKey("LevelEnded"))
        {
            playerInfo.LevelEnded = PlayerPrefs.GetInt("LevelEnded");
        }

        // Загрузка игрового счета
        if (PlayerPrefs.HasKey("Score"))
        {
            playerInfo.Score = PlayerPrefs.GetInt("Score");
        }
    }

    void SavePlayerData()
    {
        // Сохранение номера текущего уровня, последнего пройденного игроком уровня и игрового счета
        PlayerPrefs.SetInt("LevelCurrent", playerInfo.LevelCurrent);
        PlayerPrefs.SetInt("LevelEnded", playerInfo.LevelEnded);
        PlayerPrefs.SetInt("Score", playerInfo.Score);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns the saved star count for the current level, or 0 if none is stored.
    /// </summary>
    int GetLevelStar()
    {
        int stars = 0;
        string sID = "lvl" + playerInfo.LevelCurrent;
        if (PlayerPrefs.HasKey(sID))
        {
            stars = PlayerPrefs.GetInt(sID);
        }

        return stars;
    }

    /// <summary>
    /// Keeps the best result. For example, with 2 stars saved a new 1 is ignored, while 3
    /// overwrites it.
    /// </summary>
    void SetLevelStar(int stars)
    {
        int starsSaved = 0;
        string sID = "lvl" + playerInfo.LevelCurrent;
        if (PlayerPrefs.HasKey(sID))
        {
            starsSaved = PlayerPrefs.GetInt(sID);
            if (starsSaved < stars)
            {
                PlayerPrefs.SetInt(sID, stars);
                Debug.Log("saved stars: "); Debug.Log(stars);
            }
        }
        else
        {
            PlayerPrefs.SetInt(sID, stars);
            Debug.Log("saved stars: "); Debug.Log(stars);
        }
    }

} // GameManagerend
