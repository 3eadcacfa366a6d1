/*
 * Drives the menu scene. On start it honors the MenuShowADS flag, loads saved progress, draws each
 * level button as locked, next or with its saved stars, and opens the level list when param_level
 * is 1. Panels are shown or hidden by moving them on or off screen. LoadLevel only opens levels
 * the player has unlocked and saves the choice as LevelCurrent, which the game scene then loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    [System.Serializable]
    public struct PlayerData
    {
        public int LevelCurrent;
        public int LevelEnded;
        public int LevelMax;
        public int Score;
    }

    public RectTransform MainMenu;
    public RectTransform LevelMenu;

    public Sprite blocked;

    public Sprite[] star;   // 0 - next lvl
                            // 1 - failed to complete a level
                            // 2 - completed
                            // 3 - completed with a bonus
                            // 4 - locked lvl

    // Кнопки выбора уровня
    public GameObject[] lvlButton;
    public GameObject textLoading;

    public PlayerData playerInfo;

    void Start()
    {
        // The flag is cleared right after use, so ShowNow runs once per request from
        // GameManager.LoadMenu.
        if (PlayerPrefs.GetInt("MenuShowADS", 0) == 1)
        {
            GBNHZshow.Instance.ShowNow();
            PlayerPrefs.SetInt("MenuShowADS", 0);
        }

        LoadPlayerData();
        UpdateStars(lvlButton.Length);

        // Set to 1 by GameManager.LoadMenulLevel, which opens the menu on its level list.
        if (PlayerPrefs.GetInt("param_level", 0) == 1)
        {
            ShowPanel(LevelMenu);
            HidePanel(MainMenu);
        }
    }

    void LoadPlayerData()
    {
        // Загрузка номера текущего уровня
        if (PlayerPrefs.HasKey("LevelCurrent"))
        {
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

    public void ShowPanel(RectTransform panelRect)
    {
        // Panels are never deactivated. Hiding moves them 10000 units to the right, and showing
        // puts them back at the origin.
        panelRect.anchoredPosition = new Vector2(0, 0);
    }

    public void HidePanel(RectTransform panelRect)
    {
        panelRect.anchoredPosition = new Vector2(10000, 0);
    }

    /// <summary>
    /// levelID is 1-based. It is allowed up to one past LevelEnded and no higher than LevelMax, so
    /// with LevelEnded 2 levels 1 to 3 can be opened. Other IDs do nothing.
    /// </summary>
    public void LoadLevel(int levelID)
    {
        if (levelID <= playerInfo.LevelEnded + 1 && levelID <= playerInfo.LevelMax)
        {
            playerInfo.LevelCurrent = levelID;
            SavePlayerData();
            // Загрузка выбранного уровня
            textLoading.GetComponent<Text>().enabled = true;

            Debug.Log("Level " + levelID + " loaded");
            Application.LoadLevel("game");
        }

    }


    /// <summary>
    /// Button i stands for level i+1, matching the "lvl"+n star keys. For example, with LevelEnded
    /// 2 and LevelMax 5, buttons 0 and 1 show saved stars, button 2 is marked next, and buttons 3
    /// and 4 are locked.
    /// </summary>
    void UpdateStars(int n)
    {
        for (int i = 0; i < n; i++)
        {

            // show stars
            if (i > playerInfo.LevelEnded || playerInfo.LevelMax <= i)
            {

                lvlButton[i].transform.FindChild("Image").GetComponent<Image>().sprite = star[4];
                lvlButton[i].transform.FindChild("Text").GetComponent<Text>().enabled = false;
                lvlButton[i].GetComponent<Image>().sprite = blocked;

            }
            else
            {
                // отображение последнего пройденного уровня

                if (i == playerInfo.LevelEnded)
                {
                    lvlButton[i].transform.FindChild("Image").GetComponent<Image>().sprite = star[0];

                }
                else
                {
                    // A level with no saved key shows star[0].
                    int stars = 0;
                    string sID = "lvl" + (i + 1);
                    if (PlayerPrefs.HasKey(sID))
                    {
                        stars = PlayerPrefs.GetInt(sID);
                    }

                    // Out-of-range saved values are skipped, which leaves the button's current
                    // sprite in place.
                    if (stars >= 0 && stars < 4)
                        lvlButton[i].transform.FindChild("Image").GetComponent<Image>().sprite = star[stars];
                }

            }

        } // forend

    }

} // MenuManagerend
