using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Controller2D supplies the collision flags, kill sound and Move call used throughout. The
/// attribute makes Unity add it if it is missing.
/// </summary>
[RequireComponent(typeof(Controller2D))]

public class BusterBunny : MonoBehaviour
{
    // Boolean Settings
    public static bool isDead;
    /// <summary>
    /// Static so Controller2D and ControllerManager can read it without a reference. Static fields
    /// outlive scene loads, so Awake resets them.
    /// </summary>
    public static bool inWater;
    public static bool tornadoCreated;


    // GameObject Settings
    public GameObject tornado;


    // Animation Settings
    private Animator anim;
    private SpriteRenderer renderer;
    private Vector2 input;

    // Sliding Settings
    private bool sliding;
    private bool slopeSliding;
    private float slideVelocity;
    private float slopeSlideVelocity;
    private float slopeDirection;
    private bool onSlope;

    // Sprinting settings
    private bool sprinting;

    // Jumping Settings
    private float maxJumpHeight;
    private float minJumpHeight;
    private float timeToJumpApex;
    private float moveSpeed;
    private float gravity;
    public static float maxJumpVelocity;
    public static float minJumpVelocity;
    /// <summary>
    /// Static so a stomp or balloon bounce in Controller2D can set this character's vertical speed
    /// directly. It is shared by every instance.
    /// </summary>
    public static Vector3 velocity;
    private float velocityXSmoothing;
    private float accelerationTimeAirborne = .2f;
    private float accelerationTimeGrounded = .01f;

    // Controller Settings
    private Controller2D controller;

    private void Awake()
    {
        // Static flags survive a scene reload, so each one is cleared here before the first
        // Update.
        SprintButton.sprint = false;
        tornadoCreated = false;


        // A level flagged to start underwater keeps inWater as it was set. Otherwise a value left
        // over from the previous scene is dropped.
        if (!(GameObject.Find("PlayerManager").GetComponent<PlayerManager>().waterStart))
        {
            inWater = false;
        }

        isDead = false;
        sprinting = false;
        onSlope = false;
        slopeSliding = false;
        sliding = false;

        velocity.x = 0f;
        input.x = 0f;
        input.y = 0f;

        Direction.dirLeft = false;
        Direction.dirRight = false;

        maxJumpHeight = 2.2f;
        minJumpHeight = 1.75f;
        timeToJumpApex = 0.5f;
        moveSpeed = 2.5f;
    }

    private void Start()
    {
        //Obtaining Components
        renderer = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        controller = GetComponent<Controller2D>();

        //Jumping Calculations
        gravity = -(2 * maxJumpHeight) / Mathf.Pow(timeToJumpApex, 2);
        // With timeToJumpApex 0.5 and maxJumpHeight 2.2, gravity is -(2 * 2.2) / 0.25 = -17.6, so
        // this is 17.6 * 0.5 = 8.8. minJumpVelocity below is √(2 * 17.6 * 1.75) ≈ 7.85, the launch
        // speed that tops out at minJumpHeight.
        maxJumpVelocity = Mathf.Abs(gravity) * timeToJumpApex;
        minJumpVelocity = Mathf.Sqrt(2 * Mathf.Abs(gravity) * minJumpHeight);

    }

    private void Update()
    {
        //Movement Handling
        if (!sliding && !slopeSliding && !isDead)
        {
            // Horizontal input is frozen while sliding or dead, so a slide keeps whatever input.x
            // it started with.
            input.x = Input.GetAxisRaw("Horizontal");

            // The touch joystick and arrow buttons override the keyboard axis, always as a full -1
            // or 1. The 0.2 dead zone ignores small joystick offsets.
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

        //Animation Setup
        if (input.x < 0)
        {
            // Facing is stored only in the sign of localScale.x. WaterSettings reads it to aim the
            // tornado.
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else if (input.x > 0)
        {
            transform.localScale = new Vector3(1, 1, 1);

            
        }

        //Jumping Setup
        if (controller.collisions.below || controller.collisions.above)
        {
            // Clearing y on ground or ceiling contact stops gravity piling up while standing and
            // ends upward speed on a head bump. This must come before the jump check, or the jump
            // speed set below would be zeroed in the same frame.
            velocity.y = 0;
        }

        //Stops the jump button's jump once the character is falling and the button is no longer held
        if (velocity.y < 0 && !JumpButton.canJump)
        {
            // While scaleJump is set, the jump check below fires every frame, so it has to be
            // cleared or the next landing would relaunch.
            JumpButton.scaleJump = false;
        }

        //Button handling, detects if the character can jump and if they press spacebar or jump button
        if ((Input.GetKeyDown(KeyCode.Space)) || JumpButton.scaleJump)
        {
            // A jump needs ground and dry land. In water, vertical input drives swimming instead.
            if (controller.collisions.below && !inWater)
            {
                slopeSliding = false;
                velocity.y = maxJumpVelocity;
            }
        }


        //Button handling, cuts the jump short when the player releases spacebar
        if (Input.GetKeyUp(KeyCode.Space))
        {
            // Releasing early caps the rise at about 7.85 instead of 8.8, so a tapped jump peaks
            // near 1.75 units rather than 2.2. It has no effect once the player is already slower.
            if (velocity.y > minJumpVelocity)
            {
                velocity.y = minJumpVelocity;
            }
        }

        //Move speed calculation for both the x and y axis
        float targetVelocityX = input.x * moveSpeed;
        float targetVelocityY = input.y * moveSpeed;
        
        //Move speed is based on whether the character is on the ground or mid-air/jumping
        velocity.x = Mathf.SmoothDamp(velocity.x, targetVelocityX, ref velocityXSmoothing, (controller.collisions.below) ? accelerationTimeGrounded : accelerationTimeAirborne);

        //If not in the water, the movement is based on gravity, whereas the water allows the player to swim up and down at a restricted speed
        if (!inWater)
        {
            velocity.y += gravity * Time.deltaTime;
        }
        else if (inWater)
        {
            // In water, y is recomputed each frame instead of accumulated: the swim input at 1.5
            // units per second plus one frame of gravity, about -0.29 at 60 frames per second.
            // Leaving the water trigger restores 2.5.
            moveSpeed = 1.5f;
            velocity.y = gravity * Time.deltaTime;
            velocity.y = targetVelocityY + gravity * Time.deltaTime;
        }

        //Move function that takes into account the velocity of the x and y axis
        controller.Move(velocity * Time.deltaTime);
        
        // These run after Move, so any velocity they change is used by the next frame's Move.
        Animations();

        SlideSettings();

        SprintSettings();

        DeathSettings();

        WaterSettings();
    }

    /// <summary>
    /// Handles flat sliding and slope sliding. Both states are forced off in water.
    /// </summary>
    private void SlideSettings()
    {
        //Only slides if not in water
        if (!inWater)
        {
            //Conditions for sliding
            if ((Input.GetKey(KeyCode.S) || PlayerManager.joystick.Vertical < -.5f || Direction.dirDown2) && controller.collisions.below && !controller.collisions.right && !controller.collisions.left)
            {
                // On a slope, holding down does nothing here. A slope slide starts only in the
                // check below.
                if (!onSlope)
                {
                    sliding = true;
                }

            }
            else
            {
                sliding = false;
            }

            //Sliding when on a slope
            if (onSlope)
            {
                // The keyboard uses GetKeyDown, so S held while walking onto a slope doesn't start
                // a slope slide. The joystick and button still trigger while held.
                if ((Input.GetKeyDown(KeyCode.S) || PlayerManager.joystick.Vertical < -.5f || Direction.dirDown2) && controller.collisions.below && !controller.collisions.right && !controller.collisions.left)
                {
                    input.x = 0;
                    slopeSliding = true;
                    sliding = false;
                }

                if (!controller.collisions.below)
                {
                    slopeSliding = false;
                }
            }

            //Specifics for sliding
            if (sliding)
            {
                // The collider shrinks to crouch height. Size and offset are paired so the bottom
                // stays at about -0.585 in both shapes (-0.3952 - 0.3795 / 2 and -0.1796 - 0.8108
                // / 2), keeping the feet on the ground.
                GetComponent<BoxCollider2D>().size = new Vector3(.6f, .3795175f);
                GetComponent<BoxCollider2D>().offset = new Vector3(-.01747084f, -.3952412f);

                // Slide speed drops by 6 units per second and stops below 0.5. From a walking
                // speed of 2.5 that takes about a third of a second.
                if (slideVelocity > .5f)
                {
                    velocity.x = slideVelocity * input.x;
                    slideVelocity -= 6 * Time.deltaTime;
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
                GetComponent<BoxCollider2D>().size = new Vector3(.5251241f, .8107835f);
                GetComponent<BoxCollider2D>().offset = new Vector3(-.01747084f, -.1796082f);

                // While not sliding, the current run speed is recorded each frame as the starting
                // speed of the next slide.
                slideVelocity = velocity.x * input.x;
            }

            //Specifics for sliding on a slope
            if (slopeSliding)
            {
                if (!onSlope)
                {
                    // Once off the slope, the slide carries on and loses 40 units per second. From
                    // 20 it lasts about half a second.
                    if (slopeSlideVelocity > .5f)
                    {
                        slopeSlideVelocity -= 40 * Time.deltaTime;
                    }
                    else
                    {
                        velocity.x = 0;
                        input.x = 0;
                        slopeSliding = false;
                    }

                }
                // slopeDirection is only ever +1 or -1, so this points the slide speed downhill.
                velocity.x = slopeSlideVelocity * slopeDirection;

            }
            else if (!slopeSliding)
            {
                // Every slope slide starts at 20.
                slopeSlideVelocity = 20;
            }
        }
        else
        {
            sliding = false;
            slopeSliding = false;
        }
    }

    private void SprintSettings()
    {
        //Set up for sprinting - conditions to see whether the player is on the ground, and not blocked by anything
        if (controller.collisions.below && input.x != 0 && !controller.collisions.right && !controller.collisions.left && !inWater)
        {
            // Holding sprint adds 5 per second. From 2.5, the sprint flag is set after 0.5 s, and
            // speed stops rising at 7 after about 0.9 s.
            if ((Input.GetKey(KeyCode.LeftShift) || SprintButton.sprint))
            {
                if (moveSpeed < 7)
                {
                    moveSpeed += 5 * Time.deltaTime;
                }

                if (moveSpeed > 5)
                {
                    sprinting = true;
                }
            }

            if ((Input.GetKeyUp(KeyCode.LeftShift) || !SprintButton.sprint && !Input.GetKey(KeyCode.LeftShift)))
            {
                moveSpeed = 2.5f;
                sprinting = false;
            }
        }
        else if (input.x == 0 || controller.collisions.right || controller.collisions.left || inWater)
        {
            // Only a sprint in progress resets the speed, so the lower swim speed is left alone.
            if (sprinting)
            {
                moveSpeed = 2.5f;
                sprinting = false;
            }
        }
    }

    private void DeathSettings()
    {
        //Stop controls on death
        if (isDead)
        {
            // A dead player has no horizontal motion. Vertical motion still follows gravity
            // through Update.
            input.x = 0;
            velocity.x = 0;
        }
    }

    private void WaterSettings()
    {
        if (inWater)
        {
            if (TornadoButton.sendTornado || Input.GetKeyDown(KeyCode.F))
            {
                // tornadoCreated allows one whirlwind at a time. A press during the cooldown only
                // clears the button flag, so it is not queued.
                if (!tornadoCreated)
                {
                    // The tornado is spawned facing the player and moves 5 units per second that
                    // way through the shared Tornado.tornadoSpeed.
                    GameObject tornadoClone = Instantiate(tornado, transform.position, Quaternion.identity);

                    if (transform.localScale.x > 0)
                    {
                        tornadoClone.transform.localScale = new Vector3(1, 1, 1);
                        Tornado.tornadoSpeed = 5;
                    }
                    else
                    {
                        tornadoClone.transform.localScale = new Vector3(-1, 1, 1);
                        Tornado.tornadoSpeed = -5;
                    }

                    // The coroutine is started by name, so renaming TornadoDelay breaks this call
                    // without a compile error.
                    StartCoroutine("TornadoDelay");

                    tornadoCreated = true;
                    TornadoButton.sendTornado = false;
                }
                else if (tornadoCreated)
                {
                    TornadoButton.sendTornado = false;
                }
            }
        }
    }

    private void Animations()
    {
        //Running Animation
        if (input.x != 0)
        {
            if (!controller.collisions.left && !controller.collisions.right)
            {
                anim.SetBool("leaning", false);
                anim.SetBool("moving", true);
            }
            else
            {
                anim.SetBool("leaning", true);
            }
        }
        else
        {
            anim.SetBool("moving", false);
            anim.SetBool("leaning", false);
        }

        anim.SetBool("sprinting", sprinting);
        anim.SetFloat("velocity", velocity.y);

        // grounded keeps its last value while paused.
        if (!PausePlay.paused)
        {
            anim.SetBool("grounded", controller.collisions.below);
        }

        anim.SetBool("sliding", sliding);
        anim.SetBool("slopeSliding", slopeSliding);

        //Swimming animation only while not on the ground
        if (!controller.collisions.below)
        {
            // The swim animation plays only when off the ground in water.
            anim.SetBool("inWater", inWater);
        }
        else
        {
            anim.SetBool("inWater", false);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        //Used to see if the player is on the slope
        if (collision.gameObject.tag == "Slope")
        {
            onSlope = true;
            sliding = false;

            //Slide direction for a slope rotated one way
            if (collision.gameObject.transform.rotation.z > 0)
            {
                // A quaternion's z has the same sign as its z rotation for angles within ±180°, so
                // this gives the downhill direction. A slope with zero rotation keeps the previous
                // value.
                slopeDirection = 1;
            }
            //Slide direction for a slope rotated the other way
            else if (collision.gameObject.transform.rotation.z < 0)
            {
                slopeDirection = -1;
            }

          
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        //If player is no longer in slope collider, they stop sliding
        if (collision.gameObject.tag == "Slope")
        {
            onSlope = false;

        }

        if (collision.gameObject.tag == "Water")
        {
            inWater = false;
            moveSpeed = 2.5f;
            // Leaving water launches the player at full jump speed, lifting them clear of the
            // surface.
            velocity.y = maxJumpVelocity;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        //Used to deal with enemies
        if (collision.gameObject.tag == "Enemy")
        {
            if (collision.gameObject.tag == "Enemy")
            {
                if (!slopeSliding)
                {
                    //Player is not on top of enemy
                    if (GetComponent<BoxCollider2D>().bounds.min.y < collision.gameObject.GetComponent<BoxCollider2D>().bounds.max.y - .2f)
                    {
                        // A side or bottom hit is one where the feet are more than 0.2 below the
                        // enemy top. Within that margin, the stomp ray in Controller2D handles it.
                        // The enemy collider becomes a trigger so it no longer pushes the player.
                        isDead = true;
                        anim.SetTrigger("death");
                        collision.gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
                    }
                }

                //Player is in sliding state
                if (slopeSliding)
                {
                    // Slope sliding through an enemy kills it: +50 score, collider disabled so it
                    // can't register twice, destroyed after 0.3 s so its death animation can play.
                    Controller2D.score += 50;
                    GetComponent<AudioSource>().PlayOneShot(controller.killClip);

                    collision.gameObject.GetComponent<Animator>().SetTrigger("death");
                    collision.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                    Destroy(collision.gameObject, .3f);
                }

            }
        }

        //Touching deadly objects kills the player
        if (collision.gameObject.tag == "DeadlyObject")
        {
            isDead = true;
            anim.SetTrigger("death");
            collision.gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
        }

        //Touching the boss from anywhere but above kills the player
        if (collision.gameObject.tag == "Boss")
        {
            // This uses the same 0.2 margin as enemies. Hits from above are handled by the stomp
            // ray in Controller2D.
            if (GetComponent<BoxCollider2D>().bounds.min.y < collision.gameObject.GetComponent<BoxCollider2D>().bounds.max.y - .2f)
            {
                isDead = true;
                anim.SetTrigger("death");
            }
        }

        //Used to deal with enemies in the water
        if (collision.gameObject.tag == "WaterEnemy")
        {
            isDead = true;
            anim.SetTrigger("death");
        }

        //Used to deal with the borders
        if (collision.gameObject.tag == "Border")
        {
            isDead = true;
            anim.SetTrigger("death");
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        //Used to see if the player has entered the water, so changes can be made
        if (collision.gameObject.tag == "Water")
        {
            // Set on every physics step while overlapping water, and cleared only in
            // OnTriggerExit2D.
            inWater = true;
        }
    }

    /// <summary>
    /// Whirl animation for 0.5 s, then 2 s more before another tornado is allowed: a 2.5 s cooldown
    /// in total.
    /// </summary>
    IEnumerator TornadoDelay()
    {
        anim.SetBool("whirling", true);
        yield return new WaitForSeconds(.5f);
        anim.SetBool("whirling", false);

        yield return new WaitForSeconds(2f);

        tornadoCreated = false;

    }
}
