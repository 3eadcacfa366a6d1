/*
 * When a bot-tagged collider enters, switches to the last camera, starts its screamer with the
 * bot's screamertype and shows fon.
 */
using UnityEngine;

public class lose : MonoBehaviour {
ControlCam cc;
	void Start () {
		cc = FindObjectOfType<ControlCam>();
	}

	void OnTriggerEnter(Collider other)
	{
        if (other.tag == "bot")
        {
			print("Lose");
			cc.cam[cc.cam.Length-1].SetActive(true);
            cc.cam[cc.cam.Length-1].GetComponent<screamer>().type = other.GetComponent<botcontroller>().screamertype;
			cc.Cam(cc.cam.Length-1);
			cc.timer = 2000;
			cc.cam[cc.cam.Length-1].GetComponent<screamer>().StartC();
			cc.fon.SetActive(true);

        }
	}
}
