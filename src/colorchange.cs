/*
 * Flashes a random button's normal color to opaque white, then fades its alpha toward zero each
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class colorchange : MonoBehaviour {
	public Button[] cam;
	float time ;
	bool active = false;
	int i;
	void Start () {
	
	}
	
	
	void Update () {
		time += Time.deltaTime;
		// The threshold is redrawn every frame as a whole number from 10 to 19 seconds.
		if (time>Random.Range(10,20))
		{
			time = 0;
			i = Random.Range(0,cam.Length);

			var colors = cam[i].colors;
            colors.normalColor = new Color(1, 1, 1, 1);
				cam[i].colors = colors;

				active = true;
		}
		if (active == true)
		{
			var colors = cam[i].colors;
			colors.normalColor = Color.Lerp(colors.normalColor, new Color(1, 1, 1, 0), Time.deltaTime);
				cam[i].colors = colors;
		}
	}
}
