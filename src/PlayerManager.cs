/*
 * Drives a 2D player character in three control modes (walking, swimming and a submarine) from
 * button flags that UI input handlers set and clear. Each live frame, Update raycasts for walls
 * and ground, sets a signed move speed from the left and right flags, zeroes it against a blocking
 * wall and calls the handler for the current mode. Horizontal motion is applied to the transform
 * directly, while jumps and swim strokes go through the Rigidbody2D. SwitchControls reconfigures
 * components, colliders, gravity and the speed cap for a mode, and Start runs it once for the mode
 * set in the inspector. Trigger and collision callbacks drive level progress, oxygen, the pong
 * platform and death, and ResetPlayer restores state for a restart.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerManager : MonoBehaviour
{
    public float jumpForce;
    public float jumpTime;
    /// <summary>
    /// Set to jumpTime at Start and on every grounded frame in normal mode, and zeroed when the
    /// jump button is released.
    /// </summary>
    public float jumpTimeCounter;
    public float moveForce;
    public bool grounded;
    public LayerMask whatIsGround;
    public bool stoppedJumping;
    public Transform groundCheck;
    public Transform groundCheckLeft;
    public Transform groundCheckRight;
    public float groundCheckRadius;
    private Rigidbody2D rb;
    public bool jumpButtonPressed;
    public bool leftButtonPressed;
    public bool rightButtonPressed;
    public bool crouchButtonPressed;
    public bool canCrouch;
    public Animator playerAnimator;
    public SpriteRenderer playerSprite;
    /// <summary>
    /// Tilt in degrees, recomputed every submarine frame from the vertical speed, with its sign
    /// flipped while the submarine child faces left.
    /// </summary>
    public float submarineTargetAngle;
    public BoxCollider2D normalBoxCollider;
    public BoxCollider2D crouchBoxCollider;
    public GameObject submarineImage;
    public GameObject[] allBodyParts;
    public BoxCollider2D swimmingBoxCollider;
    public CurrentControls currentControls;
    /// <summary>
    /// Wall probes cast from the transform position along its local right axis. They are refreshed
    /// every live frame and used only to cancel movement into the side that was hit.
    /// </summary>
    RaycastHit2D rightRayHit;
    RaycastHit2D leftRayHit;
    /// <summary>
    /// Length of the two wall probes, in world units from the transform position.
    /// </summary>
    public float distLeftRightRay;
    public float deathRotateSpeed;
    public GameObject ballPrefab;
    public float ballForceX;
    public float ballForceY;
    /// <summary>
    /// True while the player is parented to the pong platform. In that state left and right drive
    /// the platform through SetSpeed instead of moving the player, jump detaches the player, and
    /// crouch launches a ball.
    /// </summary>
    private bool stuckAtPongPlatform;
    public GameObject pongPlatform;
    public PongManager pongPlatformManager;
    /// <summary>
    /// Parent restored when the player leaves the pong platform and on every reset.
    /// </summary>
    public Transform realParent;

    /// <summary>
    /// Length of each of the three downward ground rays, measured from its check point.
    /// </summary>
    public float distToDetectGround;
    /// <summary>
    /// Coyote-time countdown, refilled to maxTimeToJumpAfterGrounded on every grounded frame and
    /// drained by deltaTime while airborne. NormalJump still allows a jump while it is above zero;
    /// for example, a value of 0.1 at 60 fps gives about six airborne frames.
    /// </summary>
    public float lastGroundedTime;
    public float maxTimeToJumpAfterGrounded;

    /// <summary>
    /// Used only in submarine mode, one per facing. SwitchControls and the facing code in Update
    /// keep exactly one enabled there, and both are off in the other modes.
    /// </summary>
    public PolygonCollider2D rightPollygonCollider;
    public PolygonCollider2D leftPollygonCollider;

    public float slowDownSpeedIce;
    public bool onIce;
    /// <summary>
    /// Copied into UnderwaterJumpModifier.dashTimeLeft on each underwater crouch press.
    /// </summary>
    public float maxDashTime;

    /// <summary>
    /// Horizontal velocity kept between frames on ice, so the player keeps sliding after the
    /// buttons are released. It is eased toward moveSpeed rather than set to it.
    /// </summary>
    private float iceSpeed;
    /// <summary>
    /// Acceleration and deceleration on ice, in units per second squared. The two level presets
    /// below and ResetPlayer (which sets both to 6) overwrite them.
    /// </summary>
    public float iceAcceleration;
    public float iceDeacceleration;
    private float timePressedButton;
    /// <summary>
    /// Magnitude of the vertical speed while jump or crouch is held in submarine mode.
    /// </summary>
    public float upSpeedSubmarine;
    /// <summary>
    /// Vertical speed applied by the submarine handler. It is -0.7 (a slow sink) when no vertical
    /// input is given or both vertical inputs are held.
    /// </summary>
    public float upSpeed;
    /// <summary>
    /// When true, HandleNormalControls does nothing at all, including the collider swap. The other
    /// two modes do not read it.
    /// </summary>
    public bool ignoreControls;
    /// <summary>
    /// Signed horizontal speed. Update sets it from the buttons, with right winning when both are
    /// held because it is assigned last. The mode handlers then zero it for no input, both inputs
    /// or crouch, and it is not reset while neither button is held until a handler does so.
    /// </summary>
    private float moveSpeed;
    public float maxMoveSpeed;

    RaycastHit2D playerGroundRayLeft;
    RaycastHit2D playerGroundRayRight;
    RaycastHit2D playerGroundRayCenter;

    /// <summary>
    /// Buffered jump. It is set when jump is pressed in the air outside the coyote window, consumed
    /// by the normal or ice handler on the first grounded frame, and cleared when the button is
    /// released.
    /// </summary>
    private bool jumpPressedButNotJumped;
    public Sprite groundSprite;
    public Sprite underWaterSprite;
    public Sprite submarineSprite;
    public GameObject submarineEmpty;
    /// <summary>
    /// Upward velocity set directly on each underwater stroke, replacing the current vertical
    /// velocity.
    /// </summary>
    public float underWaterForceY;
    public float underWaterCrouchForceY;
    public float gravityModifier;
    public float timeModified;
    /// <summary>
    /// Temporary ConstantForce2D y value during a stroke. ResetGravity replaces it with -0.4 once
    /// constantForceModifyTime seconds have passed.
    /// </summary>
    public float constantForceJump;
    public float constantForceModifyTime;
    public float minGravitySwimming;
    public float crouchGravityModifer;
    public float timeForCrouchGravity;
    /// <summary>
    /// Gates Update's movement and every death path, so the death sequence runs only once until
    /// ResetPlayer clears it.
    /// </summary>
    public bool dead;
    public Transform pongBallParent;
    /// <summary>
    /// Obstacle triggers kill the player only while this is false. Pong-ball collisions and oxygen
    /// loss do not check it.
    /// </summary>
    public bool canDie;
    /// <summary>
    /// True while inside a breathing trigger. Underwater strokes are refused there.
    /// </summary>
    private bool atWaterSurface;
    /// <summary>
    /// Set by GameOver, this makes Update spin the body at deathRotateSpeed degrees per second.
    /// </summary>
    private bool rotate;

    /// <summary>
    /// The three modes. SwitchControls maps each one to a component setup, and Update maps each one
    /// to a handler.
    /// </summary>
    public enum CurrentControls
    {
        normal, underWater, submarine
    }

    /// <summary>
    /// Caches the rigidbody and reapplies the inspector-set mode through SwitchControls, so the
    /// components, colliders and gravity match it before the first Update. Each branch passes the
    /// same value it tests.
    /// </summary>
    void Start()
    {
        jumpTimeCounter = jumpTime;
        rb = GetComponent<Rigidbody2D>();
        if (currentControls == CurrentControls.normal)
        {
            SwitchControls(CurrentControls.normal);
        }
        else if (currentControls == CurrentControls.underWater)
        {
            SwitchControls(CurrentControls.underWater);
        }
        else
        {
            SwitchControls(CurrentControls.submarine);
        }
    }

    void Update()
    {
        // The death spin is checked before the running and dead gates, so it keeps turning after
        // death and while the game is stopped.
        if (rotate)
        {
            transform.Rotate(0, 0, deathRotateSpeed * Time.deltaTime);
        }

        // While the game is not running, the only action is stopping the walk sound. No input is
        // read and nothing moves.
        if (!GameManager.instance.gameRunning)
        {
            SoundManager._instance.StopCharacterWalkClip();
        }
        else
        {
            if (!dead)
            {
                //Checking if player has collided with walls for not making it possible to move into them
                rightRayHit = Physics2D.Raycast(transform.position, transform.right, distLeftRightRay, whatIsGround);
                leftRayHit = Physics2D.Raycast(transform.position, -transform.right, distLeftRightRay, whatIsGround);

                //Checking if player is on the ground
                playerGroundRayCenter = Physics2D.Raycast(groundCheck.position, Vector3.down, distToDetectGround, whatIsGround);
                playerGroundRayLeft = Physics2D.Raycast(groundCheckLeft.position, Vector3.down, distToDetectGround, whatIsGround);
                playerGroundRayRight = Physics2D.Raycast(groundCheckRight.position, Vector3.down, distToDetectGround, whatIsGround);

                if (playerGroundRayCenter || playerGroundRayLeft || playerGroundRayRight)
                {
                    grounded = true;
                    lastGroundedTime = maxTimeToJumpAfterGrounded;
                }
                else
                {
                    grounded = false;
                }

                // Only drains while airborne, and a grounded frame refills it. It can end slightly
                // below zero, which NormalJump treats as expired.
                if (!grounded && lastGroundedTime > 0)
                {
                    lastGroundedTime -= Time.deltaTime;
                }

                // Facing left. In submarine mode the whole body keeps a positive scale; only child
                // 3 is mirrored, and the polygon colliders are swapped so the hull shape matches.
                // In other modes a negative x scale mirrors the whole body.
                if (leftButtonPressed)
                {
                    moveSpeed = -maxMoveSpeed;
                    if (currentControls == CurrentControls.submarine)
                    {
                        transform.localScale = new Vector3(0.7f, 0.7f, 1);
                        transform.GetChild(3).localScale = new Vector3(-1f, 1, 1);
                        rightPollygonCollider.enabled = false;
                        leftPollygonCollider.enabled = true;
                    }
                    else
                    {
                        transform.localScale = new Vector3(-0.7f, 0.7f, 1);
                    }
                }

                // Checked after left, so with both buttons held this frame ends facing right with
                // a positive speed, until the handler zeroes the speed.
                if (rightButtonPressed)
                {
                    moveSpeed = maxMoveSpeed;
                    if (currentControls == CurrentControls.submarine)
                    {
                        rightPollygonCollider.enabled = true;
                        leftPollygonCollider.enabled = false;
                        transform.GetChild(3).localScale = new Vector3(1, 1, 1);
                        transform.localScale = new Vector3(0.7f, 0.7f, 1);
                    }
                    else
                    {
                        transform.localScale = new Vector3(0.7f, 0.7f, 1);
                    }
                }

                // Blocks only movement toward the side whose ray hit. For example, with moveSpeed
                // 2.2 and the right ray hitting, the speed becomes 0, but moving left is still
                // allowed.
                if (rightRayHit && moveSpeed > 0)
                {
                    moveSpeed = 0;
                }
                if (leftRayHit && moveSpeed < 0)
                {
                    moveSpeed = 0;
                }

                if (currentControls == CurrentControls.normal)
                {
                    HandleNormalControls();
                }
                else if (currentControls == CurrentControls.underWater)
                {
                    HandleUnderWaterControls();
                }
                else
                {
                    HandleSubmarineControls();
                }
            }
        }
    }

    public void SetW1L12IceValues()
    {
        iceAcceleration = 6f;
        iceDeacceleration = 2.2f;
    }

    public void SetW1L11IceValues()
    {
        iceAcceleration = 7f;
        iceDeacceleration = 5f;
    }

    //Special controls when on ice
    public void IceControls()
    {
        // A buffered jump is consumed here as well, with the same direct velocity set as on normal
        // ground.
        if (jumpPressedButNotJumped && grounded)
        {
            jumpPressedButNotJumped = false;
            rb.velocity = new Vector2(rb.velocity.x, jumpForce);
            stoppedJumping = false;
            SoundManager._instance.PlayCharacterActionClip(SoundManager._instance.jumpSound);
        }

        if (!crouchButtonPressed)
        {
            if (rightButtonPressed)
            {
                // Accelerates toward the target and snaps to it once reached or passed. With
                // acceleration 6 and a target of 2.2, this takes about 0.37 s. Starting from a
                // left slide of -1, it climbs from -1, so turning around takes longer. If a wall
                // has zeroed moveSpeed, any positive iceSpeed snaps to 0 in the else branch.
                if (iceSpeed < moveSpeed)
                {
                    iceSpeed += Time.deltaTime * iceAcceleration;
                }
                else
                {
                    iceSpeed = moveSpeed;
                }
                playerAnimator.SetBool("isRunning", true);
            }

            if (leftButtonPressed)
            {
                // Mirror of the right case: it subtracts until it reaches the negative target,
                // then snaps to it.
                if (iceSpeed > moveSpeed)
                {
                    iceSpeed -= Time.deltaTime * iceAcceleration;
                }
                else
                {
                    iceSpeed = moveSpeed;
                }
                playerAnimator.SetBool("isRunning", true);
            }
        }

        // With no direction, both directions or crouch held, the slide decays toward zero and
        // snaps to 0 inside ±0.1. For example, with deceleration 2.2, a slide at 2.2 comes to rest
        // in about one second. Crouching therefore slows the slide but does not stop it.
        if (leftButtonPressed == rightButtonPressed || crouchButtonPressed)
        {
            if (iceSpeed > 0.1f)
            {
                iceSpeed -= Time.deltaTime * iceDeacceleration;
            }
            else if (iceSpeed < -0.1f)
            {
                iceSpeed += Time.deltaTime * iceDeacceleration;
            }
            else
            {
                iceSpeed = 0;
            }
            playerAnimator.SetBool("isRunning", false);
        }

        // Crouch swaps to the smaller collider, but unlike normal ground it does not zero the
        // speed, so a crouched player keeps sliding.
        if (crouchButtonPressed)
        {
            playerAnimator.SetBool("isCrouching", true);
            playerAnimator.SetBool("isRunning", false);

            normalBoxCollider.enabled = false;
            crouchBoxCollider.enabled = true;
        }
        else
        {
            playerAnimator.SetBool("isCrouching", false);
            
            normalBoxCollider.enabled = true;
            crouchBoxCollider.enabled = false;
        }

        // Acceleration uses deltaTime, but the position step uses smoothDeltaTime.
        transform.position = transform.position + new Vector3(iceSpeed * Time.smoothDeltaTime, 0, 0);
       
    }

    //Normal controls, player moves around and crouches
    public void HandleNormalControls()
    {
        if (!ignoreControls)
        {
            if (!onIce)
            {
                if (jumpPressedButNotJumped && grounded)
                {
                    jumpPressedButNotJumped = false;
                    rb.velocity = new Vector2(rb.velocity.x, jumpForce);
                    stoppedJumping = false;
                    SoundManager._instance.PlayCharacterActionClip(SoundManager._instance.jumpSound);
                }

                // canCrouch only mirrors grounded here. The crouch code below does not read it.
                if (grounded)
                {
                    jumpTimeCounter = jumpTime;
                    canCrouch = true;
                }
                else
                {
                    canCrouch = false;
                }

                // Crouch stops horizontal motion and swaps to the crouch collider. Exactly one of
                // the two standing and crouching colliders stays enabled.
                if (crouchButtonPressed)
                {
                    moveSpeed = 0;
                    playerAnimator.SetBool("isCrouching", true);
                    playerAnimator.SetBool("isRunning", false);
                    SoundManager._instance.StopCharacterWalkClip();

                    normalBoxCollider.enabled = false;
                    crouchBoxCollider.enabled = true;
                }
                else
                {
                    playerAnimator.SetBool("isCrouching", false);

                    normalBoxCollider.enabled = true;
                    crouchBoxCollider.enabled = false;
                }

                // Stops when crouching or when both or neither direction is held. Otherwise the
                // run animation and walk sound start only on the ground and never while riding the
                // pong platform.
                if (crouchButtonPressed || (leftButtonPressed && rightButtonPressed) || (!leftButtonPressed && !rightButtonPressed))
                {
                    moveSpeed = 0;
                    playerAnimator.SetBool("isRunning", false);
                    SoundManager._instance.StopCharacterWalkClip();
                }
                else
                {
                    if (!stuckAtPongPlatform)
                    {
                        if (grounded)
                        {
                            playerAnimator.SetBool("isRunning", true);
                            SoundManager._instance.PlayCharacterWalkClip();
                        }
                        else
                        {
                            playerAnimator.SetBool("isRunning", false);
                        }
                    }
                }

                if (!grounded)
                {
                    SoundManager._instance.StopCharacterWalkClip();
                }

                // On the pong platform the player is a child of it, so the speed goes to the
                // platform and the player rides along. A stop passes 0, which halts the platform.
                if (!stuckAtPongPlatform)
                {
                    transform.position = transform.position + new Vector3(moveSpeed * Time.deltaTime, 0, 0);
                }
                else
                {
                    pongPlatformManager.SetSpeed(moveSpeed);
                }
            }
            else
            {
                IceControls();
            }
            
        }
    }

    //Special controls underwater, no running animation
    public void HandleUnderWaterControls()
    {
        if (grounded)
        {
            canCrouch = true;
        }
        else
        {
            canCrouch = false;
        }
        // The run animation is always off underwater. SwitchControls sets the swim animation.
        playerAnimator.SetBool("isRunning", false);

        // Same stop rule as on land, but crouch has no collider swap here. It only stops
        // horizontal motion.
        if (crouchButtonPressed || (leftButtonPressed && rightButtonPressed) || (!leftButtonPressed && !rightButtonPressed))
        {
            moveSpeed = 0;
        }

        if (!grounded)
        {
            SoundManager._instance.StopCharacterWalkClip();
        }

        transform.position = transform.position + new Vector3(moveSpeed * Time.deltaTime, 0, 0);
    }

    //Special controls when in submarine, submarine moves up, down, left and right and tilts with its direction
    public void HandleSubmarineControls()
    {
        if (grounded)
        {
            canCrouch = true;
        }
        else
        {
            canCrouch = false;
        }

        // Both vertical inputs together behave like no input, giving the idle sink of -0.7.
        // ConstantForce2D is turned off on any single vertical input.
        if (jumpButtonPressed && crouchButtonPressed)
        {
            upSpeed = -0.7f;
        }
        else if (jumpButtonPressed)
        {
            upSpeed = upSpeedSubmarine;
            GetComponent<ConstantForce2D>().enabled = false;
        }
        else if (crouchButtonPressed)
        {
            upSpeed = -upSpeedSubmarine;
            GetComponent<ConstantForce2D>().enabled = false;
        } 
        else
        {
            upSpeed = -0.7f;
        }

        // Crouch does not stop horizontal motion in this mode; only both or neither direction
        // does.
        if ((leftButtonPressed && rightButtonPressed) || (!leftButtonPressed && !rightButtonPressed))
        {
            moveSpeed = 0;
            SoundManager._instance.StopCharacterWalkClip();
        }

        transform.position = transform.position + new Vector3(moveSpeed * Time.smoothDeltaTime, upSpeed * Time.smoothDeltaTime, 0);

        // For example, with upSpeedSubmarine 1: jump gives 30°, crouch gives -1 and so -30°, and
        // idle or both give -0.7 and so -10°. If upSpeedSubmarine is 0.7 or less, crouch gives
        // only -10° because the test is strict.
        if (upSpeed > 0)
        {
            submarineTargetAngle = 30f;
        }
        else if (upSpeed < -0.7f)
        {
            submarineTargetAngle = -30f;
        }
        else
        {
            submarineTargetAngle = -10f;
        }

        // Child 3 is mirrored when facing left, so the angle is negated to keep the nose pointing
        // in the direction of travel.
        if (transform.GetChild(3).localScale.x < 0)
        {
            submarineTargetAngle = -submarineTargetAngle;
        }

        Quaternion target = Quaternion.Euler(0, 0, submarineTargetAngle);
        // Rotate the transform 
        transform.rotation = Quaternion.Slerp(transform.rotation, target, Time.deltaTime * 6);
    }

    //Function to switch the controls
    public void SwitchControls(CurrentControls _controls)
    {
        currentControls = _controls;

        // Walking: full gravity of 1.4 and a cap of 2.2. Rotation is cleared, which removes any
        // submarine tilt. The oxygen bar is hidden and disabled, bombs are off, and only the
        // standing collider is left among the three mode colliders.
        if (currentControls == CurrentControls.normal)
        {
            for (int i = 0; i < allBodyParts.Length; i++)
            {
                allBodyParts[i].SetActive(true);
            }
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            transform.rotation = Quaternion.identity;
            transform.GetChild(3).gameObject.SetActive(false);
            GetComponent<JumpModifier>().enabled = true;
            maxMoveSpeed = 2.2f;
            GetComponent<Rigidbody2D>().gravityScale = 1.4f;
            
            GetComponent<PlayerOxygenBar>().enabled = false;
            GetComponent<UnderwaterJumpModifier>().enabled = false;
            GetComponent<ConstantForce2D>().enabled = false;

            GetComponent<PlayerOxygenBar>().ShowHideOxygenLeftUI(false);

            GetComponent<Animator>().enabled = true;


            rightPollygonCollider.enabled = false;
            leftPollygonCollider.enabled = false;
            GetComponent<BoxCollider2D>().enabled = true;

            transform.localScale = new Vector3(0.7f, 0.7f, 1);
            GetComponent<DropBombs>().enabled = false;

            playerAnimator.SetBool("isSwimming", false);
            GetComponent<Animator>().SetBool("inSubmarine", false);

            transform.localScale = new Vector3(0.7f, 0.7f, 1);

            swimmingBoxCollider.enabled = false;
            normalBoxCollider.enabled = true;
            crouchBoxCollider.enabled = false;
        }
        else if (currentControls == CurrentControls.underWater)
        {
            for (int i = 0; i < allBodyParts.Length; i++)
            {
                allBodyParts[i].SetActive(true);
            }
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            transform.rotation = Quaternion.identity;
            transform.GetChild(3).gameObject.SetActive(false);
            GetComponent<JumpModifier>().enabled = false;
            maxMoveSpeed = 1.2f;
            GetComponent<Rigidbody2D>().gravityScale = 0;

            GetComponent<ConstantForce2D>().enabled = true;
            GetComponent<PlayerOxygenBar>().enabled = true;
            GetComponent<PlayerOxygenBar>().FillOxygen();
            GetComponent<PlayerOxygenBar>().ShowHideOxygenLeftUI(true);
            GetComponent<UnderwaterJumpModifier>().enabled = true;

            transform.localScale = new Vector3(0.7f, 0.7f, 1);
            GetComponent<Animator>().enabled = true;

            playerAnimator.SetBool("isCrouching", false);
            GetComponent<Animator>().SetBool("inSubmarine", false);


            playerAnimator.SetBool("isSwimming", true);
            playerAnimator.SetBool("isRunning", false);

            rightPollygonCollider.enabled = false;
            leftPollygonCollider.enabled = false;

            

            transform.localScale = new Vector3(0.7f, 0.7f, 1);
            GetComponent<DropBombs>().enabled = false;
            GetComponent<BoxCollider2D>().enabled = true;
            transform.GetChild(3).gameObject.SetActive(false);

            swimmingBoxCollider.enabled = true;
            normalBoxCollider.enabled = false;
            crouchBoxCollider.enabled = false;
        }
        else
        {
            // Submarine: the main BoxCollider2D is off and the right-facing hull collider is on,
            // matching the default facing. Gravity is 0 and the constant force is off, so only the
            // submarine handler moves the body vertically. Body parts are hidden and bombs are
            // enabled.
            rightPollygonCollider.enabled = true;
            leftPollygonCollider.enabled = false;
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            GetComponent<JumpModifier>().enabled = false;
            maxMoveSpeed = 2.1f;
            GetComponent<Rigidbody2D>().gravityScale = 0;

            GetComponent<PlayerOxygenBar>().ShowHideOxygenLeftUI(false);

            GetComponent<Animator>().enabled = true;
            submarineImage.SetActive(true);
            for (int i = 0; i < allBodyParts.Length; i++)
            {
                allBodyParts[i].SetActive(false);
            }

            GetComponent<DropBombs>().enabled = true;

            GetComponent<Animator>().SetBool("isRunning", false);
            GetComponent<Animator>().SetBool("isCrouching", false);
            GetComponent<Animator>().SetBool("isSwimming", false);
            GetComponent<Animator>().SetBool("inSubmarine", true);
            GetComponent<ConstantForce2D>().enabled = false;
           
            transform.GetChild(3).gameObject.SetActive(true);

            swimmingBoxCollider.enabled = false;
            normalBoxCollider.enabled = false;
            crouchBoxCollider.enabled = false;
        }
    }

    //Function to jump
    public void NormalJump()
    {
        if (!stuckAtPongPlatform)
        {
            jumpButtonPressed = true;
            if (grounded || (lastGroundedTime > 0))
            {
                // Setting the vertical velocity directly discards any fall speed, so every jump
                // starts with the same upward speed.
                rb.velocity = new Vector2(rb.velocity.x, jumpForce);
                stoppedJumping = false;
                SoundManager._instance.PlayCharacterActionClip(SoundManager._instance.jumpSound);
                GetComponent<Animator>().SetBool("isRunning", false);
            }
            else
            {
                jumpPressedButNotJumped = true;
            }
        }
        else
        {
            // Detaching returns the player to its real parent and moves the platform to a layer
            // named DoesntCollideWithPlayer so the player drops through it. The platform is also
            // stopped. No jump velocity is applied.
            transform.SetParent(realParent);
            SoundManager._instance.PlayCharacterActionClip(SoundManager._instance.jumpSound);
            pongPlatform.layer = LayerMask.NameToLayer("DoesntCollideWithPlayer");
            stuckAtPongPlatform = false;
            pongPlatformManager.SetSpeed(0);
        }
    }

    //Function to make player jump underwater
    public void UnderWaterJump()
    {
        if (!atWaterSurface)
        {
            rb.velocity = new Vector2(rb.velocity.x, underWaterForceY);
            GetComponent<ConstantForce2D>().force = new Vector2(0, constantForceJump);
            CancelInvoke("ResetGravity");
            Invoke("ResetGravity", constantForceModifyTime);
        }
        
    }

    /// <summary>
    /// Puts the ConstantForce2D back to a fixed downward pull of 0.4 after a stroke.
    /// </summary>
    public void ResetGravity()
    {
        GetComponent<ConstantForce2D>().force = new Vector2(0, -0.4f);
    }

    /// <summary>
    /// Entry point for the jump button, routed by mode. In submarine mode it only zeroes the
    /// rigidbody velocity, because vertical motion there comes from jumpButtonPressed in the
    /// handler.
    /// </summary>
    public void JumpButtonDown()
    {
        jumpButtonPressed = true;

        if (currentControls == CurrentControls.normal)
        {
            NormalJump();
        }
        else if (currentControls == CurrentControls.underWater)
        {
            UnderWaterJump();
        }
        else
        {
            rb.velocity = Vector2.zero;
        }
    }

    //Function to reset jump timer and stop jumping
    public void JumpButtonUp()
    {
        jumpButtonPressed = false;
        jumpTimeCounter = 0;
        stoppedJumping = true;
        jumpPressedButNotJumped = false;
    }

    public void LeftButtonUp()
    {
        leftButtonPressed = false;
    }

    /// <summary>
    /// On ice while crouched a new press is ignored and the flag stays false. A direction already
    /// held before crouching stays set.
    /// </summary>
    public void LeftButtonDown()
    {
        if (onIce && crouchButtonPressed)
        {

        }
        else
        {
            leftButtonPressed = true;
        }
    }

    public void RightButtonUp()
    {
        rightButtonPressed = false;
    }

    /// <summary>
    /// Same rule as LeftButtonDown, and it also zeroes timePressedButton.
    /// </summary>
    public void RightButtonDown()
    {
        if (onIce && crouchButtonPressed)
        {

        }
        else
        {
            rightButtonPressed = true;
            timePressedButton = 0;
        }
    }

    public void CrouchButtonUp()
    {
        crouchButtonPressed = false;
    }

    /// <summary>
    /// Crouch differs by mode. In normal mode it sets the crouch flag, or on the pong platform
    /// fires a ball without setting the flag. Underwater it gives an impulse and starts a dash
    /// without setting the flag. In submarine mode it sets the flag used for descending.
    /// </summary>
    public void CrouchButtonDown()
    {
        if (currentControls == CurrentControls.normal)
        {
            if (!stuckAtPongPlatform)
            {
                crouchButtonPressed = true;
            }
            else
            {
                InstantiatePongBall();
            }
        }
        else if (currentControls == CurrentControls.underWater)
        {
            rb.AddForce(new Vector2(0, underWaterCrouchForceY), ForceMode2D.Impulse);

            GetComponent<UnderwaterJumpModifier>().dashTimeLeft = maxDashTime;
        }
        else
        {

            crouchButtonPressed = true;
        }
    }

    //Instantiating the ball on the floating pong platform
    private void InstantiatePongBall()
    {
        GameObject pongBall = Instantiate(ballPrefab, pongPlatform.transform.GetChild(0).transform.position, Quaternion.identity);
        pongBall.transform.SetParent(pongBallParent);
        pongBall.GetComponent<PongBallScript>().AddForceAndBegin();
    }

    /// <summary>
    /// Oxygen death: it freezes the body, reports the event and hides the gameplay UI, then makes
    /// the body dynamic again with a small downward impulse. Random.Range(0, 2) on ints returns 0
    /// or 1, so the drift is left or right with even odds. Unlike obstacle deaths there is no spin
    /// and no delayed GameOver, and the game manager is told immediately with 0.
    /// </summary>
    public void DieWithoutOxygen()
    {
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<BoxCollider2D>().enabled = false;
        dead = true;

        UnityAnalyticsManager._instance.TrackAnEvent("Game Over", "No oxygen");

        UIManager._instance.SetGameplayScreen(false);
        GetComponent<BoxCollider2D>().enabled = false;

        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        if (Random.Range(0, 2) == 0)
        {
            GetComponent<Rigidbody2D>().AddForce(new Vector2(-0.3f, -1.2f), ForceMode2D.Impulse);
        }
        else
        {
            GetComponent<Rigidbody2D>().AddForce(new Vector2(0.3f, -1.2f), ForceMode2D.Impulse);
        }

        GameManager.instance.GameOveGameManager(0);
    }

    /// <summary>
    /// The checks are independent ifs, so a trigger that matches several tests runs each of them.
    /// The only early exits are in the obstacle branch.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "FinishTag")
        {
            GameManager.instance.LoadNextLevel();
        }

        // Breathing zones refill oxygen, pause depletion and block strokes until OnTriggerExit2D
        // leaves them.
        if (collision.name == "L_6PlaceToBreathe1")
        {
            atWaterSurface = true;
            GetComponent<PlayerOxygenBar>().FillOxygen();
            GetComponent<PlayerOxygenBar>().StopDepletingOxygen();
        }

        if (collision.name == "L_7PlaceToBreathe1")
        {
            atWaterSurface = true;
            GetComponent<PlayerOxygenBar>().FillOxygen();
            GetComponent<PlayerOxygenBar>().StopDepletingOxygen();
        }

        if (collision.name == "Level9Reached")
        {
            GameManager.instance.SetCurrentLevel(8);
        }

        // Picking up the submarine switches mode and starts bombs. Child 3 ends at scale (1, 1,
        // 1), facing right, matching the right hull collider that SwitchControls enabled.
        if (collision.tag == "Submarine")
        {
            SwitchControls(CurrentControls.submarine);
            AnimationTriggerManager.instance.HideLevel8Submarine();
            transform.GetChild(3).localScale = new Vector3(-1, 1f, 1f);
            GetComponent<PlayerOxygenBar>().StopDepletingOxygen();
            GetComponent<DropBombs>().StartDroppingBombs();
            transform.GetChild(3).localScale = new Vector3(1, 1, 1);

        }
        
        if (collision.tag == "Obstacle" || collision.tag == "SpikeBall" || collision.tag == "BombExplosion")
        {
            // On level 18 of the new world a hazard freezes the player and calls a separate
            // end-level game over, without analytics, UI change or death spin. The return skips
            // every later check, even when the player is already dead or canDie is true.
            if (GameManager.instance.currentWorld == GameManager.World.newWorld && GameManager.instance.currentLevel == 18)
            {
                if (!canDie && !dead)
                {
                    GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                    GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    GetComponent<BoxCollider2D>().enabled = false;

                    GameManager.instance.GameOverW2EndLevel();
                    dead = true;
                }
                return;
            }
            else
            {
                // Other levels: the first hit stops sound, oxygen and the pong platform, freezes
                // the body and hides the UI. GameOver then follows 0.1 s later. If the player is
                // already dead, the code falls through to the later checks.
                if (!canDie)
                {
                    if (!dead)
                    {
                        SoundManager._instance.StopCharacterWalkClip();
                        GetComponent<PlayerOxygenBar>().StopDepletingOxygen();
                        pongPlatformManager.SetSpeed(0);
                        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                        GetComponent<BoxCollider2D>().enabled = false;

                        UnityAnalyticsManager._instance.TrackAnEvent("Game Over", "Colliding Obstacle");

                        UIManager._instance.SetGameplayScreen(false);

                        Invoke("GameOver", 0.1f);


                        dead = true;
                    }
                }
                else
                {
                    return;
                }
            }

           
            
        }

        // Riding the pong platform: the player becomes its child, so it moves with the platform.
        // The joystick's collider is disabled so this trigger fires only once.
        if (collision.tag == "PongJoystick")
        {
            transform.SetParent(pongPlatform.transform);
            stuckAtPongPlatform = true;
            SoundManager._instance.StopCharacterWalkClip();

            playerAnimator.SetBool("isRunning", false);

            collision.gameObject.GetComponent<PolygonCollider2D>().enabled = false;

            AnimationTriggerManager.instance.MoveBlockFromTopToBlock();
        }

        // Names are matched by substring and every test runs, so one name can fire more than one
        // id. For example, W2L8 also contains L8 and fires both 8 and 280, and W1L5 also fires 5.
        // Underscored names such as L_6 do not match the plain L-number tests.
        if (collision.tag == "GameTrigger")
        {
            if (collision.gameObject.name.Contains("L2"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(2, collision.gameObject.name);
            }

            if (collision.gameObject.name.Contains("L3"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(3, collision.gameObject.name);
            }

            if (collision.gameObject.name.Contains("L4"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(4, collision.gameObject.name);
            }

            if (collision.gameObject.name.Contains("L5"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(5, collision.gameObject.name);
            }

            if (collision.gameObject.name.Contains("L6"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(6, collision.gameObject.name);
            }

            if (collision.gameObject.name.Contains("L7"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(7, collision.gameObject.name);
            }

            if (collision.gameObject.name.Contains("L8"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(8, collision.gameObject.name);
            }

            if (collision.gameObject.name.Contains("L9"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(9, collision.gameObject.name);
            }

            if (collision.gameObject.name.Contains("L10"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(10, collision.gameObject.name);
            }

            if (collision.gameObject.name.Contains("L_6"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(60, collision.gameObject.name);
            }

            if (collision.gameObject.name.Contains("L_7"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(70, collision.gameObject.name);
            }

            if (collision.gameObject.name.Contains("L_8"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(80, collision.gameObject.name);
            }

            if (collision.gameObject.name.Contains("L_9"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(90, collision.gameObject.name);
            }

            if (collision.gameObject.name.Contains("L_10"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(1000, collision.gameObject.name);
            }

            if (collision.gameObject.name.Contains("L_11"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(1100, collision.gameObject.name);
            }

            if (collision.gameObject.name.Contains("L_12"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(1200, collision.gameObject.name);
            }


            if (collision.gameObject.name.Contains("W2L8"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(280, collision.gameObject.name);
            }

            if (collision.gameObject.name.Contains("W2L9"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(290, collision.gameObject.name);
            }

            //L10 W2
            if (collision.gameObject.name.Contains("W2L10"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(2000, collision.gameObject.name);
            }

            if (collision.gameObject.name.Contains("W2L12"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(212, collision.gameObject.name);
            }
            

            if (collision.gameObject.name.Contains("W2L13"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(213, collision.gameObject.name);
            }

            if (collision.gameObject.name.Contains("W2L14"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(214, collision.gameObject.name);
            }

            if (collision.gameObject.name.Contains("W2L15"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(215, collision.gameObject.name);
            }


            if (collision.gameObject.name.Contains("W2L16"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(216, collision.gameObject.name);
            }

            if (collision.gameObject.name.Contains("W2L17"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(217, collision.gameObject.name);
            }

            if (collision.gameObject.name.Contains("W2L7"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(270, collision.gameObject.name);
            }

            if (collision.gameObject.name.Contains("W1L5"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(50, collision.gameObject.name);
            }

            if (collision.gameObject.name.Contains("W1LEnd"))
            {
                AnimationTriggerManager.instance.TriggerAnimation(100, collision.gameObject.name);
            }
        }
    }

    /// <summary>
    /// Leaving either breathing zone, or the zone named L_7DecrementOxygen, clears atWaterSurface
    /// and restarts oxygen depletion.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.name == "L_6PlaceToBreathe1")
        {
            atWaterSurface = false;
            GetComponent<PlayerOxygenBar>().StartDepletingOxygen();
        }

        if (collision.name == "L_7PlaceToBreathe1")
        {
            atWaterSurface = false;
            GetComponent<PlayerOxygenBar>().StartDepletingOxygen();
        }

        if (collision.name == "L_7DecrementOxygen")
        {
            atWaterSurface = false;
            GetComponent<PlayerOxygenBar>().StartDepletingOxygen();
        }
    }

    //When hited by a pong ball
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "PongBall")
        {
            if (!dead)
            {
                pongPlatformManager.SetSpeed(0);
                GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                GetComponent<BoxCollider2D>().enabled = false;

                dead = true;

                UnityAnalyticsManager._instance.TrackAnEvent("Game Over", "Colliding Obstacle");

                UIManager._instance.SetGameplayScreen(false);

                Invoke("GameOver", 0.1f);
                Destroy(collision.gameObject);
            }
        }
    }

    /// <summary>
    /// Runs 0.1 s after a hit. It makes the body dynamic again with zero velocity, adds a random
    /// left or right impulse and starts the spin in Update. Normal mode uses (±2, 3) at 2000°/s,
    /// underwater (±1, 1) at 500°/s, and submarine (±1, 1) at 700°/s. The game manager is then told
    /// with 0.25.
    /// </summary>
    private void GameOver()
    {
        GetComponent<BoxCollider2D>().enabled = false;

        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        if (currentControls == CurrentControls.normal)
        {
            if (Random.Range(0, 2) == 0)
            {
                GetComponent<Rigidbody2D>().AddForce(new Vector2(-2, 3), ForceMode2D.Impulse);
            }
            else
            {
                GetComponent<Rigidbody2D>().AddForce(new Vector2(2, 3), ForceMode2D.Impulse);
            }
            rotate = true;
            deathRotateSpeed = 2000;
        }
        else if (currentControls == CurrentControls.underWater)
        {
            if (Random.Range(0, 2) == 0)
            {
                GetComponent<Rigidbody2D>().AddForce(new Vector2(-1, 1), ForceMode2D.Impulse);
            }
            else
            {
                GetComponent<Rigidbody2D>().AddForce(new Vector2(1, 1), ForceMode2D.Impulse);
            }
            deathRotateSpeed = 500;
            rotate = true;
        }
        else if (currentControls == CurrentControls.submarine)
        {
            if (Random.Range(0, 2) == 0)
            {
                GetComponent<Rigidbody2D>().AddForce(new Vector2(-1, 1), ForceMode2D.Impulse);
            }
            else
            {
                GetComponent<Rigidbody2D>().AddForce(new Vector2(1, 1), ForceMode2D.Impulse);
            }
            deathRotateSpeed = 700;
            rotate = true;

            
        }

        Debug.Log("BBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBBB");
        GameManager.instance.GameOveGameManager(0.25f);
    }

    public void ResetPlayer()
    {
        // A hazard on the new world's last level leaves the body kinematic; a restart makes it
        // dynamic again.
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<BoxCollider2D>().enabled = true;
        // Held buttons are cleared so input pressed before death does not carry into the restart.
        leftButtonPressed = false;
        rightButtonPressed = false;
        crouchButtonPressed = false;
        jumpButtonPressed = false;
        transform.rotation = Quaternion.identity;
        rotate = false;
        // Restores normal time in case the game over slowed or paused it.
        Time.timeScale = 1;
        dead = false;
        jumpPressedButNotJumped = false;


        // Leaves the pong platform, and layer 0 lets it collide with the player again.
        transform.SetParent(realParent);
        stuckAtPongPlatform = false;
        pongPlatform.layer = 0;

        // Ice values go back to 6 and 6, so a level preset has to be applied after this call to
        // take effect.
        iceSpeed = 0;
        iceAcceleration = 6f;
        iceDeacceleration = 6f;

        // The mode is kept across a reset. In submarine mode the main box collider is turned off
        // again, since it was enabled above.
        if (currentControls == CurrentControls.submarine)
        {
            transform.GetChild(3).localScale = new Vector3(-1, 1, 1);
            GetComponent<BoxCollider2D>().enabled = false;
        }

        // Level 9 of the classic world always restarts in the submarine, facing right.
        if (GameManager.instance.currentWorld == GameManager.World.classic && GameManager.instance.currentLevel == 9)
        {
            SwitchControls(CurrentControls.submarine);
            transform.GetChild(3).localScale = new Vector3(1, 1, 1);
        }

        // Classic levels 6 and 7 restart with oxygen at 0.45, and every other level starts full.
        if (GameManager.instance.currentWorld == GameManager.World.classic)
        {
            if (GameManager.instance.currentLevel == 6 || GameManager.instance.currentLevel == 7)
            {
                GetComponent<PlayerOxygenBar>().SetOxygen(0.45f);
            }
            else
            {
                GetComponent<PlayerOxygenBar>().FillOxygen();
            }
        }
        else
        {
            GetComponent<PlayerOxygenBar>().FillOxygen();
        }

        // Only swimming mode starts draining oxygen on reset.
        if (currentControls == CurrentControls.underWater)
        {
            GetComponent<PlayerOxygenBar>().StartDepletingOxygen();
        }
    }
   
}
