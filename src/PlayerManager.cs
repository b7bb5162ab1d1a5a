/*
 * Spawns the saved character at this object's position, then follows it each frame and swaps it
 * for another character when a transform is requested. The save's transformNo 0 picks BusterBunny,
 * while 1 picks by companionNo 1, 2 or 3; any other value spawns nothing. Spawned objects are
 * renamed so that later lookups of the Player-tagged object can switch on the name. The static
 * joystick and the character classes' static flags are the state shared with the character
 * scripts.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour {

	public Joystick joystickPrefab;
	/// <summary>
	/// Static copy of joystickPrefab, refreshed in Update, that PluckyDuck reads for input.
	/// </summary>
	public static Joystick joystick;
	Vector3 dir;
	public GameObject busterBunny;
	public GameObject pluckyDuck;
	public GameObject dizzyDevil;
	public GameObject furrball;
	public bool waterStart;
	public bool reverse;
	/// <summary>
	/// Set once the saved counters have been copied into Controller2D, so that load runs only on
	/// the first frame a player exists.
	/// </summary>
	bool getData;

	// Use this for initialization
	void Start () {

		getData = false;
		GameData dat = SaveData.LoadGame ();
		if (dat.transformNo == 0) {
			GameObject player = Instantiate (busterBunny, transform.position, Quaternion.identity);
			player.name = "BusterBunny";
			// With reverse set, the character starts facing left because its x scale is flipped.
			if(reverse)
				player.transform.localScale = new Vector3 (-1, 1, 1);
			else
				player.transform.localScale = new Vector3 (1, 1, 1);
		} else if (dat.transformNo == 1) {
			if(dat.companionNo ==  1){
				GameObject player = Instantiate (pluckyDuck, transform.position, Quaternion.identity);
				player.name = "PluckyDuck";
				if(reverse)
					player.transform.localScale = new Vector3 (-1, 1, 1);
				else
					player.transform.localScale = new Vector3 (1, 1, 1);

			} else if(dat.companionNo == 2){
					GameObject player = Instantiate (dizzyDevil, transform.position, Quaternion.identity);
					player.name = "DizzyDevil";
				if(reverse)
					player.transform.localScale = new Vector3 (-1, 1, 1);
				else
					player.transform.localScale = new Vector3 (1, 1, 1);

				} else if(dat.companionNo == 3){
					GameObject player = Instantiate (furrball, transform.position, Quaternion.identity);
					player.name = "Furrball";
				if(reverse)
					player.transform.localScale = new Vector3 (-1, 1, 1);
				else
					player.transform.localScale = new Vector3 (1, 1, 1);
				}
		}

		// Runs after the spawn, so it finds the spawned character. Only the character whose name
		// matches gets inWater set; the other three are cleared.
		if (waterStart) {
			if(GameObject.FindGameObjectWithTag("Player") != null){
				GameObject player = GameObject.FindGameObjectWithTag("Player");
				if(player.name == "BusterBunny")
					BusterBunny.inWater = true;
				else
					BusterBunny.inWater = false;
				

				if(player.name == "DizzyDevil")
					DizzyDevil.inWater = true;
				else
					DizzyDevil.inWater = false;
				

				if(player.name == "PluckyDuck")
					PluckyDuck.inWater = true;
				else
					PluckyDuck.inWater = false;
				

				if(player.name == "Furrball")
					Furrball.inWater = true;
				else
					Furrball.inWater = false;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		joystick = joystickPrefab;

		if (GameObject.FindGameObjectWithTag ("Player")) {
			GameObject tempPlayer = GameObject.FindGameObjectWithTag ("Player");

			if (tempPlayer.name == "BusterBunny") {
				transform.position = tempPlayer.transform.position;
			} else if (tempPlayer.name == "DizzyDevil") {
					// Each companion gets its own vertical offset, so this object sits above the
					// character by 0.121, 0.136 or 0.147 units, and z is forced to 0.
					transform.position = new Vector3 (tempPlayer.transform.position.x, tempPlayer.transform.position.y + 0.121f, 0f);
			}    else if (tempPlayer.name == "PluckyDuck") {
					transform.position = new Vector3 (tempPlayer.transform.position.x, tempPlayer.transform.position.y + 0.136f, 0f);
			}    else if (tempPlayer.name == "Furrball") {
					transform.position = new Vector3 (tempPlayer.transform.position.x, tempPlayer.transform.position.y + 0.147f, 0f);
			}

			// This check sits inside the player lookup, so the counters load only after a
			// Player-tagged object exists.
			if(getData == false){
				Controller2D.carrotCount = SaveData.LoadGame().carrotCount;
				Controller2D.keyNo = SaveData.LoadGame ().keyNo;
				Controller2D.lifeCount = SaveData.LoadGame ().lifeCount;
				Controller2D.score = SaveData.LoadGame ().score;
				getData = true;
			}
		}


		if (TransformBall.canTransform) {



			if(GameObject.FindGameObjectWithTag("Player")) {
				// The old character's scale is kept so the replacement faces the same way; if
				// there is no old character, dir keeps its last value, which is the zero vector
				// before any transform.
				dir = GameObject.FindGameObjectWithTag ("Player").transform.localScale;
				Destroy(GameObject.FindGameObjectWithTag("Player"));
			}

			// The save is read again here, so transformNo and companionNo must already hold the
			// new choice when canTransform is raised.
			GameData data = SaveData.LoadGame ();

			if (data.transformNo == 0) {
				GameObject player = Instantiate (busterBunny, transform.position, Quaternion.identity);
				player.name = "BusterBunny";
				player.transform.localScale = dir;

			} else if (data.transformNo == 1) {
				if (data.companionNo == 1) {
					GameObject player = Instantiate (pluckyDuck, transform.position, Quaternion.identity);
					player.name = "PluckyDuck";
					player.transform.localScale = dir;
				} else if (data.companionNo == 2) {
					GameObject player = Instantiate (dizzyDevil, transform.position, Quaternion.identity);
					player.name = "DizzyDevil";
					player.transform.localScale = dir;
				} else if (data.companionNo == 3) {
					GameObject player = Instantiate (furrball, transform.position, Quaternion.identity);
					player.name = "Furrball";
					player.transform.localScale = dir;
				}
			}
			// Clearing the flag makes each transform request spawn exactly one replacement.
			TransformBall.canTransform = false;
		}
	}
}
