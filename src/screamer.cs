/*
 * StartC shows the head chosen by type; on frames where frameCount % 300 is 1, Update shows the
 * energy-loss panel or the normal loss panel and pauses time.
 */
using UnityEngine;

public class screamer : MonoBehaviour {
	public GameObject[] scremhead;
    int countt = 0;
    int counttR = 0;
    public int type;
    public ControlCam cc;
    public void StartC()
    {
		cc.timer = 2000;
    countt = 1;
    counttR = -1;
		scremhead[type].SetActive(true);
    }

    void Update()
    {
		if (Time.frameCount % 300 == 1) {
			if (cc.energyLoose == false) {
                GBNHZshow.Instance.ShowNow();
				cc.Lose.SetActive (true);
			} else {
				cc.LoseEnergy.SetActive (true);
			}
			Time.timeScale = 0;
		}
    }
}
