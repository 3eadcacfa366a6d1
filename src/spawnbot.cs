/*
 * Activates its bot, then disables itself, once a random product exceeds cup.
 */
using UnityEngine;

public class spawnbot : MonoBehaviour {
public GameObject bot;
	public int type;
	private ControlCam cc;
public float timerC;
	public int debugg;
public int cup;
	void Start () {

		cc = FindObjectOfType<ControlCam>();
	}
	
	void Update () {
		timerC +=Time.deltaTime;
		if (timerC > 50)
			timerC = 0;
		
        // For example, timer 100, gameMode 2 and a roll of 5 give 1000, which exceeds a cup of
        // 900.
        debugg = cc.timer * cc.gameMode * Random.Range(1, 10); 
        if (debugg>cup)
        {
			bot.SetActive(true);
			gameObject.SetActive(false);
		}
	}
	void OnDisable(){
		timerC = 0;
		debugg = 0;
	}
}
