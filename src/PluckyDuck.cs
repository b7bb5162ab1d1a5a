/*
 * Drives one playable character each frame: it reads keyboard, on-screen joystick and button
 * input, builds a velocity from them and passes the per-frame step to Controller2D.Move. After
 * moving, Update runs the slide, sprint, death, water and fly handlers in that order, and each one
 * adjusts state for the next frame. Physics callbacks set onSlope, slopeDirection, inWater and
 * isDead, which those handlers read. Many fields are static and shared with other scripts: IntAd
 * reads isDead, and PlayerManager sets inWater.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (Controller2D))]
public class PluckyDuck : MonoBehaviour {

	float maxJumpHeight;
	float minJumpHeight;
	float timeToJumpApex;

	float moveSpeed;

	float accelerationTimeAirborne = 0.2f;
	float accelerationTimeGrounded = .01f;

	float gravity;
	public static float maxJumpVelocity;
	public static float minJumpVelocity;
	public static Vector3 velocity;
	float velocityXSmoothing;

	Controller2D controller;
	Animator anim;
	SpriteRenderer renderer;
	Vector2 input;

	bool sliding;
	bool slopeSliding;
	float slideVelocity;
	float slopeSlideVelocity;
	float slopeDirection;
	bool onSlope;
	bool sprinting;
	public static bool isDead;
	public static bool inWater;
	public static bool tornadoCreated;
	public GameObject tornado;
	public static bool canFly;
	public static bool isFlying;
	public static float flyDuration;

	void Awake() {
		SprintButton.sprint = false;

		canFly = true;
		isFlying = false;
		flyDuration = 3f;

		tornadoCreated = false;
		// inWater is reset here only when the level does not start in water; otherwise
		// PlayerManager's Start sets it after the spawn. This line needs an object named
		// PlayerManager in the scene.
		if (GameObject.Find ("PlayerManager").GetComponent<PlayerManager> ().waterStart == false)
			inWater = false;
		velocity.x = 0;
		input.x = 0;
		input.y = 0;
		Direction.dirLeft = false;
		Direction.dirRight = false;
		isDead = false;
		sprinting = false;
		onSlope = false;
		slopeSliding = false;
		sliding = false;

		maxJumpHeight = 2.2f;
		minJumpHeight = 1.75f;
		timeToJumpApex = 0.5f;
		moveSpeed = 2.5f;
	}

	void Start() {
		renderer = GetComponent<SpriteRenderer> ();
		anim = GetComponent<Animator> ();
		controller = GetComponent<Controller2D> ();

		// Gravity and jump speeds are derived from height and time: with height 2.2 and apex time
		// 0.5, gravity = -4.4/0.25 = -17.6, max jump velocity = 17.6*0.5 = 8.8, and min jump
		// velocity = sqrt(2*17.6*1.75) ≈ 7.85.
		gravity = -(2 * maxJumpHeight) / Mathf.Pow (timeToJumpApex, 2);
		maxJumpVelocity = Mathf.Abs (gravity) * timeToJumpApex;
		minJumpVelocity = Mathf.Sqrt (2 * Mathf.Abs (gravity) * minJumpHeight);

	}


	void Update () {

		if (sliding == false && slopeSliding == false && isDead == false) {
			input.x = Input.GetAxisRaw ("Horizontal");

			// The joystick or the direction buttons override the raw axis; a tilt under 0.2 leaves
			// the keyboard value in place.
			if (PlayerManager.joystick.Horizontal >= 0.2f || Direction.dirRight) {
				input.x = 1;

			} else if (PlayerManager.joystick.Horizontal <= -0.2f || Direction.dirLeft) {
				input.x = -1;
			}


		}

		if (isDead == false) {
			input.y = Input.GetAxisRaw ("Vertical");
			if (PlayerManager.joystick.Vertical > 0.2f || Direction.dirUp) {
				input.y = 1;
			} else if (PlayerManager.joystick.Vertical < -0.2f || Direction.dirDown) {
				input.y = -1;
			}
		}

		// The sprite flips only while the joystick is not pushed down past -0.5, the same
		// threshold that starts a slide, so sliding does not turn the character.
		if (input.x < 0 && PlayerManager.joystick.Vertical > -0.5f) {
			transform.localScale = new Vector3 (-1, 1, 1);
		} else if (input.x > 0 && PlayerManager.joystick.Vertical > -0.5f) {
			transform.localScale = new Vector3 (1, 1, 1);
		}


		// Vertical speed is zeroed on contact with a ceiling or the floor, so gravity does not
		// build up while the character is grounded.
		if (controller.collisions.above || controller.collisions.below) {
			velocity.y = 0;
		}

		// Once the character is falling, the held-jump flag is cleared unless canJump is still
		// set.
		if (velocity.y < 0)
			if (JumpButton.canJump == false)
				JumpButton.scaleJump = false;



		if (Input.GetKeyDown (KeyCode.Space) || JumpButton.scaleJump) {
			if (controller.collisions.below) {
				if (inWater == false) {
					slopeSliding = false;

						velocity.y = maxJumpVelocity;
					
				}
			}
		}


		// Releasing Space early caps upward speed at minJumpVelocity, which gives a shorter jump.
		if (Input.GetKeyUp (KeyCode.Space)) {
			if (velocity.y > minJumpVelocity) {
				velocity.y = minJumpVelocity;
			}
		}

		float targetVelocityX = input.x * moveSpeed;
		float targetVelocityY = input.y * moveSpeed;

		// Horizontal speed eases toward the target with a smoothing time of 0.01 s on the ground
		// and 0.2 s in the air.
		velocity.x = Mathf.SmoothDamp (velocity.x, targetVelocityX, ref velocityXSmoothing, (controller.collisions.below) ? accelerationTimeGrounded : accelerationTimeAirborne);

		if (inWater == false) {
			velocity.y += gravity * Time.deltaTime;
		} else if (inWater == true) {
			velocity.y = targetVelocityY;
		}

		controller.Move (velocity * Time.deltaTime);


		Animations ();
		SlideSettings ();
		SprintSettings ();

		DeathSettings ();

		WaterSettings ();

		FlySettings ();
	}

	void FlySettings () {

		// Flight starts only while the character is airborne, out of water and canFly is set;
		// canFly then stays cleared until flyDuration refills to 3.
		if (isDead == false && canFly == true && inWater == false && controller.collisions.below == false) {
			if (Input.GetKeyDown (KeyCode.F)|| PlayerManager.joystick.Vertical > 0.5f || FlyButton.flying == true) {
				isFlying = true;
				canFly = false;
			}
		} else if (isDead == true || inWater == true || controller.collisions.below == true || flyDuration <= 0 || (FlyButton.flying == false && Input.GetKey (KeyCode.F) == false && PlayerManager.joystick.Vertical <= 0.5f)) {
			isFlying = false;
			FlyButton.flying = false;
		}

		if (isFlying) {
			// Each flying frame resets vertical speed to 2.2/2 = 1.1 and uses the weaker gravity
			// -(4.4/4)/0.2 = -5.5. flyDuration drains at 1.5 per second, so a full 3 lasts about 2
			// s.
			velocity.y = maxJumpHeight / 2;
			timeToJumpApex = 2;
			gravity = -(2 * maxJumpHeight / Mathf.Pow (timeToJumpApex, 2)) / 0.2f;

			if (flyDuration > 0) {
				flyDuration -= Time.deltaTime * 1.5f;
			}

		} else if (isFlying == false) {
			timeToJumpApex = 0.5f;
			gravity = -(2 * maxJumpHeight / Mathf.Pow (timeToJumpApex, 2));

			// Outside flight the meter refills at 0.5 per second, so an empty meter takes 6 s to
			// reach 3 and allow flying again.
			if (flyDuration <= 3){
				flyDuration += Time.deltaTime / 2;
			}
		}

		if (flyDuration >= 3) {
			flyDuration = 3;
			canFly = true;
		}

	}

	void SlideSettings () {

		if (inWater == false) {
			// A ground slide starts only off slopes, on the ground and with no wall contact;
			// losing any of these conditions or releasing down ends it.
			if ((Input.GetKey (KeyCode.S) || PlayerManager.joystick.Vertical < -0.5f || Direction.dirDown2 == true)
				&& controller.collisions.below == true && controller.collisions.right == false && controller.collisions.left == false) {
				if (onSlope == false) {
					sliding = true;
				}
			} else {
				sliding = false;
			}


			if (onSlope) {
				if ((Input.GetKeyDown (KeyCode.S) || PlayerManager.joystick.Vertical < -0.5f || Direction.dirDown2 == true)
					&& controller.collisions.below == true && controller.collisions.right == false && controller.collisions.left == false) {
					input.x = 0;
					slopeSliding = true;
					sliding = false;
				} else if (controller.collisions.below == false) {
					slopeSliding = false;
				}
			}


			if (sliding) {
				// The collider is shortened while sliding and restored otherwise. The restoring
				// branch also records the current speed as the starting speed of the next slide.
				GetComponent<BoxCollider2D> ().size = new Vector3 (0.4378595f, 0.3571985f);
				GetComponent<BoxCollider2D> ().offset = new Vector3 (-0.02107024f, -0.2638491f);

				// Slide speed decays by 6 per second; for example, starting from 2.5 it drops
				// below 0.5 and stops after about 0.33 s.
				if (slideVelocity > 0.5f) {
					velocity.x = slideVelocity * input.x;
					slideVelocity -= Time.deltaTime * 6f;
				} else {
					slideVelocity = 0;
					velocity.x = 0;
					input.x = 0;
				}
			} else if (sliding == false) {
				GetComponent<BoxCollider2D> ().size = new Vector3 (0.4378595f, 0.8081673f);
				GetComponent<BoxCollider2D> ().offset = new Vector3 (-0.02107024f, -0.03836474f);
				slideVelocity = velocity.x * input.x;

			}

			// Speed is 20 times slopeDirection (±1) while on the slope. After leaving it, the speed
			// decays by 40 per second and stops below 0.5, in about 0.5 s.
			if (slopeSliding) {
				if (onSlope == false) {
					if (slopeSlideVelocity > 0.5f) {
						slopeSlideVelocity -= Time.deltaTime * 40f;
					} else {
						velocity.x = 0;
						input.x = 0;
						slopeSliding = false;
					}
				}

				velocity.x = slopeSlideVelocity * slopeDirection;
			} else if (slopeSliding == false) {
				slopeSlideVelocity = 20f;
			}
		}
		else {
			sliding = false;
			slopeSliding = false;
		}
	}



	void SprintSettings() {
		// Holding sprint raises moveSpeed by 5 per second until it passes 7, so starting from 2.5
		// the sprinting flag turns on after 0.5 s. Letting go resets the speed to 2.5.
		if (controller.collisions.below == true && input.x != 0 && controller.collisions.right == false && controller.collisions.left == false && inWater == false) {
			if (Input.GetKey (KeyCode.LeftShift) || SprintButton.sprint == true) {
				if (moveSpeed < 7) {
					moveSpeed += Time.deltaTime * 5f;
				}

				if (moveSpeed > 5) {
					sprinting = true;
				}
			}

			if (Input.GetKeyUp (KeyCode.LeftShift) || (SprintButton.sprint == false && Input.GetKey (KeyCode.LeftShift) == false)) {
				moveSpeed = 2.5f;
				sprinting = false;
			}
		} else if (input.x == 0 || controller.collisions.right == true || controller.collisions.left == true || inWater == true) {
			if (sprinting) {
				moveSpeed = 2.5f;
				sprinting = false;
			}
		}

	}

	void DeathSettings() {
		if (isDead) {
			input.x = 0;
			velocity.x = 0;
		}
	}


	void WaterSettings(){
		if (inWater) {
			// Only one tornado can exist at a time: tornadoCreated blocks new ones until
			// TornadoDelay clears it 2.5 s later, and a press during that time is discarded.
			if (Input.GetKeyDown(KeyCode.F) || TornadoButton.sendTornado) {
				if (tornadoCreated == false) {
					GameObject tornadoClone = Instantiate (tornado, transform.position, Quaternion.identity);
					// The speed is set through the static Tornado.tornadoSpeed before the clone's
					// Start runs, so the tornado travels in the direction the character faces.
					if (transform.localScale.x > 0) {
						tornadoClone.transform.localScale = new Vector3 (1, 1, 1);
						Tornado.tornadoSpeed = 5;
					} else {
						tornadoClone.transform.localScale = new Vector3 (-1, 1, 1);
						Tornado.tornadoSpeed = -5;
					}

					StartCoroutine ("TornadoDelay");
					tornadoCreated = true;
					TornadoButton.sendTornado = false;
				} else if (tornadoCreated == true) {
					TornadoButton.sendTornado = false;
				}
			}
		}
	}

	void Animations () {
		if (input.x != 0) {
			anim.SetBool ("moving", true);

		} else {
			anim.SetBool ("moving", false);
		}

		anim.SetBool ("sprinting", sprinting);
		anim.SetFloat ("velocity", velocity.y);

		// The grounded parameter is left unchanged while the game is paused.
		if(PausePlay.paused == false)
			anim.SetBool ("grounded", controller.collisions.below);


		anim.SetBool ("sliding", sliding);
		anim.SetBool ("slopeSliding", slopeSliding);
		anim.SetBool ("flying", isFlying);

		// The swimming animation plays only when the character is off the ground.
		if(controller.collisions.below == false)
			anim.SetBool ("inWater", inWater);
		else
			anim.SetBool ("inWater", false);

	}
		

	void OnTriggerEnter2D(Collider2D collision){
		if (collision.gameObject.tag == "Slope") {
			sliding = false;
			onSlope = true;
			// rotation.z is a quaternion component; its sign gives the tilt direction. At exactly
			// 0 the previous slopeDirection is kept.
			if (collision.gameObject.transform.rotation.z > 0) {
				slopeDirection = 1;
			} else if (collision.gameObject.transform.rotation.z < 0) {
				slopeDirection = -1;
			}
		}
	}

	void OnTriggerExit2D(Collider2D collision){
		if (collision.gameObject.tag == "Slope") {
			onSlope = false;
		}

		if (collision.gameObject.tag == "Water") {
			inWater = false;
			moveSpeed = 2.5f;
			// Leaving water gives a full jump's upward speed out of it.
			velocity.y = maxJumpVelocity;
		}
	}

	void OnCollisionEnter2D (Collision2D collision) {
		if (collision.gameObject.tag == "Enemy" && collision.gameObject.tag == "Enemy") {
			if (slopeSliding == false) {
				// Touching an enemy kills the character only when this collider's bottom is more
				// than 0.2 below the enemy's top; contact from higher up does not kill here.
				if(GetComponent<BoxCollider2D>().bounds.min.y < collision.gameObject.GetComponent<BoxCollider2D>().bounds.max.y - 0.2f){
					isDead = true;
					anim.SetTrigger ("death");
					collision.gameObject.GetComponent<BoxCollider2D> ().isTrigger = true;
				}
			}else if(slopeSliding == true){
					// During a slope slide the enemy is defeated instead: the score rises by 50,
					// the enemy's collider is disabled and its object is removed after 0.3 s.
					Controller2D.score += 50;
					GetComponent<AudioSource> ().PlayOneShot (controller.killClip);
					collision.gameObject.GetComponent<Animator> ().SetTrigger ("death");
					collision.gameObject.GetComponent<BoxCollider2D> ().enabled = false;
					
					Destroy (collision.gameObject,0.3f);
			}
		}

		if (collision.gameObject.tag == "DeadlyObject") {
				isDead = true;
				anim.SetTrigger ("death");
				collision.gameObject.GetComponent<BoxCollider2D> ().isTrigger = true;
			}

		if (collision.gameObject.tag == "Boss") {
			if (GetComponent<BoxCollider2D> ().bounds.min.y < collision.gameObject.GetComponent<BoxCollider2D> ().bounds.max.y - 0.2f) {
				isDead = true;
				anim.SetTrigger ("death");
			}
		}

		if (collision.gameObject.tag == "WaterEnemy") {
			isDead = true;
			anim.SetTrigger ("death");
		}

		if (collision.gameObject.tag == "Border") {
			isDead = true;
			anim.SetTrigger ("death");
		}
		
	}

	void OnTriggerStay2D(Collider2D collision){
		if (collision.gameObject.tag == "Water") {
			// This is set on every frame spent inside water and cleared in OnTriggerExit2D.
			inWater = true;
		}
	}

	/// <summary>
	/// Plays the whirling animation for 0.5 s, then waits another 2 s before another tornado may be
	/// created.
	/// </summary>
	IEnumerator TornadoDelay () {
		anim.SetBool ("whirling", true);
		yield return new WaitForSeconds (0.5f);
		anim.SetBool("whirling", false);
		yield return new WaitForSeconds (2);
		tornadoCreated = false;
	}

	}
