using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controller2D supplies the collision flags, killClip and the shared score that this class reads,
/// so the attribute makes sure one is always present.
/// </summary>
[RequireComponent(typeof(Controller2D))]
public class DizzyDevil : MonoBehaviour
{
    float accelerationTimeAirborne = .2f;
    float accelerationTimeGrounded = .01f;
    float maxJumpHeight;
    float minJumpHeight;
    float timeToJumpApex;
    float moveSpeed;

    float gravity;
    /// <summary>
    /// These values are static, so any other script reads the jump speeds from the most recently
    /// started instance.
    /// </summary>
    public static float maxJumpVelocity;
    public static float minJumpVelocity;
    /// <summary>
    /// The velocity is static and shared. Awake clears only x, so y carries over until the first
    /// ground or ceiling contact zeroes it.
    /// </summary>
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

    public static bool isDead;

    public static bool inWater;

    public static bool tornadoCreated;
    public GameObject tornado;

    /// <summary>
    /// canSpin is the gate for starting a spin. It is cleared on spin start and set again only when
    /// the spin meter is back at exactly 3.
    /// </summary>
    bool canSpin;
    bool spinning;
    public static float spinDuration;

    /// <summary>
    /// Awake clears the static input and state flags here because static values outlive a scene
    /// reload. Without this, a respawned character could start dead or moving.
    /// </summary>
    void Awake()
    {
        SprintButton.sprint = false;
        spinning = false;
        canSpin = true;
        spinDuration = 3;
        tornadoCreated = false;

        // inWater stays true when PlayerManager starts the level in water. The character then
        // swims from the first frame instead of waiting for a trigger.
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
        onSlope = false;
        slopeSliding = false;
        sliding = false;

        // With these values Start gives gravity -17.6, maxJumpVelocity 8.8 and minJumpVelocity of
        // about 7.85.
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
        // Worked example: gravity = -(2 * 2.2) / 0.5² = -17.6. Then max = 17.6 * 0.5 = 8.8, and
        // min = √(2 * 17.6 * 1.75) ≈ 7.85.
        minJumpVelocity = Mathf.Sqrt(2 * Mathf.Abs(gravity) * minJumpHeight);
    }

    void Update()
    {
        //Mobile controls includes a joystick and a set of arrow buttons unlike keyboard
        //We should set movement for both controls by checking if dashing or sliding occur
        if (!sliding && !slopeSliding && !isDead)
        {
            // Horizontal input is frozen while sliding or slope sliding. This keeps the slide
            // code's choice of input.x from being overwritten by the player.
            input.x = Input.GetAxisRaw("Horizontal");
            // Joystick and on-screen buttons override the keyboard axis. The 0.2 dead zone ignores
            // small stick drift.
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
            // Facing is flipped through the x scale, and the tornado direction later reads this
            // sign. A stick pushed well down (below -0.5) is a slide command, so it does not turn
            // the character.
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else if (input.x > 0 && PlayerManager.joystick.Vertical > -.5f)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }

        //When hitting ground or ceiling, the velocity should be reset to 0
        if (controller.collisions.above || controller.collisions.below)
        {
            // Zeroing y on contact stops gravity from building speed while the character stands or
            // presses against a ceiling.
            velocity.y = 0;
        }    


        //When falling, if space is released the jump button is disabled
        if (velocity.y < 0 && !JumpButton.canJump)
        {
            // The jump button's held state is dropped once falling, so holding it cannot trigger a
            // new jump on landing.
            JumpButton.scaleJump = false;
        }

        if (Input.GetKeyDown(KeyCode.Space) || JumpButton.scaleJump)
        {
            //Jumping if grounded and velocity is set by maxJumpVelocity, if the character is not in water
            if (controller.collisions.below && !inWater)
            {
                slopeSliding = false;
                // The check for ground and not in water means a tap in the air or while swimming
                // does nothing. Jumping also ends a slope slide.
                velocity.y = maxJumpVelocity;
            }
        }

        if (Input.GetKeyUp(KeyCode.Space))
        {
            //On key release the velocity is set by minJumpVelocity
            if (velocity.y > minJumpVelocity)
            {
                // Releasing early caps the climb at minJumpVelocity, about 7.85. This gives a
                // lower jump than holding, which peaks at 8.8.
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
            // Gravity builds up over time only on land. In water, y is set fresh each frame below.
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
        // Slide, death, water and spin logic run after Move, so their changes to velocity take
        // effect on the next frame's move.
        SlideSettings();
        DeathSettings();
        WaterSettings();
        SpinSettings();
    }



    /// <summary>
    /// Handles flat-ground slides and slope slides. Both are cancelled in water.
    /// </summary>
    void SlideSettings()
    {
        if (!inWater)
        {
            //Sliding starts if s key or joystick stick is in the down position
            if (Input.GetKey(KeyCode.S) || PlayerManager.joystick.Vertical < -.5f || Direction.dirDown2)
            {
                //Starts sliding if the voolar is grounded and is not on a wall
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
                // GetKeyDown makes the keyboard start a slope slide only on the press frame. The
                // joystick and button start it on every frame they are held.
                if (Input.GetKeyDown(KeyCode.S) || PlayerManager.joystick.Vertical < -.5f || Direction.dirDown2)
                {
                    if (controller.collisions.below && !controller.collisions.right && !controller.collisions.left)
                    {
                        // Clearing input.x stops player steering from fighting the slope slide's
                        // own horizontal speed.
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


            //Changing collider size and velocity for sliding: Also sets moves left or right depending on which direction the voolar is facing
            if (sliding)
            {
                // The collider is halved in height and lowered so the sliding character fits under
                // low gaps. The width stays the same.
                GetComponent<BoxCollider2D>().size = new Vector3(.644721f, .3001397f);
                GetComponent<BoxCollider2D>().offset = new Vector3(-.007546663f, -.2948061f);
                // The slide runs on speed captured before it began and decays by 6 per second.
                // From 2.5 it lasts about 0.33 s before stopping below 0.5.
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
                GetComponent<BoxCollider2D>().size = new Vector3(.644721f, .6976559f);
                GetComponent<BoxCollider2D>().offset = new Vector3(-.007546663f, -.096048f);
                // The speed captured for the next slide is the current speed in the input
                // direction, a positive product either way; the slide applies it along input.x.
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
                        // Once off the slope, the slide speed drops 40 per second. From 20 it ends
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

                // slopeDirection is ±1 and chooses the slide direction from the slope's rotation, so
                // the speed is 20 units/s downhill while still on the slope.
                velocity.x = slopeSlideVelocity * slopeDirection;
            }
            else if (!slopeSliding)
            {
                // The slope slide speed is reloaded to 20 whenever no slope slide is running, so
                // each new one starts at full speed.
                slopeSlideVelocity = 20;
            }
        }
        else
        {
            sliding = false;
            slopeSliding = false;
        }        
    }

    /// <summary>
    /// The spin meter runs from 0 to 3. Spinning drains it at 1.5 per second, so a full spin lasts
    /// 2 s at moveSpeed 5.
    /// </summary>
    void SpinSettings()
    {
        if (!inWater && !isDead)
        {
            if (Input.GetKeyDown(KeyCode.F) || SpinButton.spinning)
            {
                //The voolar should not be able to spin if it is currently spinning
                if (canSpin)
                {
                    // A spin cancels both kinds of slide so the faster spin speed is not
                    // overridden by slide velocity.
                    sliding = false;
                    slopeSliding = false;
                    spinning = true;
                    canSpin = false;
                }
            }
        }

        //Spins at a higher speed while the spin meter drains
        if (spinning)
        {
            if (spinDuration > 0)
            {
                moveSpeed = 5;
                spinDuration = spinDuration - 1.5f * Time.deltaTime;
            }
            //Returns to normal speed once the spin meter runs out
            else if (spinDuration <= 0)
            {
                // This restores the land walking speed and clears the shared button flag, so the
                // button must be pressed again.
                moveSpeed = 2.5f;
                SpinButton.spinning = false;
                spinning = false;
            }
        }

        //If not spinning, the spin meter charges up to 3 over time. Canspin is enabled once the voolar can spin again
        else if (!spinning)
        {
            if (spinDuration < 3)
            {
                // The meter recharges at 0.5 per second, so refilling from empty takes 6 s.
                spinDuration = spinDuration + .5f * Time.deltaTime;
            }

            //If the spin meter is charged up over 3, it sets the spin meter back to 3
            else if (spinDuration > 3)
            {
                // A recharge step can overshoot 3. The clamp brings it back to exactly 3, which is
                // the value the check below waits for.
                spinDuration = 3;
            }
        }

        //Enables user to spin again once charged up
        if (spinDuration == 3)
        {
            // A new spin is allowed only when the meter is full, not just when it is above zero.
            canSpin = true;
        }
    }

    //If the user dies, the player cannot move anymore
    void DeathSettings()
    {
        if (isDead)
        {
            input.x = 0;
            // Zeroing x each frame after Move keeps a dead character from drifting while the death
            // animation plays.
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
                    // The tornado is created where the character stands. Its direction comes only
                    // from the character's facing.
                    clone = Instantiate(tornado, transform.position, Quaternion.identity);

                    //Controls which direction the tornado moves depending on which direction the voolar is facing
                    if (transform.localScale.x > 0)
                    {
                        clone.transform.localScale = new Vector3(1, 1, 1);
                        // tornadoSpeed is static, so it is shared by every tornado. Each launch
                        // sets the speed for all of them.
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
                    // A button press made during the cooldown is dropped rather than queued for
                    // later.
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

        anim.SetFloat("velocity", velocity.y);

        if (!PausePlay.paused)
        {
            // The grounded flag is left unchanged while paused, so the animator does not switch to
            // an airborne state.
            anim.SetBool("grounded", controller.collisions.below);
        }

        anim.SetBool("sliding", sliding);
        anim.SetBool("slopeSliding", slopeSliding);
        anim.SetBool("spinning", spinning);
        anim.SetFloat("spinDuration", spinDuration);

        if (!controller.collisions.below)
        {
            // The swim animation plays only off the ground. When standing on a surface in water,
            // the land animations are used.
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
                // This uses the sign of the quaternion's z component. A slope with zero rotation
                // leaves slopeDirection at its previous value.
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
            // Leaving water launches the character upward at maxJumpVelocity, about 8.8, so it
            // clears the surface.
            velocity.y = maxJumpVelocity;
        }
    }

    //should detect if character touches the enemy
    void OnCollisionEnter2D(Collision2D collision)
    {
        //Enemies and deadly objects do not kill the character if stay hit trigger, spinning, or slope sliding
        if (collision.gameObject.tag == "Enemy" && collision.gameObject.tag == "Enemy")
        {
            //Killed if character is in the air and hits enemy hit box
            if (!slopeSliding)
            {
                // The player dies unless their bottom edge is at least 0.2 above the enemy's top
                // edge, which is a landing from above. A spinning player is never killed this way.
                if (GetComponent<BoxCollider2D>().bounds.min.y < collision.gameObject.GetComponent<BoxCollider2D>().bounds.max.y - 0.2f && !spinning)
                {
                    isDead = true;
                    anim.SetTrigger("death");
                    // The enemy becomes a trigger so the dead character falls through it instead
                    // of resting on it.
                    collision.gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
                }
            }

            //Kill enemy by slope sliding
            if (slopeSliding)
            {
                // Each enemy defeated by a slope slide or a spin adds 50 to the shared score. The
                // enemy is removed after 0.3 s so its death animation can play.
                Controller2D.score = Controller2D.score + 50;
                GetComponent<AudioSource>().PlayOneShot(controller.killClip);
                collision.gameObject.GetComponent<Animator>().SetTrigger("death");
                // Disabling the enemy's collider first stops further collisions from scoring the
                // same enemy again.
                collision.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                Destroy(collision.gameObject, 0.3f);
            }

            //Kill enemy by spinning
            if (spinning)
            {
                Controller2D.score = Controller2D.score + 50;
                GetComponent<AudioSource>().PlayOneShot(controller.killClip);
                collision.gameObject.GetComponent<Animator>().SetTrigger("death");
                collision.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                Destroy(collision.gameObject, 0.3f);
            }
        }

        //Boss hitbox: Boss cannot kill player if spinning
        if (collision.gameObject.tag == "Boss" && !spinning)
        {
            //Killed if character is in the air and hits the enemy hit box
            if (GetComponent<BoxCollider2D>().bounds.min.y < collision.gameObject.GetComponent<BoxCollider2D>().bounds.max.y - 0.2f)
            { 
                // Spinning protects against the boss. Otherwise, only a touch from above the 0.2
                // margin is safe.
                isDead = true;
                anim.SetTrigger("death");
            }
        }

        //Objects and enemies that cannot be defeated kill you
        if (collision.gameObject.tag == "DeadlyObject" && !spinning)
        {
            isDead = true;
            anim.SetTrigger("death");
            collision.gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
        }

        // Water enemies and borders kill whatever state the character is in, including while
        // spinning.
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

    /// <summary>
    /// Entering water each frame empties the spin meter and ends any spin. The meter must then
    /// fully recharge on land before the next spin.
    /// </summary>
    void OnTriggerStay2D(Collider2D collision)
    {
        //Activates "inWater" boolean while in water is true
        if (collision.gameObject.tag == "Water")
        {
            inWater = true;
            spinning = false;
            spinDuration = 0;
        }
    }

    IEnumerator TornadoDelay()
    {
        anim.SetBool("whirling", true);
        yield return new WaitForSeconds(.5f);
        anim.SetBool("whirling", false);
        yield return new WaitForSeconds(2);
        tornadoCreated = false;
    }
}
