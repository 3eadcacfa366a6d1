/*
 * Runs one camera-watching round: the player switches between the entries of cam with Cam, lit
 * spots and closed doors drain the energy bar, and FixedUpdate advances timer while time runs. By
 * convention the last cam entry is the screamer view and the second-to-last is the default view,
 * the only one that shows the doors. Start freezes time until StartGame is called. StartGame
 * raises gameMode, which scales every energy cost and sets bot speed. Update ends a round when
 * energy runs out or timer passes its limit, and Revive resumes a round after an energy loss.
 * gameMode 10 skips energy and doors and only waits for timer to pass 200.
 */
using UnityEngine;
using UnityEngine.UI;



public class ControlCam : MonoBehaviour
{
    /// <summary>
    /// Backing field for Instance.
    /// </summary>
    private static ControlCam _instance;
    public AudioClip cam_switch;
    public GameObject[] enemy;
    public GameObject[] botspawn;
    public Vector3[] enemyPos;
    public GameObject[] cam;
    public GameObject[] spot;
    public Image energy;
    public float deltaEnergy;
    public int activCam;
    public int gameMode;
    public GameObject nextBtn;
    public GameObject Win;
    public GameObject Lose;
    public GameObject LoseEnergy;
    public int timer;
    public Text time;

    private int countlight;
    private int k;

    public GameObject tag;
    public Animation doorRight;
    public Animation doorLeft;
    public bool closeR;
    public bool closeL;
    public GameObject doorR;
    public GameObject doorL;

    public visiblepoint DoorRPlace;
    public visiblepoint DoorLPlace;
    private int countdoor;

    public GameObject fon;

    public int countPauseADS;
    public int countMenuADS;
    public int countTap;
    public int countRevive;

    public float deltaADS;

    public bool energyLoose;

    /// <summary>
    /// Returns the cached instance, else the first ControlCam found in the scene, else a new
    /// component on a fresh "ControlCam" object.
    /// </summary>
    public static ControlCam Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ControlCam>();

                if (_instance == null)
                {
                    GameObject container = new GameObject("ControlCam");
                    _instance = container.AddComponent<ControlCam>();

                }
            }

            return _instance;
        }
    }

    void Start()
    {


        // Records each enemy's starting position so later round ends and Revive can put it back,
        // so enemyPos must be at least as long as enemy.
        for (int i = 0; i < enemy.Length; i++)
        {

            enemyPos[i] = enemy[i].transform.position;

        }
        timer = 0;
        // Time stays frozen, and FixedUpdate does not count, until StartGame sets timeScale to 1.
        Time.timeScale = 0;
        gameMode = 0;
        nextBtn.SetActive(true);
        activCam = cam.Length - 2;

    }

    void Update()
    {
        if (Time.timeScale > 0)
        {
            // Energy is out. energyLoose is true only if no revive has been used yet, since Revive
            // increments countRevive. This branch does not stop time itself.
            if (energy.fillAmount <= 0)
            {
                if (countRevive == 0)
                {
                    energyLoose = true;
                }
                else
                {
                    energyLoose = false;
                }
                // Shows only the last camera, the screamer view, and turns every other camera off.
                cam[cam.Length - 1].SetActive(true);
                cam[cam.Length - 1].GetComponent<screamer>().StartC();
                fon.SetActive(true);
                for (int count2 = 0; count2 < cam.Length; count2++)
                {
                    if (count2 == cam.Length - 1)
                    {
                        cam[count2].SetActive(true);
                    }
                    else
                    {
                        cam[count2].SetActive(false);
                    }
                }
            }
            if (gameMode != 10)
            {
                doorL.SetActive(false);
                doorR.SetActive(false);
                // The doors are visible only while the default camera, the second-to-last one, is
                // active.
                if (activCam == cam.Length - 2)
                {
                    doorL.SetActive(true);
                    doorR.SetActive(true);
                }
                countlight = 0;
                for (int count = 0; count < spot.Length; count++)
                {
                    // A spot counts only when its object is active and its Light component is
                    // enabled.
                    if (spot[count].activeSelf && spot[count].GetComponent<Light>().enabled)
                    {
                        countlight++;
                    }
                }
                // Drains energy once every 100 frames. For example, with deltaEnergy 0.001, two
                // lit spots and gameMode 3, the bar drops by 0.006 each time, and gameMode 0
                // drains nothing.
                if (Time.frameCount % 100 == 1)
                {
                    energy.fillAmount -= deltaEnergy * countlight * gameMode;
                }
                // Each closed door costs twice a lit spot. countdoor is kept by openDoorR and
                // openDoorL.
                if (Time.frameCount % 100 == 1)
                {
                    energy.fillAmount -= deltaEnergy * countdoor * 2 * gameMode;
                }
                // timer counts fixed steps, so 10000 steps is about 200 seconds at Unity's default
                // 0.02 s fixed step. That is also where the clock text reaches 8.
                if (timer > 10000)
                {
                    // Round 7 is the last one and shows Win instead of preparing another round.
                    if (gameMode == 7)
                    {
                        GBNHZshow.Instance.ShowNow();
                        // Closed doors are toggled open so countdoor and the DoorPlace flags reset
                        // before the next round.
                        if (closeR)
                        {
                            openDoorR();
                        }
                        if (closeL)
                        {
                            openDoorL();
                        }
                        LightOff();
                        Win.SetActive(true);
                        Time.timeScale = 0;
                    }
                    else
                    {
                        Time.timeScale = 0;
                        GBNHZshow.Instance.ShowNow();
                        if (closeR)
                        {
                            openDoorR();
                        }
                        if (closeL)
                        {
                            openDoorL();
                        }
                        LightOff();
                        nextBtn.SetActive(true);
                        // Puts each bot back at its start with speed equal to the current gameMode
                        // and hides it. botspawn[i] is switched on in its place, so botspawn must
                        // be parallel to enemy.
                        for (int i = 0; i < enemy.Length; i++)
                        {

                            enemy[i].transform.position = enemyPos[i];
                            enemy[i].GetComponent<botcontroller>().replay();
                            enemy[i].GetComponent<botcontroller>().botspeed = gameMode;
                            enemy[i].SetActive(false);
                            botspawn[i].SetActive(true);

                        }
                    }
                }
            }
            else
            {
                // In mode 10 the player loses once timer passes 200 fixed steps.
                if (timer > 200)
                {
                    Lose.SetActive(true);
                    Time.timeScale = 0;
                }
            }
            // Maps timer to an hour label. For example, timer 5000 gives (int)4.0, so the label
            // reads "4 am".
            time.text = string.Empty + (int)(timer * 0.0008f) + " am";
        }

    }

    private void FixedUpdate()
    {
        if (Time.timeScale > 0)
        {
            // Counts only while time runs, so pauses and frozen screens stop the clock.
            timer++;
        }
    }

    /// <summary>
    /// Continues the round after an energy loss. Enemies go back to their start, the default camera
    /// returns, and energy restarts at 0.15.
    /// </summary>
    public void Revive()
    {
        LoseEnergy.SetActive(false);
        // After this, a later energy loss leaves energyLoose false.
        countRevive++;
        LightOff();
        for (int i = 0; i < enemy.Length; i++)
        {

            enemy[i].transform.position = enemyPos[i];
            enemy[i].GetComponent<botcontroller>().replay();
            enemy[i].GetComponent<botcontroller>().botspeed = gameMode;

        }
        fon.SetActive(false);
        Time.timeScale = 1;
        gameObject.GetComponent<AudioSource>().PlayOneShot(cam_switch);
        for (int count = 0; count < cam.Length; count++)
        {
            if (count == cam.Length - 2)
            {
                cam[count].SetActive(true);
            }
            else
            {
                cam[count].SetActive(false);
            }
        }
        activCam = cam.Length - 2;
        energy.fillAmount = 0.15f;
    }

    /// <summary>
    /// Starts the next round: gameMode goes up by one, timer resets, energy refills and the default
    /// camera is shown.
    /// </summary>
    public void StartGame()
    {
        gameMode++;
        fon.SetActive(false);
        timer = 0;
        Time.timeScale = 1;
        nextBtn.SetActive(false);
        for (int count = 0; count < cam.Length; count++)
        {
            if (count == cam.Length - 2)
            {
                cam[count].SetActive(true);
            }
            else
            {
                cam[count].SetActive(false);
            }
        }
        gameObject.GetComponent<AudioSource>().PlayOneShot(cam_switch);
        activCam = cam.Length - 2;
        energy.fillAmount = 1;

    }

    /// <summary>
    /// Shows only camera camer. The switch is allowed only while energy remains and outside mode
    /// 10.
    /// </summary>
    public void Cam(int camer)
    {

        if (energy.fillAmount > 0 && gameMode!=10)
        {
            countTap++;
            // On the 40th tap this calls ShowNow. countTap is then set to -10000, so it needs
            // 10040 more taps to reach 40 again.
            if (countTap>39)
            {
                GBNHZshow.Instance.ShowNow();
                countTap = -10000;
            }
            for (int count = 0; count < cam.Length; count++)
            {
                if (count == camer)
                {
                    cam[count].SetActive(true);
                }
                else
                {
                    cam[count].SetActive(false);
                }
            }
            gameObject.GetComponent<AudioSource>().PlayOneShot(cam_switch);
            activCam = camer;
            // Each switch costs half of deltaEnergy times gameMode.
            energy.fillAmount -= gameMode * deltaEnergy / 2;
        }

    }

    public void light()
    {
        // k becomes the first active camera's index, or the last index if none is active.
        for (int count = 0; count < cam.Length; count++)
        {
            k = count;
            if (cam[count].activeSelf)
            {
                break;
            }
        }

        // Toggles the spot that shares the found camera's index, so spot entries must line up with
        // cam entries.
        if (spot[k].activeSelf)
        {
            spot[k].SetActive(false);
        }
        else
        {
            spot[k].SetActive(true);
        }
    }

    public void LightOff()
    {
        for (int count = 0; count < spot.Length; count++)
        {
            if (spot[count].activeSelf)
            {
                spot[count].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Toggles the right door. Closing plays "closedoor", adds one to countdoor and sets
    /// DoorRPlace.place. Opening undoes all three.
    /// </summary>
    public void openDoorR()
    {
        if (!closeR)
        {
            doorRight.Play("closedoor");
            UnityEngine.Debug.LogError("here");
            closeR = !closeR;
            countdoor++;
            DoorRPlace.place = true;
        }
        else
        {
            doorRight.Play("opendoor");
            closeR = !closeR;
            countdoor--;
            DoorRPlace.place = false;
        }
    }

    /// <summary>
    /// Same toggle for the left door, using doorLeft and DoorLPlace.
    /// </summary>
    public void openDoorL()
    {
        if (!closeL)
        {
            doorLeft.Play("closedoor");
            closeL = !closeL;
            countdoor++;
            DoorLPlace.place = true;
        }
        else
        {
            doorLeft.Play("opendoor");
            closeL = !closeL;
            countdoor--;
            DoorLPlace.place = false;
        }
    }

}
