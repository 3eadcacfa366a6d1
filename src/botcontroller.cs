/*
 * Drives one enemy bot that teleports between waypoint objects grouped into zones, working its way
 * toward the last zone. Update runs only while the game is unpaused. Each frame, visible()
 * ray-tests the line to the active camera, and seen() turns the result into shared flags on bbool
 * and Activebot. Then, for types 1 and 2, a frame counter decides when to hop to a new waypoint;
 * after countWPNeed hops, the bot picks its next zone. A light trigger pushes the bot back one
 * zone, and replay() resets everything for a new round.
 */
using UnityEngine;

public class botcontroller : MonoBehaviour {
	ControlCam cc;

	/// <summary>
	/// Selects the branch in Update and the flag that seen() and the light handler touch; 0 to 3
	/// each map to one flag, but only 1 and 2 move.
	/// </summary>
	public int type;
    public int screamertype;
    /// <summary>
    /// Set each frame by visible(), true when a collider not tagged Camera blocks the ray to the
    /// active camera, and also by the Camera trigger handlers; Update moves the bot only while it
    /// is true.
    /// </summary>
    public bool isActive = false;
	NavMeshAgent agent;
	/// <summary>
	/// Transforms of the current zone, reloaded whenever CurZone changes; GetComponentsInChildren
	/// includes the zone object itself, which is why Awake and changer draw from index 1.
	/// </summary>
	public Transform[] WP;
	public Transform CurrWP;

	public Transform Player;
	public Transform[] TrWP;
    public GameObject[] PlayerWP;
	public GameObject[] TrWPcnst;
	public Transform CurrWPT;
	public bool translate = false;
	public int countWp;

	public int countWPNeed;
	public int transcount;
    public bool choose = false;
	public float botspeed;
	/// <summary>
	/// Raised by a light trigger for spotcount frames (500); while it is raised, seen() sets no
	/// Activebot flags.
	/// </summary>
	bool spot = false;
	int spotcount = 0;

	/// <summary>
	/// Index into WPzone; it stays within 0..WPzone.Length-1 because zone moves happen only from
	/// interior zones and the light lowers it only above 0.
	/// </summary>
	public int CurZone = 0;
	public GameObject[] WPzone;
	/// <summary>
	/// Frame counter for type 2, incremented once per unpaused frame; its remainder sets the hop
	/// rhythm.
	/// </summary>
	public int timerchange;



	/// <summary>
	/// Loads the starting zone, picks a random waypoint other than the zone root and fills the
	/// Chance table.
	/// </summary>
	void Awake () {
		cc = FindObjectOfType<ControlCam>();
		WP = WPzone[CurZone].GetComponentsInChildren<Transform>();
        CurrWP = WP[Random.Range(1, WP.Length)];

		countWPNeed = 2;
		instChance();
	}

	/// <summary>
	/// Re-initialises after replay(); this draw covers the whole array, index 0 included.
	/// </summary>
	void StartC()
    {
		cc = FindObjectOfType<ControlCam>();
		WP = WPzone[CurZone].GetComponentsInChildren<Transform>();
		CurrWP = WP[Random.Range(0,WP.Length)];
		instChance();
	}

	void Update () {
		if (Time.timeScale > 0) {

			visible();
			seen();
			// Goes negative after the window ends; only the comparison with 0 below matters.
			spotcount--;
			timerchange++;



			if (isActive) {

				if (spot == true && spotcount < 0) {
					spot = false;
				}

					switch (type) {
			
					case 2:
						// Hops every (500 - 50*gameMode) frames: with gameMode 3, on counter
						// values 1, 351, 701 and so on.
						if (timerchange % (500 - cc.gameMode * 50) == 1) {
						
							// Outside the last zone the next point is random; in the last zone it
							// is the nearest one, chosen by closedbot.
							if (CurZone < WPzone.Length - 1) {
								CurrWP = changer (WP);
							} else {
								CurrWP = closedbot (WP);
							}
							countWp++;
							// Teleports only if the point's visiblepoint is active and no bot
							// stands in its trigger; otherwise the hop still counts but the bot
							// stays put.
							if (CurrWP.GetComponent<visiblepoint> ().isActive && CurrWP.GetComponent<visiblepoint> ().place == false) {
								transform.position = CurrWP.position;
								transform.eulerAngles = new Vector3 (0, Random.Range (0, 360), 0);
							} else {
								Debug.LogError ("ZANYATO");
							}

							// Once enough hops are made, zone 0 always advances to 1 before any
							// random choice.
							if (countWp >= countWPNeed) {
								if (CurZone == 0) {
									CurZone++;
								}

								// Without the shared ghost flag, the zone changes by chance from
								// the row for gameMode; with it, the bot always advances while in
								// an interior zone.
								if (Activebot.ghost == false) {
									if (CurZone > 0 && CurZone < WPzone.Length - 1) {
										// a is 0..99; with gameMode 3 the row is stay 70, forward
										// 15, so a <= 70 stays, 71..85 advances and 86..99 steps
										// back.
										int a = Random.Range (0, 100);
										int b = cc.gameMode - 1;
										if (a <= Chance [b].stay) {
											CurZone = CurZone;
										} else
										if (a > Chance [b].stay && a <= Chance [b].stay + Chance [b].forward) {
											CurZone = CurZone + 1;
										} else
										if (a > Chance [b].stay + Chance [b].forward) {
											CurZone = CurZone - 1;
										}
									}
								} else {
									if (CurZone > 0 && CurZone < WPzone.Length - 1) {
										CurZone = CurZone + 1;
									}
								}
								// Reloads the waypoints for the possibly new zone and restarts the
								// hop count.
								WP = WPzone [CurZone].GetComponentsInChildren<Transform> ();
								countWp = 0;
							}
						}
						break;
					case 1:
						// Uses the global frame count, so type 1 hops on frames 1, 201, 401 and so
						// on, whatever the gameMode.
						if (Time.frameCount % 200 == 1) {
							
							CurrWP = changer (WP);
							countWp++;
							// Only the point's active flag is checked here, not whether a bot
							// occupies it.
							if (CurrWP.GetComponent<visiblepoint> ().isActive) {
								transform.position = CurrWP.position;
								transform.eulerAngles = new Vector3 (0, Random.Range (0, 360), 0);
							} else {
								Debug.LogError ("ZANYATO");
							}
							if (countWp >= countWPNeed) {
								translate = true;
								if (CurZone == 0) {
									CurZone++;
								}

								if (Activebot.knight == false) {
									if (CurZone > 0 && CurZone < WPzone.Length - 1) {
										// Integer Random.Range excludes its upper bound, so this
										// adds -1 or 0: the bot stays or steps back.
										CurZone = CurZone + Random.Range (-1, 1);
									}
								} else {
									if (CurZone > 0 && CurZone < WPzone.Length - 1) {
										CurZone = CurZone + 1;
									}
								}

								WP = WPzone [CurZone].GetComponentsInChildren<Transform> ();

                                   
								countWp = 0;
							}

						}
						break;

					}

			}
		}
	}
    /// <summary>
    /// One row of zone-move odds in percent; Update reads stay and forward, and anything above
    /// their sum steps back.
    /// </summary>
    public struct chance {
        public int stay;
        public int forward;
        public int back;

    }
    public chance[] Chance;

    /// <summary>
    /// Seven rows, indexed by gameMode - 1 in Update; stay falls from 90 to 5 and forward rises
    /// from 5 to 85 as the index grows.
    /// </summary>
    void instChance() {
        Chance = new chance[7];
        Chance [0].stay = 90;
        Chance [0].forward = 5;
        Chance [0].back = 5;
        Chance [1].stay = 80;
        Chance [1].forward = 10;
        Chance [1].back = 10;
        Chance [2].stay = 70;
        Chance [2].forward = 15;
        Chance [2].back = 15;
        Chance [3].stay = 65;
        Chance [3].forward = 20;
        Chance [3].back = 15;
        Chance [4].stay = 35;
        Chance [4].forward = 35;
        Chance [4].back = 30;
        Chance [5].stay = 25;
        Chance [5].forward = 45;
        Chance [5].back = 30;
        Chance [6].stay = 5;
        Chance [6].forward = 85;
        Chance [6].back = 10;
    }

    /// <summary>
    /// A Camera trigger deactivates the bot until OnTriggerExit. A light trigger starts a 500-frame
    /// spot window, drops the bot one zone unless it is at 0, reloads its waypoints and clears the
    /// Activebot flag for its type.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
		if (other.tag == "Camera") {
			isActive = false;
		}

        if (other.tag == "light")
        {
			print("light");

			spot = true;
			spotcount = 500;

			Player = null;
            choose = false;
			if (CurZone > 0) {
				CurZone--;
			}

			WP = WPzone[CurZone].GetComponentsInChildren<Transform>();
			switch (type) {
			case 1:
				Activebot.knight = false;
				break;
			case 3:
				print("bearout");
				Activebot.bear = false;
				break;
			case 2:
				print("ghostout");
				Activebot.ghost = false;
				break;
			case 0:
				print("corpseout");
				Activebot.corpse = false;
				break;
			}
        }

    }


	/// <summary>
	/// Draws from index 1 up and redraws until the pick differs from CurrWP, so consecutive hops
	/// never repeat a point.
	/// </summary>
	Transform changer(Transform[] Ch){
		Transform Ct = Ch[Random.Range(1, Ch.Length)];
		while (CurrWP == Ct)
		{
			Ct = Ch[Random.Range(1, Ch.Length)];
		}
		return Ct;
	}

    /// <summary>
    /// Keeps the entry with the smallest squared distance below 10000 (100 units); if none is that
    /// close, the random initial pick is returned. Returns null for an empty array.
    /// </summary>
    Transform closedbot(Transform[] obj)
    {
        float Distance = 10000;
		if (obj.Length > 0) {
			Transform Curr = obj [Random.Range (0, obj.Length)];
			for (int i = 0; i < obj.Length; i++) {
				if ((gameObject.transform.position - obj [i].transform.position).sqrMagnitude < Distance) {
					Distance = (gameObject.transform.position - obj [i].transform.position).sqrMagnitude;
					Curr = obj [i];
				}
			}
			return Curr;
		} else {
			return null;
		}
    }

		/// <summary>
		/// Same nearest search as closedbot, but with a squared cutoff of 100000, about 316 units.
		/// </summary>
		Transform closedp(Transform[] obj)
    {
        float Distance = 100000;
		if (obj.Length > 0) {
			Transform Curr = obj [Random.Range (0, obj.Length)];
			for (int i = 0; i < obj.Length; i++) {
				if ((gameObject.transform.position - obj [i].position).sqrMagnitude < Distance) {
					Distance = (gameObject.transform.position - obj [i].position).sqrMagnitude;
					Curr = obj [i];
				}
			}
			return Curr;
		} else {
			return null;
		}
    }

	/// <summary>
	/// The bbool flag for this type is true while isActive is false. Outside a spot window, a
	/// raised bbool.knight sets Activebot.knight, and cc.timer above 9400 sets the knight, ghost
	/// and bear flags; nothing here clears them.
	/// </summary>
	void seen(){
		if (isActive == false) {
			switch (type) {
			case 1:
				bbool.knight = true;
				break;
			case 3:
				bbool.bear = true;
				break;
			case 2:
				bbool.ghost = true;
				break;
			case 0:
				bbool.corpse = true;
				break;
			}
		} else {
			switch (type) {
			case 1:
				bbool.knight = false;
				break;
			case 3:
				bbool.bear = false;
				break;
			case 2:
				bbool.ghost = false;
				break;
			case 0:
				bbool.corpse = false;
				break;
			}
		}
		if (spot == false) {
			if (bbool.knight == true) {
				Activebot.knight = true;
			}

			if (cc.timer > 9400) {
				Activebot.knight = true;
				Activebot.ghost = true;
				Activebot.bear = true;
			}
		}
	}

    /// <summary>
    /// Activebot and bbool are reached through their type names, so these resets clear the shared
    /// flags for every bot; StartC then reloads zone 0.
    /// </summary>
    public void replay()
    {
        CurZone = 0;
        countWp = 0;
        translate = false;
        spot = false;


        Activebot.bear = false;
        Activebot.knight = false;
        Activebot.ghost = false;
        Activebot.corpse = false;
        choose = false;

        bbool.bear = false;
        bbool.knight = false;
        bbool.ghost = false;
        bbool.corpse = false;
        StartC();
        gameObject.name = "enemy";

    }


	
	void OnTriggerStay(Collider other)
	{
	}
	
	void OnTriggerExit(Collider other)
	{
		if (other.tag == "Camera") {
			print("cameraout");
			isActive = true;
		}
	}

	void visible(){
		// It ends as the last non-Camera collider hit on the way to the active camera.
		string name = "Camera";
		// When the camera at index cam.Length-2 is active, the test is skipped and isActive keeps
		// its last value.
		if (cc.activCam != cc.cam.Length - 2) {
			Vector3 direction = cc.cam [cc.activCam].transform.position - transform.position;
			float distance = direction.magnitude;
				RaycastHit[] hits;
				hits = Physics.RaycastAll(transform.position, direction, distance);
				Debug.DrawRay(transform.position, direction, Color.green, 1f);
				for (int i = 0; i < hits.Length; i++) {
					if (hits [i].collider.tag != "Camera") {
						name = hits[i].collider.name;
					}
				}
		
			// A blocked line of sight makes the bot active and renames it "enemy"; a clear line
			// deactivates it.
			if (name != "Camera") {
				gameObject.name = "enemy";
				isActive = true;
			} else {
				isActive = false;
			}
			}
	}

}
