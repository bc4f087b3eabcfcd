/*
 * Starts and resets the trap objects that Scenes builds under the level objects of the two world
 * parents. TriggerAnimation finds a trigger object by name and calls each trap component on it and
 * on its active children. It hands cannons, moving blocks and rising water the player stored by
 * SetPlayer, so SetPlayer has to come first for those and for the ice levels. ResetAll walks one
 * level's components, inactive ones included, and returns each to its start, with extra steps for
 * classic indexes 8 and 3. Each remaining public method acts on one field set from the scene.
 */
using UnityEngine;

/// <summary>
/// Sets off the traps a level's GameTrigger holds and puts a level's traps back when it restarts.
/// Other scripts reach it through the static instance.
/// </summary>
public class AnimationTriggerManager : MonoBehaviour
{
    /// <summary>
    /// Set only in Awake, so a manager that wakes later takes the place of an earlier one.
    /// </summary>
    public static AnimationTriggerManager instance;

    public GameObject arrow;
    public GameObject level8Submarine;
    public Animation moveBlockFromTopToBlock;
    public Animation w1L2CeilingFall;
    public Animation w2L8SpikeLeftToRight;
    public Animation w2L8BrickWithButton;
    public Transform w1L11IceBlock;
    /// <summary>
    /// Scenes does not set this, so 0.1 applies. Each W1L11DecrementScale call takes it from x and
    /// y only, so a scale of 1 becomes 0.9, and ten calls bring it to about 0.
    /// </summary>
    public float w1L11ScaleStep = 0.1f;
    public Collider2D triggerWhenBallReachedLeftEnd;
    public PongManager pongPlatform;
    public Vector3 pongPlatformStartPos;
    public Collider2D pongJoystickTrigger;

    /// <summary>
    /// Null until SetPlayer. TriggerAnimation reads its position for moving blocks and its
    /// PlayerManager on the ice levels, so those steps throw without it.
    /// </summary>
    Transform player;

    void Awake()
    {
        instance = this;
    }

    public void SetPlayer(Transform _player)
    {
        player = _player;
    }

    /// <summary>
    /// Everything on the trigger of that name and under it is set off. The ice levels (1100 and
    /// 1200) also put the player on ice with that level's values.
    /// </summary>
    public void TriggerAnimation(int levelID, string triggerName)
    {
        // GameObject.Find sees only active objects, so the trigger must be in the level being
        // shown. When it is not found the trap steps are skipped, but the ice steps below still
        // run.
        GameObject trigger = GameObject.Find(triggerName);

        if (trigger != null)
        {
            // Without the true argument, GetComponentsInChildren covers only the trigger itself
            // and its active children, unlike ResetAll, which also reaches inactive ones.
            foreach (Animation anim in trigger.GetComponentsInChildren<Animation>())
            {
                anim.Play();
            }
            foreach (AnimateExtraLongSpike spike in trigger.GetComponentsInChildren<AnimateExtraLongSpike>())
            {
                spike.Triggered();
            }
            foreach (CannonScript cannon in trigger.GetComponentsInChildren<CannonScript>())
            {
                cannon.player = player;
                cannon.StartShootingCannon();
            }
            foreach (MovePipeWater water in trigger.GetComponentsInChildren<MovePipeWater>())
            {
                water.StartMoving();
            }
            foreach (MoveObjectTowardsPosition block in trigger.GetComponentsInChildren<MoveObjectTowardsPosition>())
            {
                // The block gets the player's position as it is at this moment, along with the
                // transform.
                block.MoveTowardsPlayer(player.position, player);
            }
            foreach (WaterVerticalFollow water in trigger.GetComponentsInChildren<WaterVerticalFollow>())
            {
                water.StartFollowingPlayer(player);
            }
            foreach (W2L14MovingStar star in trigger.GetComponentsInChildren<W2L14MovingStar>())
            {
                star.StartMoving();
            }
            foreach (W1L13FireBallAddForce fireStick in trigger.GetComponentsInChildren<W1L13FireBallAddForce>())
            {
                fireStick.StopRotatingAndAddForce();
            }
        }

        // Only the level IDs 1100 and 1200 add anything here, each setting onIce before its own
        // ice values; any other ID leaves the player as it was.
        if (levelID == 1100)
        {
            player.GetComponent<PlayerManager>().onIce = true;
            player.GetComponent<PlayerManager>().SetW1L11IceValues();
        }

        if (levelID == 1200)
        {
            player.GetComponent<PlayerManager>().onIce = true;
            player.GetComponent<PlayerManager>().SetW1L12IceValues();
        }
    }

    /// <summary>
    /// Puts every trap of one level back, inactive objects included.
    /// </summary>
    public void ResetAll(int level, GameManager.World world)
    {
        Transform worldParent = world == GameManager.World.classic ? GameManager.instance.classicWorldParent : GameManager.instance.newWorldParent;
        // level is a zero-based child index, so classic index 8 is Level9 as Scenes names it, and
        // it must be below the world's child count.
        GameObject levelObject = worldParent.GetChild(level).gameObject;

        // The true argument includes inactive objects, so traps switched off during play are still
        // reset.
        foreach (Animation anim in levelObject.GetComponentsInChildren<Animation>(true))
        {
            anim.Stop();
        }
        foreach (AnimateExtraLongSpike spike in levelObject.GetComponentsInChildren<AnimateExtraLongSpike>(true))
        {
            spike.ResetState();
        }
        foreach (LaserCollissionHandler laser in levelObject.GetComponentsInChildren<LaserCollissionHandler>(true))
        {
            laser.ResetSpikes();
        }
        foreach (MoveObjectTowardsPosition block in levelObject.GetComponentsInChildren<MoveObjectTowardsPosition>(true))
        {
            block.ResetAll();
        }
        foreach (SpikeGroupFallManager spikeGroup in levelObject.GetComponentsInChildren<SpikeGroupFallManager>(true))
        {
            spikeGroup.ResetAll();
        }
        foreach (W1L13FireBallAddForce fireStick in levelObject.GetComponentsInChildren<W1L13FireBallAddForce>(true))
        {
            fireStick.ResetFireStick();
        }
        foreach (W2L14MovingStar star in levelObject.GetComponentsInChildren<W2L14MovingStar>(true))
        {
            star.ResetPlatform();
        }
        foreach (W2L15PlatMoveHandler platform in levelObject.GetComponentsInChildren<W2L15PlatMoveHandler>(true))
        {
            platform.ResetPlatform();
        }
        foreach (WaterVerticalFollow water in levelObject.GetComponentsInChildren<WaterVerticalFollow>(true))
        {
            water.ResetWater();
        }
        foreach (CannonScript cannon in levelObject.GetComponentsInChildren<CannonScript>(true))
        {
            cannon.StopShootingCannon();
            // The cannon stops shooting first and then ResetLater is called on it.
            cannon.ResetLater();
        }
        foreach (MoveStarParticle star in levelObject.GetComponentsInChildren<MoveStarParticle>(true))
        {
            star.Activate();
        }
        foreach (_TestPipeWater pipeWater in levelObject.GetComponentsInChildren<_TestPipeWater>(true))
        {
            pipeWater.DestroyAllWater();
        }
        foreach (RotateWhenNotGrounded rotating in levelObject.GetComponentsInChildren<RotateWhenNotGrounded>(true))
        {
            rotating.ResetRotation();
        }
        foreach (BreakTiles tile in levelObject.GetComponentsInChildren<BreakTiles>(true))
        {
            tile.gameObject.SetActive(true);
        }

        // Classic index 8 holds the submarine pickup, and this undoes HideLevel8Submarine.
        if (world == GameManager.World.classic && level == 8)
        {
            level8Submarine.SetActive(true);
        }

        // The pong level: the paddle stops where it started and the joystick takes the player again.
        if (world == GameManager.World.classic && level == 3)
        {
            // The speed goes to 0 before the platform is moved back to the world position saved at
            // build, (0, -0.9) in Scenes.
            pongPlatform.SetSpeed(0);
            pongPlatform.transform.position = pongPlatformStartPos;
            pongJoystickTrigger.enabled = true;
        }
    }

    public void HideArrow()
    {
        arrow.SetActive(false);
    }

    public void HideLevel8Submarine()
    {
        level8Submarine.SetActive(false);
    }

    public void MoveBlockFromTopToBlock()
    {
        moveBlockFromTopToBlock.Play();
    }

    public void W1L2PlayCeilingFallAnim()
    {
        w1L2CeilingFall.Play();
    }

    public void W2L8PlaySpikeLeftToRightAnim()
    {
        w2L8SpikeLeftToRight.Play();
    }

    public void W2L8PlayBrickWithButton()
    {
        w2L8BrickWithButton.Play();
    }

    public void W1L11DecrementScale()
    {
        w1L11IceBlock.localScale -= new Vector3(w1L11ScaleStep, w1L11ScaleStep, 0);
    }

    public void TurnOnTriggerWhenBallReachedLeftEnd()
    {
        triggerWhenBallReachedLeftEnd.enabled = true;
    }

    /// <summary>
    /// Hides the pipe the moving star hit, found by its name.
    /// </summary>
    public void W2L14BreakPipe(string pipeName)
    {
        // The pipe is found with GameObject.Find, so only an active object with exactly that name
        // is hidden.
        GameObject.Find(pipeName).SetActive(false);
    }
}
