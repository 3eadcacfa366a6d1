/*
 * Flickers a light: every max seconds (20..49, fixed at Start) it switches on, then goes off near
 * a random point in that cycle.
 */
using UnityEngine;

public class lightsOnOff : MonoBehaviour {
	
	public float t;
	public Light Light;
	public float random;
	public float max;
	public bool lightson;
	public AudioSource OnOff;
	public int sound;

	// Use this for initialization
	void Start () {
		Light = GetComponent<Light>();
		max = random = Random.Range(20,50);
		OnOff = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		t += Time.deltaTime;
		if (t >= max)
		{
			OnOff.enabled = false;

			t = 0;
			sound = Random.Range(0,4);
			random = Random.Range(0,max);
				if (lightson == false)
                {
                    Light.enabled = true;
                    lightson = true;
                }
			
		}
		// The light goes off once t is within 2 seconds of random; with random 10 that is at t 8.
		// Sound plays when the roll 0..3 is 1.
		if (lightson == true)
			if (random - t <=2)
			{
				Light.enabled = false;
				lightson = false;
				if (sound == 1)
				{
					OnOff.enabled = true;
				}
			}
	}
}
