using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controller2D supplies the collision flags, killClip and the shared score used below.
/// </summary>
[RequireComponent(typeof(Controller2D))]
public class Furrball : MonoBehaviour
{
    float accelerationTimeAirborne = .2f;
    float accelerationTimeGrounded = .01f;
    float maxJumpHeight;
    float minJumpHeight;
    float timeToJumpApex;
    float moveSpeed;

    float gravity;
    /// <summary>
    /// These jump speeds are static and shared, as are velocity, isDead and inWater. The last
    /// instance to run decides their values.
    /// </summary>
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

    bool wallSliding;
    float wallSlideSpeed = .5f;
    /// <summary>
    /// All three wall jumps currently use the same push: 3 away from the wall and 7 up.
    /// </summary>
    Vector2 wallJumpClimb = new Vector2(3f, 7f);
    Vector2 wallJumpOff = new Vector2(3f, 7f);
    Vector2 wallLeap = new Vector2(3f, 7f);

    /// <summary>
    /// Static state is reset on load so a reloaded scene does not inherit death, movement or sprint
    /// flags.
    /// </summary>
    void Awake()
    {
        SprintButton.sprint = false;
        tornadoCreated = false;

        // PlayerManager decides whether the level starts in water. If it does, inWater is kept as
        // it is.
        if (!GameObject.Find("PlayerManager").GetComponent<PlayerManager>().waterStart)
        {
            inWater = false;
        }

        input.x = 0;
        input.y = 0;
        Direction.dirLeft = false;
        Direction.dirRight = false;
        velocity.x = 0;
        isDead = false;
        sprinting = false;
        onSlope = false;
        slopeSliding = false;
        sliding = false;

        // These values give gravity -17.6, maxJumpVelocity 8.8 and minJumpVelocity of about 7.85,
        // as worked out in Start.
        maxJumpHeight = 2.2f;
        minJumpHeight = 1.75f;
        timeToJumpApex = .5f;
        moveSpeed = 2.5f;
    }

    void Start()
    {
        renderer = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        controller = GetComponent<Controller2D>();

        //Calculating gravity based on maxJumpHeight and timeToJumpApex
        gravity = -(2 * maxJumpHeight) / Mathf.Pow(timeToJumpApex, 2);
        //Changing values of Max and Min jump velocity based on formulas
        maxJumpVelocity = Mathf.Abs(gravity) * timeToJumpApex;
        // Worked example: -(2 * 2.2) / 0.25 = -17.6. Then 17.6 * 0.5 = 8.8, and √(2 * 17.6 * 1.75)
        // ≈ 7.85.
        minJumpVelocity = Mathf.Sqrt(2 * Mathf.Abs(gravity) * minJumpHeight);
    }

    void Update()
    {
        //Mobile controls includes a joystick and a set of arrow buttons unlike keyboard
        //We should set movement for both controls by checking if dashing or sliding occur
        if (!sliding && !slopeSliding && !isDead)
        {
            // Horizontal input is frozen during slides so the slide code keeps control of input.x.
            input.x = Input.GetAxisRaw("Horizontal");
            // On-screen buttons and the joystick, past a 0.2 dead zone, override the keyboard
            // axis.
            if (PlayerManager.joystick.Horizontal >= .2f || Direction.dirRight)
            {
                input.x = 1;
            }
            else if (PlayerManager.joystick.Horizontal <= -.2f || Direction.dirLeft)
            {
                input.x = -1;
            }
        }

        if (!isDead)
        {
            input.y = Input.GetAxisRaw("Vertical");
            if (PlayerManager.joystick.Vertical > .2f || Direction.dirUp)
            {
                input.y = 1;
            }
            else if (PlayerManager.joystick.Vertical < -.2f || Direction.dirDown)
            {
                input.y = -1;
            }
        }


        //When hitting left or right side of the ground, the direction should be horizontal regardless of user input
        int wallDirX = (controller.collisions.left) ? -1 : 1;

        //Using the horizontal axis of the joystick to control the direction the character faces
        if (input.x < 0 && PlayerManager.joystick.Vertical > -.5f)
        {
            // Facing is flipped through the x scale. A stick pushed well down (below -0.5) is a
            // slide command, so it does not turn the character.
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else if (input.x > 0 && PlayerManager.joystick.Vertical > -.5f)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }

        //When hitting ground or ceiling, the velocity should be reset to 0
        if (controller.collisions.above || controller.collisions.below)
        {
            // Zeroing y on ground or ceiling contact stops gravity from building up while in
            // contact.
            velocity.y = 0;
        }


        //When falling, if space is released the jump button is disabled
        //The wall jumping should not be disabled when falling
        if (velocity.y < 0 && !JumpButton.canJump && !wallSliding)
        {
            // The held jump state is kept while wall sliding, so holding jump still allows a wall
            // jump during the slide.
            JumpButton.scaleJump = false;
        }

        if (Input.GetKeyDown(KeyCode.Space) || JumpButton.scaleJump)
        {
            //Must be set before jumping if character is sliding, in order to wall slide
            if (wallSliding)
            {
                // wallSliding comes from the previous frame, because WallSlideSettings runs after
                // Move. A wall jump therefore needs one frame of sliding first.
                if (wallDirX == input.x)
                {
                    //Wall climb only for when the directional buttons are being pressed towards the wall
                    velocity.x = -wallDirX * wallJumpClimb.x;
                    // Pressing toward the wall gives a climb jump: 3 back from the wall and 7 up,
                    // so the character can come back to the same wall.
                    velocity.y = wallJumpClimb.y;
                }
                else if (input.x == 0)
                {
                    //Wall off for when any directional key is not pressed when on the wall
                    velocity.x = -wallDirX * wallJumpOff.x;
                    velocity.y = wallJumpOff.y;
                }
                else
                {
                    //Leap off when the directional key is pressed away from wall
                    velocity.x = -wallDirX * wallLeap.x;
                    velocity.y = wallLeap.y;
                }
            }

            //Normal jump: Based on maxJumpVelocity, if the character is not in water
            if (controller.collisions.below && !inWater)
            {
                slopeSliding = false;
                velocity.y = maxJumpVelocity;
            }
        }

        if (Input.GetKeyUp(KeyCode.Space))
        {
            //On key release the velocity is set by minJumpVelocity
            if (velocity.y > minJumpVelocity)
            {
                // Releasing jump early caps the rise at about 7.85 for a shorter hop.
                velocity.y = minJumpVelocity;
            }
        }

        //Calculating input values and input direction
        float targetVelocityX = input.x * moveSpeed;

        //Swimming
        float targetVelocityY = input.y * moveSpeed;


        //Movement based on grounded or in air movement
        velocity.x = Mathf.SmoothDamp(velocity.x, targetVelocityX, ref velocityXSmoothing, (controller.collisions.below) ? accelerationTimeGrounded : accelerationTimeAirborne);


        //Jumping off cliffs applies gravity
        if (!inWater)
        {
            // Gravity builds up only outside water. In water, velocity.y is replaced each frame,
            // so speed never builds up.
            velocity.y += gravity * Time.deltaTime;
        }


        //In water features
        else if (inWater)
        {
            //Movement speed decreases in water
            moveSpeed = 1.5f;

            //When over water the character stops floating infinitely and rises over time
            velocity.y = gravity * Time.deltaTime;

            //Swimming: Gravity is related to y axis of the user controls and gravity over time
            velocity.y = targetVelocityY + (gravity * Time.deltaTime);
        }

        //moves the player horizontally and vertically
        controller.Move(velocity * Time.deltaTime);

        //calling methods
        Animations();
        // The order matters here. SprintSettings runs after SlideSettings and can change moveSpeed
        // for the next frame's target speed.
        SlideSettings();
        WallSlideSettings();
        SprintSettings();
        DeathSettings();
        WaterSettings();
    }

    //Settings for sliding on walls:must be set to false if not on wall
    void WallSlideSettings()
    {
        // The flag is cleared each frame and set only while the touch conditions hold, so leaving
        // the wall ends wall sliding at once.
        wallSliding = false;
        if ((controller.collisions.left || controller.collisions.right))
        {
            //Wall sliding happens if the character is not touching the ground, is falling and is not in water
            if (!controller.collisions.below && velocity.y < 0 && !inWater)
            {
                wallSliding = true;

                //Setting gravity of character when on wall to appear slower
                if (velocity.y < -wallSlideSpeed)
                {
                    // The fall speed on a wall is capped at 0.5 units/s. Upward motion is left
                    // unchanged.
                    velocity.y = -wallSlideSpeed;
                }
            }
        }
    }

    //Settings for sliding on ground and slopes
    void SlideSettings()
    {
        // Handles flat-ground slides and slope slides. Both are cancelled in water.
        if (!inWater)
        {
            //Sliding starts if s key or joystick stick is in the down position
            if (Input.GetKey(KeyCode.S) || PlayerManager.joystick.Vertical < -.5f || Direction.dirDown2)
            {
                //Starts sliding if the furrball is grounded and is not on a wall
                if (controller.collisions.below && !controller.collisions.right && !controller.collisions.left)
                {
                    //Sliding is disabled if the character is on a slope object
                    if (!onSlope)
                    {
                        // A flat slide only starts off slopes. On a slope, the down command starts
                        // a slope slide instead.
                        sliding = true;
                    }

                }
                else
                {
                    //Stops Sliding
                    sliding = false;
                }
            }
            else
            {
                //Stops Sliding
                sliding = false;
            }

            //Slope slide starting when it the character is on a slope object
            if (onSlope)
            {
                // The keyboard starts a slope slide only on the key press. The joystick and the
                // button start it on any held frame.
                if (Input.GetKeyDown(KeyCode.S) || PlayerManager.joystick.Vertical < -.5f || Direction.dirDown2)
                {
                    if (controller.collisions.below && !controller.collisions.right && !controller.collisions.left)
                    {
                        // Steering is cleared so the slope slide's own speed decides where the
                        // character goes.
                        input.x = 0;
                        slopeSliding = true;
                        sliding = false;
                    }
                    else
                    {
                        slopeSliding = false;
                    }
                }

                //Stops slope sliding if character is in air
                else if (!controller.collisions.below)
                {
                    slopeSliding = false;
                }
            }


            //Changing collider size and velocity for sliding: Also sets moves left or right depending on which direction the furrball is facing
            if (sliding)
            {
                // The collider is made lower and shorter during a slide. The width stays at 0.52.
                GetComponent<BoxCollider2D>().size = new Vector3(.52f, .3982822f);
                GetComponent<BoxCollider2D>().offset = new Vector3(0, -.2208589f);
                // Slide speed decays 6 per second and stops once it falls to 0.5. A 2.5 start
                // lasts about 0.33 s, and a 7 sprint start lasts about 1.08 s.
                if (slideVelocity > .5f)
                {
                    velocity.x = slideVelocity * input.x;
                    slideVelocity = slideVelocity - Time.deltaTime * 6;
                }
                else
                {
                    slideVelocity = 0;
                    velocity.x = 0;
                    input.x = 0;
                }
            }
            else if (!sliding)
            {
                //Default collider size when not sliding
                GetComponent<BoxCollider2D>().size = new Vector3(.52f, .78f);
                GetComponent<BoxCollider2D>().offset = new Vector3(0, -.03f);
                // The speed for the next slide is captured as velocity in the input direction.
                // Sprint speed therefore carries into a longer slide.
                slideVelocity = velocity.x * input.x;
            }


            //Changing velocity for sliding down a slope. Makes the character stop moving forward and move down on slope
            if (slopeSliding)
            {
                //After leaving the slope, the slide slows down until it stops
                if (!onSlope)
                {
                    if (slopeSlideVelocity > .5f)
                    {
                        // Off the slope, the slide speed drops 40 per second. From 20 it ends
                        // after about 0.49 s.
                        slopeSlideVelocity = slopeSlideVelocity - Time.deltaTime * 40;
                    }
                    else
                    {
                        velocity.x = 0;
                        input.x = 0;
                        slopeSliding = false;
                    }
                }

                // slopeDirection is ±1 and sets the downhill direction at slope slide speed.
                velocity.x = slopeSlideVelocity * slopeDirection;
            }
            else if (!slopeSliding)
            {
                // The slope slide speed is reloaded to 20 while no slope slide is active.
                slopeSlideVelocity = 20;
            }
        }
        else
        {
            sliding = false;
            slopeSliding = false;
        }
    }

    //Methods for sprinting, as an applied modification 
    void SprintSettings()
    {
        //Sprint starts if shift key is being pressed and the furrball is on the ground with a certain velocity
        if (controller.collisions.below && input.x != 0 && !controller.collisions.right && !controller.collisions.left && !inWater)
        {
            if (Input.GetKey(KeyCode.LeftShift) || SprintButton.sprint)
            {
                //Sprints at a faster speed as the speed meter increments
                if (moveSpeed < 7)
                {
                    // Speed rises 5 per second from 2.5. It passes 5 after 0.5 s and stops rising
                    // once it reaches 7 or more.
                    moveSpeed = moveSpeed + Time.deltaTime * 5;
                }

                //Counts as sprinting once the speed exceeds 5
                if (moveSpeed > 5)
                {
                    sprinting = true;
                }
            }
            
            //Stops sprinting when shift is released
            if (Input.GetKeyUp(KeyCode.LeftShift) || !SprintButton.sprint && !Input.GetKey(KeyCode.LeftShift))
            {
                moveSpeed = 2.5f;
                sprinting = false;
            }
        }
        //When the shift key is held, but the furrball not moving or hitting a wall, the moveSpeed resets at that point
        else if (input.x == 0 || controller.collisions.right || controller.collisions.left || inWater)
        {
            //Does not reset speed if not sprinting
            if (sprinting)
            {
                moveSpeed = 2.5f;
                sprinting = false;
            }
        }
    }

    //If the user dies, the player cannot move anymore
    void DeathSettings()
    {
        if (isDead)
        {
            input.x = 0;
            // Zeroing x after Move keeps a dead character still during the death animation.
            velocity.x = 0;
        }
    }

    //Checking if sending a tornado is triggered by pressing f key or the send tornado button, using powerup
    void WaterSettings()
    {
        if (inWater)
        {
            if (Input.GetKeyDown(KeyCode.F) || TornadoButton.sendTornado)
            {
                //Creates a tornado object if the tornadoCreated boolean is not active
                if (!tornadoCreated)
                {
                    GameObject clone;
                    // The tornado is spawned at the character. Its direction comes only from the
                    // sign of the x scale.
                    clone = Instantiate(tornado, transform.position, Quaternion.identity);

                    //Controls which direction the tornado moves depending on which direction the furrball is facing
                    if (transform.localScale.x > 0)
                    {
                        clone.transform.localScale = new Vector3(1, 1, 1);
                        // tornadoSpeed is static, so each launch sets the speed for every tornado
                        // at once.
                        Tornado.tornadoSpeed = 5;
                    }
                    else
                    {
                        clone.transform.localScale = new Vector3(-1, 1, 1);
                        Tornado.tornadoSpeed = -5;
                    }

                    //Cooldown for being able to send tornado again
                    StartCoroutine("TornadoDelay");
                    tornadoCreated = true;
                    TornadoButton.sendTornado = false;
                }
                else if (tornadoCreated)
                {
                    // A press made during the cooldown is discarded.
                    TornadoButton.sendTornado = false;
                }
            }
        }
    }

    //All animations should be here
    void Animations()
    {
        if (input.x != 0)
        {
            anim.SetBool("moving", true);
        }
        else
        {
            anim.SetBool("moving", false);
        }

        anim.SetBool("sprinting", sprinting);

        anim.SetFloat("velocity", velocity.y);

        if (!PausePlay.paused)
        {
            // The grounded flag is left unchanged while paused.
            anim.SetBool("grounded", controller.collisions.below);
        }

        anim.SetBool("sliding", sliding);
        anim.SetBool("slopeSliding", slopeSliding);
        anim.SetBool("wallSliding", wallSliding);

        if (!controller.collisions.below)
        {
            // The swim animation plays only when not standing on a surface.
            anim.SetBool("inWater", inWater);
        }
        else
        {
            anim.SetBool("inWater", false);
        }
    }

    //Sets bool to true if 2D trigger hits a slope
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Slope")
        {
            sliding = false;
            onSlope = true;

            //Sets slope angle based on which way the slope is facing
            if (collision.gameObject.transform.rotation.z > 0f)
            {
                // This uses the sign of the quaternion's z component. A zero rotation leaves
                // slopeDirection unchanged.
                slopeDirection = 1;
            }
            else if (collision.gameObject.transform.rotation.z < 0f)
            {
                slopeDirection = -1;
            }
        }
    }

    //Sets bool to false on exit from slope or water 2D trigger
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Slope")
        {
            onSlope = false;
        }

        //Sets the normal movement and jump velocity
        if (collision.gameObject.tag == "Water")
        {
            inWater = false;
            moveSpeed = 2.5f;
            // Leaving water launches the character upward at about 8.8 so it clears the surface.
            velocity.y = maxJumpVelocity;
        }
    }

    //should detect if character touches the enemy
    void OnCollisionEnter2D(Collision2D collision)
    {
        //Enemies and deadly objects do not kill the character if stay hit trigger or slope sliding
        if (collision.gameObject.tag == "Enemy" && collision.gameObject.tag == "Enemy")
        {
            //Killed if character is in the air and hits enemy hit box
            if (!slopeSliding)
            {
                // The player survives only by landing at least 0.2 above the enemy's top edge.
                // Unlike the spinning character, there is no other protection.
                if (GetComponent<BoxCollider2D>().bounds.min.y < collision.gameObject.GetComponent<BoxCollider2D>().bounds.max.y - 0.2f)
                {
                    isDead = true;
                    anim.SetTrigger("death");
                    // The enemy becomes a trigger so the dead character falls through it.
                    collision.gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
                }
            }

            //Kill enemy by slope sliding
            if (slopeSliding)
            {
                // An enemy defeated by a slope slide adds 50 to the score and is destroyed after
                // 0.3 s so its death animation can play.
                Controller2D.score = Controller2D.score + 50;
                GetComponent<AudioSource>().PlayOneShot(controller.killClip);
                collision.gameObject.GetComponent<Animator>().SetTrigger("death");
                // Disabling the collider stops repeat collisions from scoring the same enemy.
                collision.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                Destroy(collision.gameObject, 0.3f);
            }
        }

        //Objects and enemies that cannot be defeated kill you
        if (collision.gameObject.tag == "DeadlyObject")
        {
            // Deadly objects kill on any contact and become triggers so the body falls through.
            isDead = true;
            anim.SetTrigger("death");
            collision.gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
        }

        if (collision.gameObject.tag == "Boss")
        {
            //Killed if character is in the air and hits the enemy hit box
            if (GetComponent<BoxCollider2D>().bounds.min.y < collision.gameObject.GetComponent<BoxCollider2D>().bounds.max.y - 0.2f)
            {
                // The boss kills unless the player is at least 0.2 above its top edge.
                isDead = true;
                anim.SetTrigger("death");
            }
        }

        // Water enemies and borders kill on any contact.
        if (collision.gameObject.tag == "WaterEnemy")
        {
            isDead = true;
            anim.SetTrigger("death");
        }

        if (collision.gameObject.tag == "Border")
        {
            isDead = true;
            anim.SetTrigger("death");
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        //Activates "inWater" boolean while in water is true
        if (collision.gameObject.tag == "Water")
        {
            // Unlike the spinning character, staying in water does not touch any meter here.
            inWater = true;
        }
    }

    /// <summary>
    /// The tornado cooldown: the whirl animation shows for 0.5 s, and another 2 s pass before
    /// tornadoCreated clears.
    /// </summary>
    IEnumerator TornadoDelay()
    {
        anim.SetBool("whirling", true);
        yield return new WaitForSeconds(.5f);
        anim.SetBool("whirling", false);
        yield return new WaitForSeconds(2);
        tornadoCreated = false;
    }
}
