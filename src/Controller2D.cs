using UnityEngine;

/// <summary>
/// Raycast mover: Move shortens the requested displacement to stop at whatever the rays hit, then
/// translates. Score, lives, carrots and keys are statics shared by every character.
/// </summary>
public class Controller2D : RaycastController
{
    public CollisionInfo collisions;

    /// <summary>
    /// In degrees. Steeper surfaces act as walls when climbing and are ignored when descending.
    /// </summary>
    public float maxClimbAngle = 80;
    public float maxDescendAngle = 75;

    public AudioClip killClip;
    public AudioClip lifeUpClip;

    public static bool bossDamaged;
    public static int keyNo;

    public bool furrball;

    //Collectibles
    public static int carrotCount;
    public static int lifeCount;
    public static int score;

    public override void Start()
    {
        base.Start();
        // Facing starts right, so the first horizontal rays have a direction before any movement.
        collisions.faceDir = 1;
    }

    private void Update()
    {
        //Awards an extra life after collecting 30 carrots
        if (carrotCount >= 30)
        {
            // Every 30 carrots give one life. The count resets to 0, so anything above 30 reached
            // in the same frame is dropped.
            lifeCount += 1;
            GetComponent<AudioSource>().PlayOneShot(lifeUpClip);
            carrotCount = 0;
        }
    }


    public void Move(Vector3 velocity, bool standingOnPlatform = false)
    {
        //Constantly updates the direction the player is facing so that raycast shows the correct direction
        if (velocity.x != 0)
        {
            // Zero x keeps the last facing, so horizontal rays still point at a wall while
            // standing still.
            collisions.faceDir = (int)Mathf.Sign(velocity.x);
        }

        //Updates the raycasts constantly to allow for new collisions to be detected
        UpdateRaycastOrigins();
       
        //Resets the collisions
        collisions.Reset();
        // Saved before DescendSlope changes it, so a climb that starts in the same frame can
        // restore it.
        collisions.velocityOld = velocity;

        //Checks for descending a slope when moving down
        if (velocity.y < 0)
        {
            // Descending runs first so HorizontalCollisions sees the slope-adjusted velocity.
            DescendSlope(ref velocity);
        }

        //Checks for horizontal and vertical collisions
        HorizontalCollisions(ref velocity);

        // Horizontal checks always run. Vertical checks run only when there is vertical movement.
        if (velocity.y != 0)
        {
            VerticalCollisions(ref velocity);
        }
        
        //Translation method used to move the player along the x and y axis with the updated information
        transform.Translate(velocity);

        //Specifing standing on platform condition
        if (standingOnPlatform)
        {
            // Set after Reset and the checks, which would otherwise clear it. This lets a carrier
            // mark the player as grounded.
            collisions.below = true;
        }
    }

    //Handles horizontal collisions
    void HorizontalCollisions(ref Vector3 velocity)
    {
        //Finding direction
        float directionX = collisions.faceDir;

        //Length of raycast is distance travelled + skinwidth
        float rayLength = Mathf.Abs(velocity.x) + skinWidth;

        //Small velocity so increase ray length
        if (Mathf.Abs(velocity.x) < skinWidth)
        {
            // A short probe is kept so walls are found even when barely moving.
            rayLength = .03f;
        }

        //Raycast for each horizontal ray
        for (int i = 0; i < horizontalRayCount; i++)
        {
            // Rays stack upward from the bottom corner on the leading side.
            Vector2 rayOrigin = (directionX == -1) ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight;

            //Increase the y-axis value of the ray, so the raycast is not positioned at the bottom
            rayOrigin += Vector2.up * (horizontalRaySpacing * i);

            //Specified the direction of the rays, ray length, and collision mask for collisions
            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right * directionX, rayLength, collisionMask);
            Debug.DrawRay(rayOrigin, Vector2.right * directionX * rayLength, Color.black);

            //Collision only occurs if raycast hit something and it is an object
            if (hit)
            {
                //Skips objects the ray starts inside of
                if (hit.distance == 0)
                {
                    // The ray started inside a collider. Skipping it stops overlapping geometry
                    // from freezing movement.
                    continue;
                }

                //Slope angle calculation
                float slopeAngle = Vector2.Angle(hit.normal, Vector2.up);

                //If it is the initial ray and the slope is less than the maximum climb angle, then the player can ascend the slope
                if (i == 0 && slopeAngle <= maxClimbAngle)
                {
                    // Switching from descent to climb in one frame undoes the descent adjustment.
                    if (collisions.descendingSlope)
                    {
                        collisions.descendingSlope = false;
                        velocity = collisions.velocityOld;
                    }

                    float distanceToSlopeStart = 0;

                    if (slopeAngle != collisions.slopeAngleOld)
                    {
                        // On a new slope, the player first closes the gap to its foot. Only the
                        // remainder goes into climbing, and the gap is added back afterwards.
                        distanceToSlopeStart = hit.distance - skinWidth;
                        velocity.x -= distanceToSlopeStart * directionX;
                    }

                    ClimbSlope(ref velocity, slopeAngle);

                    velocity.x += distanceToSlopeStart * directionX;
                }

                //Ensures the player does not stop, and that collision detection is still checked when climbing a slope
                if (!collisions.climbingSlope || slopeAngle > maxClimbAngle)
                {
                    //Prevents the player from continuously inching towards the detected collision point
                    velocity.x = (hit.distance - skinWidth) * directionX;
                    // Later rays only count hits closer than this one.
                    rayLength = hit.distance;

                    if (collisions.climbingSlope)
                    {
                        // Keeps the player on the slope after x is cut short: y = tan(angle) *
                        // |x|.
                        velocity.y = Mathf.Tan(collisions.slopeAngle * Mathf.Deg2Rad) * Mathf.Abs(velocity.x);
                    }

                    //Specific conditions for furrball
                    if (furrball)
                    {
                        // Walls tagged Wall still stop the furrball but don't set left or right,
                        // so code reading those flags ignores them.
                        if (hit.transform.gameObject.tag != "Wall")
                        {
                            collisions.left = directionX == -1;
                            collisions.right = directionX == 1;
                        }
                    }
                    else
                    {
                        collisions.left = directionX == -1;
                        collisions.right = directionX == 1;
                    }
                }
            }

        }
    }

    //Handles vertical collisions
    void VerticalCollisions(ref Vector3 velocity)
    {
        //Finding direction
        float directionY = Mathf.Sign(velocity.y);

        //Length of raycast is distance travelled + skinwidth
        float rayLength = Mathf.Abs(velocity.y) + skinWidth;

        //Raycast for each vertical ray
        for (int i = 0; i < verticalRayCount; i++)
        {
            // Rays start at the bottom when falling and at the top when rising. They are shifted
            // by velocity.x to test where the body will be after the horizontal move.
            Vector2 rayOrigin = (directionY == -1) ? raycastOrigins.bottomLeft : raycastOrigins.topLeft;

            //Shift each ray along the x-axis
            rayOrigin += Vector2.right * (verticalRaySpacing * i + velocity.x);

            //Specified the direction of the rays, ray length, and collision map for collisions
            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.up * directionY, rayLength, collisionMask);
            Debug.DrawRay(rayOrigin, Vector2.up * directionY * rayLength, Color.red);


            //Raycast used to detect if player is on top of enemy
            RaycastHit2D hit2 = Physics2D.Raycast(rayOrigin, Vector2.down, rayLength, enemyLayer);

            //Only checked while no player is dead
            if (hit2 && !(BusterBunny.isDead || PluckyDuck.isDead || DizzyDevil.isDead || Furrball.isDead))
            {

                // Deadly objects, bosses and water enemies can't be stomped.
                if ((hit2.collider.tag != "DeadlyObject" && hit2.collider.tag != "Boss" && hit2.collider.tag != "WaterEnemy"))
                {
                    // A stomp counts only if the feet are at or above the enemy top, within
                    // skinWidth. It gives +50 score and a bounce at maxJumpVelocity / 1.5, about
                    // 5.87 for BusterBunny. Every character's static velocity is set, whichever
                    // one this is.
                    if (GetComponent<BoxCollider2D>().bounds.min.y + skinWidth >= hit2.collider.bounds.max.y)
                    {

                        score += 50;

                        BusterBunny.velocity.y = (BusterBunny.maxJumpVelocity / 1.5f);
                        DizzyDevil.velocity.y = (DizzyDevil.maxJumpVelocity / 1.5f);
                        PluckyDuck.velocity.y = (PluckyDuck.maxJumpVelocity / 1.5f);
                        Furrball.velocity.y = (Furrball.maxJumpVelocity / 1.5f);

                        // The collider is disabled at once so the same enemy can't score again
                        // before it is destroyed after 0.3 s.
                        hit2.transform.GetComponent<BoxCollider2D>().enabled = false;
                        hit2.transform.gameObject.GetComponent<Animator>().SetTrigger("death");
                        GetComponent<AudioSource>().PlayOneShot(killClip);

                        Destroy(hit2.transform.gameObject, .3f);

                    }
                }
                
                //Used to detect if player has hit the boss
                if (hit2.collider.tag == "Boss")
                {
                    if (collider.bounds.min.y + skinWidth > hit2.transform.gameObject.GetComponent<BoxCollider2D>().bounds.max.y)
                    {
                       
                        // This only sets the shared flag. The player bounces the same as on a
                        // stomp.
                        bossDamaged = true;

                        BusterBunny.velocity.y = (BusterBunny.maxJumpVelocity / 1.5f);
                        DizzyDevil.velocity.y = (DizzyDevil.maxJumpVelocity / 1.5f);
                        PluckyDuck.velocity.y = (PluckyDuck.maxJumpVelocity / 1.5f);
                        Furrball.velocity.y = (Furrball.maxJumpVelocity / 1.5f);
                    }
                }
            }

            //Used to collect balloon collectibles
            RaycastHit2D hit3 = Physics2D.Raycast(rayOrigin, Vector2.down, rayLength, LayerMask.GetMask("Collectibles"));
            // Balloons bounce the player like a stomp but are not destroyed here. Only their pop
            // animation is triggered.
            if (hit3 && hit3.collider.tag == "Baloon")
            {
                if (GetComponent<BoxCollider2D>().bounds.min.y + skinWidth >= hit3.collider.bounds.max.y)
                {
                    BusterBunny.velocity.y = (BusterBunny.maxJumpVelocity / 1.5f);
                    DizzyDevil.velocity.y = (DizzyDevil.maxJumpVelocity / 1.5f);
                    PluckyDuck.velocity.y = (PluckyDuck.maxJumpVelocity / 1.5f);
                    Furrball.velocity.y = (Furrball.maxJumpVelocity / 1.5f);

                    hit3.collider.gameObject.GetComponent<Animator>().SetTrigger("pop");

                }
            }
            
            //Used to see if the player collided with the initial raycast, before the rest of the raycasts
            if (hit)
            {
                //If the raycast hits the platform, the player can jump through it, due to the platform not having a step height
                if (hit.collider.tag == "Platform" && (directionY == 1 || hit.distance == 0))
                {
                    // One-way platform: the player passes through when rising or when the ray
                    // starts inside it.
                    continue;
                }


                //Prevents continuous hits of collider, that would make player move further out backwards
                velocity.y = (hit.distance - skinWidth) * directionY;
                // Same shortening as the horizontal case, so the nearest hit wins.
                rayLength = hit.distance;

                //Change velocity for horizontal axis whilst player is climbing a slope
            
                if (collisions.climbingSlope)
                {
                    // Keeps the climb angle when y is cut short: x = y / tan(angle).
                    velocity.x = velocity.y / Mathf.Tan(collisions.slopeAngle * Mathf.Deg2Rad) * Mathf.Sign(velocity.x);
                }

                //Collision Info Updatet
                collisions.below = directionY == -1;
                collisions.above = directionY == 1;
            }

            
        }

        //Movement for player on slope
        if(collisions.climbingSlope)
        {
            // After climbing, this probes from the new height. If the slope angle changes within
            // this move, the player stops at the start of the new slope, and the next frame climbs
            // it at its own angle.
            float directionX = Mathf.Sign(velocity.x);
            rayLength = Mathf.Abs(velocity.x) + skinWidth;
            Vector2 rayOrigin = ((directionX == -1) ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight) + Vector2.up * velocity.y;

            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right * directionX, rayLength, collisionMask);

            if(hit)
            {
                float slopeAngle = Vector2.Angle(hit.normal, Vector2.up);
                if(slopeAngle != collisions.slopeAngle)
                {
                    velocity.x = (hit.distance - skinWidth) * directionX;
                    collisions.slopeAngle = slopeAngle;
                }
            }
        }
    }

    void ClimbSlope(ref Vector3 velocity, float slopeAngle)
    {
        //calculate with respect to the velocity, to calculate velocity needed to climb slope
        float moveDistance = Mathf.Abs(velocity.x);
        float climbVelocityY = Mathf.Sin(slopeAngle * Mathf.Deg2Rad) * moveDistance;

        //If the vertical velocity is not above the climb velocity, set climbing to occur
        if (velocity.y <= climbVelocityY)
        {
            // A faster rise means a jump, so no snap to the slope happens.
            velocity.y = climbVelocityY;
            // At 45° with a move of 0.1, y = 0.0707 and x = 0.0707, so the distance along the
            // slope equals the horizontal input.
            velocity.x = Mathf.Cos(slopeAngle * Mathf.Deg2Rad) * moveDistance * Mathf.Sign(velocity.x);

            collisions.below = true;
            collisions.climbingSlope = true;
            collisions.slopeAngle = slopeAngle;
        }
    }

    void DescendSlope(ref Vector3 velocity)
    {
       
        //If climbing left, ray starts from bottom right and vice versa
        float directionX = Mathf.Sign(velocity.x);
        // The ray comes from the trailing bottom corner, which is the corner over the downhill
        // surface.
        Vector2 rayOrigin = (directionX == -1) ? raycastOrigins.bottomRight : raycastOrigins.bottomLeft;
        RaycastHit2D hit = Physics2D.Raycast(rayOrigin, -Vector2.up, Mathf.Infinity, collisionMask);

        //Slope Calculations
        if (hit)
        {
            float slopeAngle = Vector2.Angle(hit.normal, Vector2.up);
            
            //Only occurs if the angle of the slope is less than the maximum descend angle and is not on a flat surface
            if (slopeAngle != 0 && slopeAngle <= maxDescendAngle)
            {
                //Detects if the slope is on the direction the player is facing, and whether the distance of the object is close enough
                if (Mathf.Sign(hit.normal.x) == directionX)
                {
                    // A normal whose x matches the move sign means the surface falls away in the
                    // move direction. The player snaps only if the surface is within the drop this
                    // move would cause.
                    if (hit.distance - skinWidth <= Mathf.Tan(slopeAngle * Mathf.Deg2Rad) * Mathf.Abs(velocity.x))
                    {
                        float moveDistance = Mathf.Abs(velocity.x);
                        float descendVelocityY = Mathf.Sin(slopeAngle * Mathf.Deg2Rad) * moveDistance;
                        velocity.x = Mathf.Cos(slopeAngle * Mathf.Deg2Rad) * moveDistance * Mathf.Sign(velocity.x);
                        velocity.y -= descendVelocityY;

                        collisions.slopeAngle = slopeAngle;
                        collisions.descendingSlope = true;
                        collisions.below = true;
                    }
                }
            }
        }
    }

   //Collectible
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Increments on every entry into a Key trigger.
        if (collision.gameObject.tag == "Key")
        {
            keyNo++;
        }
    }

    //Struct used to hold information about the collisions
    public struct CollisionInfo
    {
        public bool above, below;
        public bool left, right;

        public int faceDir;

        public bool climbingSlope;
        public bool descendingSlope;

        public float slopeAngle, slopeAngleOld;
        public Vector3 velocityOld;

        /// <summary>
        /// faceDir and velocityOld survive Reset. slopeAngle moves to slopeAngleOld so the next
        /// frame can detect a change of slope.
        /// </summary>
        public void Reset()
        {
            above = below = false;
            left = right = false;

            climbingSlope = false;
            descendingSlope = false;

            slopeAngleOld = slopeAngle;
            slopeAngle = 0;
        }
    }
}
