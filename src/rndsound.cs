/*
 * Every 500 frames, enables one random sound object and disables all the others.
 */
using UnityEngine;

public class rndsound : MonoBehaviour {
public GameObject[] sound;

	void Start () {
	
	}
	
	void Update () {
        if (Time.frameCount % 500 == 1) 
        {
	    int RND = 	Random.Range(0,sound.Length);

			for (int i = 0; i < sound.Length; i++)
			{
				if(i == RND){
					sound[i].SetActive(true);
				}else{
					sound[i].SetActive(false);
				}
			}
		}
	}
}
