/*
 * Marks a waypoint as usable for bots. isActive comes from a ray test toward the active camera,
 * and place tracks whether a bot-tagged collider stands in its trigger. botcontroller checks both
 * before teleporting onto the point.
 */
using UnityEngine;

public class visiblepoint : MonoBehaviour {
public bool isActive = false;
	public bool place = false;
	public ControlCam cc;
	
	// Use this for initialization
	void Start () {
	cc = FindObjectOfType<ControlCam>();
	}
	
	// Update is called once per frame
	void Update () {
		visible ();
	}

	void OnTriggerEnter(Collider other)
	{
        	if (other.tag == "bot")
        	{
        		place = true;
		}
	
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag == "bot") {
			place = false;
		}
	}

	void visible(){
		string name = "Camera";
		// The ray counts as blocked when a collider not tagged Camera lies on it; this marks the
		// point active and renames it "WP". With the camera at index cam.Length-2, the point is
		// always active.
		if (cc.activCam != cc.cam.Length - 2) {
			Vector3 direction = cc.cam [cc.activCam].transform.position - transform.position;
			float distance = direction.magnitude;
				RaycastHit[] hits;
				hits = Physics.RaycastAll(transform.position, direction, distance);
				for (int i = 0; i < hits.Length; i++) {
					if (hits [i].collider.tag != "Camera") {
						name = hits[i].collider.name;
					}
				}

			if (name != "Camera") {
				gameObject.name = "WP";
				isActive = true;
			} else {
				isActive = false;
			}
		} else {
			isActive = true;
		}
	}
}
