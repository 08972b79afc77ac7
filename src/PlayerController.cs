/*
 * Turns stick, key and on-screen button input into the player character's movement, dodges, target
 * lock, parries and melee attacks, on top of the shared character controller base. The direction
 * methods read the left stick and ignore input inside a dead zone. Accepted input becomes a
 * camera-relative world vector kept in static fields, so a centred stick returns the last accepted
 * direction. An attack must pass a time gate and an animator-state gate. It then runs either a
 * special attack from SpecialAttackController or a regular attack chosen by weapon class and
 * direction. Awake registers the first instance as the static Instance, and Start wires the
 * targeted callback and caches the camera controller that the direction methods dereference.
 */
using UnityEngine;
using UnityEngine.AI;
using SpecialAttack;

[RequireComponent(typeof(SpecialAttackController))]
public sealed class PlayerController : AbstractCharacterController
{
    /// <summary>
    /// Static singleton slot, set by the first instance to awake and cleared only when that same
    /// instance is destroyed.
    /// </summary>
    private static PlayerController instance;
    private PlayerComponent playerComponent;
    private CameraController cameraController;
    /// <summary>
    /// The direction results are static, so every call starts from the last accepted direction and
    /// returns it unchanged when the stick is inside the dead zone.
    /// </summary>
    private static Vector3 varDodgeDirection;
    private static Vector3 varMoveDirection;
    private static Vector3 tempDodgeDirection;
    private static Vector3 tempMoveDirection;

    /// <summary>
    /// Compared against sqrMagnitude, so 0.25 matches a stick deflection length of 0.5; for example
    /// x = 0.3, y = 0.3 gives 0.18 and is ignored.
    /// </summary>
    static float curDeadZone = 0.25f;

    private float L_Axis_X;
    private float L_Axis_Y;

    private GameObject[] enemyNearTemp;
    private GameObject enemyTmp;
    private float enemyDistance = Mathf.Infinity;
    private CharacterComponent closestEnemy;
    private CharacterComponent.AttackState attackState;

    #region Damage functions/variables

    private CharacterComponent nextClosestEnemyL;
    private EnemyComponent attackerEnemyComponent;
    private CharacterComponent attackerCharacterComponent;
    private bool tempEnemyIsDead;

    #endregion Damage functions/variables

    #region Dodge Gesture

    /// <summary>
    /// Only updated when DodgeDirection sees a dodge press; otherwise VirtualDodgeButton reads the
    /// value left by the previous press.
    /// </summary>
    private bool L_Axis_Gesture;
    #endregion Dodge Gesture

    [SerializeField]
    private float minTimeToPlayOtherAttackAnim = 0.75f;
    /// <summary>
    /// Starts at negative infinity so the first attack always passes the
    /// minTimeToPlayOtherAttackAnim gate in AttackAnimation.
    /// </summary>
    private float lastTimeAttackTriggerSet = float.NegativeInfinity;

    #region Combat Archive Variables

    private static Vector3 currentPosition;
    #endregion

    [SerializeField]
    private Collider combatModeActivationAreaCollider;
    private GameObject defensiveSignal;
    private KeyCode myKey;

    #region Getter and Setters

    public static PlayerController Instance
    {
        get { return instance; }
    }

    #endregion


    /// <summary>
    /// Awake this instance.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        // A second PlayerController keeps running but does not replace the registered instance; it
        // only logs a warning.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("[PlayerController] PlayerController has multiple instances and it should have only one.", this);
        }

        // Requires a PlayerComponent on the same GameObject, and the profile is applied in Awake,
        // before Start.
        playerComponent = GetComponent<PlayerComponent>();
        playerComponent.setProfile(CharacterProfile.Kuranosuke);
    }

    public void Start()
    {
        initialize();
        customUpdateFrequence = COMBAT_LOCOMOTION_DIVIDER;
        enableCustomUpdate(true);

        // Assignment of an action to be executed after the player got target
        playerComponent.OnPlayerGotTargeted = OnGotTargeted;

        // Cached here and dereferenced by DodgeDirection, MovementDirection and MovementToJump, so
        // those must not run before Start.
        this.cameraController = CameraController.Instance;
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Only clears the static slot when this object is the registered one, so destroying a
        // duplicate leaves the registered instance reachable.
        if (instance == this)
        {
            instance = null;
        }
    }

    protected override void onFixedUpdate()
    {
        // If the character is alive but the first cached state info is still the death state, the
        // dying flag is cleared once layer 1 is not in a transition.
        if (!characterComponent.IsDead() && animatorStateInfos[0].fullPathHash == ActionStateManager.DEATH)
        {
            if (!animator.IsInTransition(1))
            {
                animator.SetBool(AnimHashes.DyingBool, false);
            }
        }

        base.onFixedUpdate();
    }

    /// <summary>
    /// When the player presses the mapped key or the button, the player dodge
    /// </summary>
    public Vector3 DodgeDirection()
    {

        if (Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("Xbox_Controller_RB") && characterComponent.InCombatMode && GameManager.GetGameplayState() != GameManager.GameplayState.CINEMATIC)
        {
            Debug.Log(Input.GetAxis("L_XAxis_1"));
            Debug.Log(Input.GetAxis("L_YAxis_1"));

            L_Axis_X = Input.GetAxis("L_XAxis_1");
            L_Axis_Y = Input.GetAxis("L_YAxis_1");

            tempDodgeDirection = new Vector3(L_Axis_X, 0, L_Axis_Y);

            // Past the dead zone the dodge is fully camera-relative and the gesture flag is set;
            // otherwise the sideways part uses the player's own right vector and the flag is
            // cleared.
            if (tempDodgeDirection.sqrMagnitude > curDeadZone)
            {
                varDodgeDirection = (cameraController.transform.forward * L_Axis_Y) - (cameraController.transform.right * L_Axis_X);
                L_Axis_Gesture = true;
            }else
            {
                varDodgeDirection = (cameraController.transform.forward * L_Axis_Y) - (this.transform.right * L_Axis_X);
                Debug.Log("L_AXIS_GESTURE = false");
                L_Axis_Gesture = false;
            }
        }

        // Without a dodge press the previous static direction is returned unchanged.
        return varDodgeDirection;
    }

    /// <summary>
    /// Defines the player movement
    /// </summary>
    public Vector3 MovementDirection()
    {
        L_Axis_X = Input.GetAxis("L_XAxis_1");
        L_Axis_Y = Input.GetAxis("L_YAxis_1");

        tempMoveDirection = new Vector3(L_Axis_X, 0, L_Axis_Y);

        // Inside the dead zone the previous direction is kept, so releasing the stick does not
        // reset varMoveDirection to zero.
        if (tempMoveDirection.sqrMagnitude > curDeadZone)
        {

            // Forward stick maps to the camera's backward vector and rightward stick to its left
            // vector, as the signs show.
            varMoveDirection = (-cameraController.transform.forward * L_Axis_Y) - (cameraController.transform.right * L_Axis_X);
        }

        return varMoveDirection;
    }

    public Vector3 MovementToJump()
    {
        L_Axis_X = Input.GetAxis("L_XAxis_1");
        L_Axis_Y = Input.GetAxis("L_YAxis_1");

        // The -10 Y component makes the squared magnitude at least 100, so the dead-zone test
        // always passes and the direction is recomputed on every call, even with the stick
        // centred.
        tempMoveDirection = new Vector3(L_Axis_X, -10, L_Axis_Y);

        if (tempMoveDirection.sqrMagnitude > curDeadZone)
        {

            varMoveDirection = (-cameraController.transform.forward * L_Axis_Y) - (cameraController.transform.right * L_Axis_X);
        }

        return varMoveDirection;
    }

    private CharacterComponent GetATarget()
    {
        Debug.Log("Entrou!!!");

        // Only a fresh E or X-button press outside cinematics rescans; otherwise the enemy from
        // the last scan is returned, or null if no scan has found one.
        if ((Input.GetKeyDown(KeyCode.E) || Input.GetButtonDown("Xbox_Controller_Button_X")) && GameManager.GetGameplayState() != GameManager.GameplayState.CINEMATIC)
        {
            enemyNearTemp = GameObject.FindGameObjectsWithTag("Enemy");

            currentPosition = transform.position;
            // Reset before the scan so an empty Enemy tag search yields null instead of a stale
            // target.
            enemyDistance = Mathf.Infinity;
            closestEnemy = null;

            foreach (GameObject enemyTest in enemyNearTemp)
            {
                Vector3 direction = enemyTest.transform.position - currentPosition;
                // Squared distances keep the same ordering as real distances without a square
                // root.
                float curDistance = direction.sqrMagnitude;
                if (curDistance < enemyDistance)
                {
                    closestEnemy = enemyTest.GetComponent<CharacterComponent>();
                    enemyDistance = curDistance;
                }
            }
        }

        return closestEnemy;
    }

    public void MoveCameraOnAnalogStick()
    {
        Debug.Log("Test Debug!");
    }

    public void VirtualAttackButton()
    {
        if (characterComponent.HasLockTarget() && GameManager.GetGameplayState() != GameManager.GameplayState.CINEMATIC)
        {
            AttackAnimationRandomDirection();
        }

        // With no lock target, the nearest hostile character is locked first and the attack
        // follows at once.
        if (!characterComponent.HasLockTarget() && GameManager.GetGameplayState() != GameManager.GameplayState.CINEMATIC)
        {
            playerComponent.SetLockTarget(characterComponent.FindNearestHostileCharacter(true));
            AttackAnimationRandomDirection();
        }
    }


    public void VirtualDodgeButton()
    {
        if (characterComponent.HasLockTarget() && GameManager.GetGameplayState() != GameManager.GameplayState.CINEMATIC)
        {
            {
                Vector3 dodgeIndicator = DodgeDirection();

                // Relies on DodgeDirection having just updated the gesture flag; without a stick
                // gesture a fixed vector is passed to Dodge instead of the stick direction.
                if (L_Axis_Gesture)
                {
                    Dodge(dodgeIndicator);
                    dodgeIndicator = Vector3.zero;
                }
                else
                {
                    dodgeIndicator = new Vector3(-5, -5, 0);
                    Dodge(dodgeIndicator);
                }
            }
        }

    }

    public void VirtualParryButton()
    {
        if (characterComponent.HasLockTarget() && GameManager.GetGameplayState() != GameManager.GameplayState.CINEMATIC)
        {
            attackerCharacterComponent = characterComponent.FindAttackCharacterToBeDefended(true);
            // Any exception from the parry calls, including one from a null attacker, is caught,
            // logged and ends the method.
            try
            {
                if (attackerCharacterComponent.isCharacterAttacker(true))
                {
                    attackerCharacterComponent.SendParryMessage();
                }
            }
            catch
            {
                Debug.Log("Doesn't exist attacks to be parried!");
                return;
            }
        }
    }

    /// <summary>
    /// Move this controller to the direction with a specified speed
    /// </summary>
    /// <param name="speed">Speed to move</param>
    /// <param name="direction">Direction to move</param>
    public override void Move(float speed, Vector3 direction, bool drivingMode)
    {
        // While a combat animation plays, the requested speed is scaled by the player component's
        // combat movement factor before the base Move applies it.
        if ( IsInCombatAnimation() )
        {
            speed *= getPlayerComponent().getCombatMovementSpeedFactor();
        }

        base.Move( speed, direction, drivingMode );
    }

    public override void AttackAnimation( MeleeWeapon.AttackDirection attackDirection )
    {
        // Without swipe input Vector2.one is used, which only matters when the requested direction
        // is unavailable and the nearest one must be picked.
        AttackAnimation( attackDirection, Vector2.one );
    }

    public void AttackAnimation( MeleeWeapon.AttackDirection attackDirection, Vector2 attackSwipeInput )
    {
        base.AttackAnimation( attackDirection );

        // player has to be not stunned in order to attack
        if ( !IsStunned() )
        {
            // Movement stops as soon as an attack is requested while not stunned, even if a later
            // check rejects the attack.
            StopMovement();

            // check if player has a weapon equiped
            if ( characterComponent.HasCurrentMeleeWeapon() )
            {
                MeleeWeapon meleeWeapon = characterComponent.GetCurrentMeleeWeapon();

                // check if the weapon it's not broken
                if( !meleeWeapon.IsBroken() )
                {
                    // check if the attack trigger had been set ealier
                    float deltaTime = Time.time - lastTimeAttackTriggerSet;
                    // Time gate: with the default 0.75 s, a trigger set at 9.5 s blocks another
                    // until Time.time passes 10.25 s.
                    bool wasAnimationTriggerLongTime = deltaTime > this.minTimeToPlayOtherAttackAnim;
                        
                    // make the attack
                    if( wasAnimationTriggerLongTime &&
                        IsCurrentAnimationStateOkForAttack() )
                    {
                        // validate special attacks conditions
                        lastTimeAttackTriggerSet = Time.time;

                        // The timestamp is updated before the special or regular attack is chosen,
                        // so every accepted request restarts the gate.
                        SpecialAttackType specialAttackType;
                        
                        // A missing controller or lock target turns the request into a regular
                        // attack with a warning instead of failing.
                        if( specialAttackController != null && characterComponent.LockTarget != null )
                        {
							specialAttackType = specialAttackController.RunSpecialAttacksTestCriterias( this, characterComponent, characterComponent.LockTarget.transform );
                        }
                        else
                        {
                            Debug.LogWarning( "[PlayerController] specialAttackController or LockTarget is null!", this );
                            specialAttackType = SpecialAttackType.NONE;
                        }

						if( specialAttackType != SpecialAttackType.NONE )
						{	
							specialAttackController.StartSpecialAttack( specialAttackType );	
						}
						else
						{
                            animator.SetInteger( AnimHashes.WeaponType, ( int ) meleeWeapon.Item.WeaponData.WeaponClass );

                            // Falls back to the weapon's available direction nearest to the swipe
                            // input when the requested one is not supported.
                            if ( meleeWeapon.IsAvailableAttackDirection( attackDirection ) )
							{
								animator.SetInteger( AnimHashes.AttackDirection, ( int ) attackDirection);
							}
							else
							{
                                MeleeWeapon.AttackDirection nearestAttackDirectionAvailable = meleeWeapon.GetNearestAttackDirectionAvailable(attackSwipeInput);
								animator.SetInteger( AnimHashes.AttackDirection, ( int ) nearestAttackDirectionAvailable );
							}
						}

						// The attack trigger and OnPlanToAttack run for special and regular
						// attacks alike.
						animator.SetTrigger( AnimHashes.AttackTrigger );
						OnPlanToAttack();
					}
				}
			}
        }
	}

	private bool IsCurrentAnimationStateOkForAttack()
	{
		bool ret;
            
		AnimatorStateInfo asi = animator.GetCurrentAnimatorStateInfo(0);
            
		// Any layer-0 state not tagged as an attack allows a new attack; an attack-tagged state
		// must first have played longer than minTimeToPlayOtherAttackAnim.
		if( asi.tagHash != AnimHashes.AttackTag )
		{
			ret = true;
		}
		else
		{
            // get the play time
            float timePlayed = asi.length * asi.normalizedTime;
            // Played time is length times normalized time, e.g. a 1.2 s clip at 0.5 gives 0.6 s,
            // which is below the default 0.75 s and blocks the attack; looping clips keep counting
            // past 1.
            bool wasAnimationPlayingLongTime = timePlayed > this.minTimeToPlayOtherAttackAnim;
                           
			if( wasAnimationPlayingLongTime )
			{
				ret = true;
			}
			else
			{
				ret = false;
			}
		}

		return ret;
	}
	
	public PlayerComponent getPlayerComponent()
	{
		return this.playerComponent;
	}

    /// <summary>
    /// Actions made after the player got targeted
    /// </summary>
    private void OnGotTargeted()
    {
        VerifyJump();
    }

    /// <summary>
    /// This method changes the state of a boolean to enable or disable the jump
    /// also changes the mask area to NavMesh find a position to Navigate the player
    /// to the target
    /// </summary>
    public override void VerifyJump()
    {
        // enableJump tracks whether the Jump area bit is in the agent mask, so the bit is
        // subtracted only once on entering combat and added back only once on leaving it; Pow(2,
        // area) is that bit, e.g. area 3 gives 8.
        if (this.enableJump)
        {
            if(characterComponent.InCombatMode)
            {
                this.enableJump = false;
                NavMeshAgent.areaMask -= (int)Mathf.Pow(2, NavMesh.GetAreaFromName("Jump"));
            }           
        }
        else
        {
            if (!characterComponent.InCombatMode)
            {
                this.enableJump = true;
                NavMeshAgent.areaMask += (int)Mathf.Pow(2, NavMesh.GetAreaFromName("Jump"));
            }
        }
    }

    public override void SetDefense(bool defenseOn)
    {
        base.SetDefense(defenseOn);
        // The block icon is visible only while defense is off, anchored at the character's parry
        // icon pivot.
        if (defenseOn)
        {
            playerComponent.CreateDefensiveUi();
            HudManager.Instance.DisableBlockIcon();
        }
        else
        {
            HudManager.Instance.ShowBlockIcon(characterComponent.UiParryIconPivot);
            playerComponent.ClearDefensiveUi();
        }
    }


    public override void PlayInteractionAnimation( InteractionType type)
    {
		// The game manager and camera are told before the base animation starts; on stop, the base
		// stops first and the game manager is told after.
		GameManager.Instance.StartInteraction();
        CameraController.Instance.OnPlayerInteraction();
        base.PlayInteractionAnimation(type);
    }

    public override void StopInteractionAnimation()
    {
        base.StopInteractionAnimation();
        GameManager.Instance.StopInteraction();
    }
}
