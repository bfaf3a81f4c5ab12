/*
 * Drives one physics-based player: each frame, input becomes a horizontal velocity vector,
 * SpeedInput, which FixedUpdate applies to the Character rigidbody, uses to turn the body, and
 * then follows with a check that the body is still inside the arena. A hit from another player
 * stores that attacker in HitByPlayer. This freezes steering, blocks the hand and tints the trail
 * until the body slows below CurrentSpeed, and a knock-out during that time sends the orbs to the
 * attacker. Level-indexed arrays set speed, joint limit, hand force and scale, and they are
 * applied again whenever the OrbsCollector levels up. Reset can restore only the part poses that
 * ApplyClub has recorded.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class Player : MonoBehaviour {
    
    [Header("Debug")]
    public bool ImmuneToKnockOut;
    public bool ImmuneToStun;
    public bool CanStop; // debug: lets to always stop player to be able to see knockout gizmos

    [Header("Leveling parameters")]
    public float[] LevelSpeed;
    public float[] LevelJointLinearLimit;
    public float[] LevelCharacterScale;
    public float[] LevelClubScale;
    public float[] LevelCameraScale;
    public float[] LevelHandForce;

    [Header("Grow animation parameters")]
    public AnimationCurve GrowAnimationCurve;
    public float GrowAnimationDuration;

    [Header("Trail parameters")]
    public Color TrailIdleColor = Color.white;
    public Color TrailStunColor = Color.red;

    [Header("Events")]
    public PlayerEvent onKnockedOut;
    public PlayerEvent onHit;
    public UnityEvent onGrow;

    [Header("Injections")]
    public GameInput Input;
    public Rigidbody Character;
    public Rolling CharacterRolling;
    public Rigidbody Club;
    public PlayerName Name;
    public CharacterHand Hand;
    public OrbsDispenser OrbsDispenser;

    public GameObject StunEffectPrefab;
    public GameObject HitEffectPrefab;
    public GameObject DirectionClip;

    public Transform RotationParent;

    [Header("Runtime")]
    public int CurrentLevel;
    public float CurrentSpeed;
    public float RotationSpeed = 1f;

    public bool IsKnockedOut;
    public Vector3 SpeedInput;
    /// <summary>
    /// Non-null while this player is stunned; it also names who gets this player's orbs if a
    /// knock-out happens before recovery.
    /// </summary>
    public Player HitByPlayer;

    public OrbsCollector OrbsCollector;

    /// <summary>
    /// Parallel lists filled by SaveParts: index i of each list belongs to the same rigidbody and
    /// holds its local pose at save time.
    /// </summary>
    List<Rigidbody> PartsRb = new List<Rigidbody>();
    List<Vector3> PartsPos = new List<Vector3>();
    List<Quaternion> PartsRot = new List<Quaternion>();
    bool IsBroken;

    GameObject StunFX = null;

    void Awake () {
        OrbsCollector = GetComponent<OrbsCollector>();
        // Each level-up from the collector runs Grow, which raises CurrentLevel by exactly one.
        OrbsCollector.onLevelUp.AddListener(Grow);
    }
    
    // Use this for initialization
    void Start () {
        // Events left unassigned in the inspector are created here, so the Invoke calls in Hit and
        // CheckKnockOut have a target.
        if(onKnockedOut == null) onKnockedOut = new PlayerEvent();
        if(onHit == null) onHit = new PlayerEvent();
        
        // Starts in the idle state (idle trail colour, hand unblocked) and applies the values of
        // the starting level at once, without the grow tween.
        SetHit(null);
        UpdateCurrentLevel(false);
    }
    
    float GetCurrentLevel(float[] values) {
        // Levels past the end reuse the last value: with LevelSpeed of length 3 and CurrentLevel
        // 5, the result is LevelSpeed[2].
        if(CurrentLevel >= values.Length) return values.Last();
        return values[CurrentLevel];
    }

    // triples of Rb, Pos, Rot
    void SaveParts() {
        // Each call appends without clearing, so the lists hold one entry per rigidbody for every
        // time this has run.
        foreach(var part in GetComponentsInChildren<Rigidbody>()) {
            PartsRb.Add(part);
            PartsPos.Add(part.transform.localPosition);
            PartsRot.Add(part.transform.localRotation);
        }
    }

    public void Hit(float strength, Player byPlayer, Vector3 hitPoint) {
        if(ImmuneToStun) return;

        var hitFX = Instantiate(HitEffectPrefab, hitPoint, Quaternion.identity, transform);
        // The effect size grows linearly with strength: a strength of 40 gives a uniform scale of
        // 2.
        float scale = strength / 20f;
        hitFX.transform.localScale = new Vector3(scale, scale, scale);

        // Only a hit on a player who is not already stunned creates an orb; further hits during a
        // stun only change who gets the credit.
        if(HitByPlayer == null) {
            OrbsDispenser.CreateOrb(byPlayer);
        }

        SetHit(byPlayer);

        onHit.Invoke(this);
    }

    void SetHit(Player byPlayer) {
        // A stun-immune player never records an attacker, so calls that clear the stun also do
        // nothing for it.
        if(ImmuneToStun) return;
        
        HitByPlayer = byPlayer;
        
        bool enable = byPlayer != null;
        // Rolling stops while stunned; UpdateVelocity sets it back to the movement speed once the
        // stun clears.
        if(enable) CharacterRolling.RotationSpeed = 0;

        var trail = Character.GetComponentInChildren<TrailRenderer>();
        if(trail != null) {
            trail.material.color = enable ? TrailStunColor : TrailIdleColor;
        }

        if(Hand != null) Hand.IsBlocked = enable;

        if(StunEffectPrefab != null) {
            // The StunFX checks keep repeated hits from stacking effects. The effect is placed at
            // the prefab's own position offset by the character's position and parented to the
            // character so it follows it.
            if(enable && StunFX == null) {
                Vector3 position = StunEffectPrefab.transform.position + GetPosition();
                StunFX = Instantiate(StunEffectPrefab, position, Quaternion.identity, Character.transform);
            }
            if(!enable && StunFX != null) {
                GameObject.Destroy(StunFX);
                StunFX = null;
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
        ReadInput();
    }

    public Vector3 GetPosition() {
        return Character.transform.position;
    }

    void OnDrawGizmos() {
        var position = GetPosition();
        Gizmos.color = Color.red;
        // Shows the current movement vector, clamped to half of CurrentSpeed, as a red line from
        // the character.
        Gizmos.DrawLine(position, position + Vector3.ClampMagnitude(SpeedInput, CurrentSpeed / 2f));
    }

    void ReadInput() {
        if(Input == null) return;
        if(IsKnockedOut) return;

        SetDirection(Input.Direction);
    } 

    public void SetDirection(Vector2 direction) {
        // Zero input is ignored unless CanStop is set, so releasing the stick keeps the player
        // moving in its last direction.
        if(!CanStop && direction.magnitude == 0) return;
        if(HitByPlayer != null) return;

        Vector3 dir = new Vector3(direction.x, 0, direction.y);
        // Normalizing keeps only the stick's angle, so the target length is always CurrentSpeed;
        // zero input stays zero.
        dir = dir.normalized * CurrentSpeed;

        dir.y = 0;

        // When both vectors are nonzero, the heading turns by at most RotationSpeed radians per
        // call and the length moves toward the new length. Starting from rest, or stopping, jumps
        // straight to dir.
        if(SpeedInput.magnitude > 0 && dir.magnitude > 0) {
            SpeedInput = Vector3.RotateTowards(SpeedInput, dir, RotationSpeed, CurrentSpeed);
        } else SpeedInput = dir;
        SpeedInput.y = 0;
    }

    void FixedUpdate() {
        // Velocity goes first because it may end the stun; the knock-out check then sees this
        // step's final state.
        UpdateVelocity();
        UpdateDirection();
        CheckKnockOut();
    }

    void CheckKnockOut() {
        if(IsKnockedOut) return;
        if(ImmuneToKnockOut) return;

        var arena = GameManager.Instance.Map.Arena;
        // With no arena the check falls through, so the player is knocked out.
        if(arena != null && arena.IsContain(Character.position)) return;

        IsKnockedOut = true;
        SpeedInput = Vector3.zero;
        onKnockedOut.Invoke(this);

        // Orbs go to the attacker only if the player is still stunned at the moment of the
        // knock-out.
        if(HitByPlayer != null) {
            OrbsDispenser.Dispense(HitByPlayer);
        }

        Debug.Log("Knocked out");
    }

    void UpdateDirection() {
        if(IsKnockedOut) return;
        // UpdateVelocity copies the vertical velocity into SpeedInput.y, so only x and z decide
        // whether there is a heading; LookRotation needs a nonzero vector.
        if(SpeedInput.x == 0 && SpeedInput.z == 0) return;

        var rotation = Quaternion.LookRotation(SpeedInput);
        Character.MoveRotation(rotation);
    }
    
    void UpdateVelocity() {
        // While stunned, physics moves the body freely. The stun ends once its speed falls below
        // CurrentSpeed: with CurrentSpeed 5, a speed of 4.9 clears it.
        if(HitByPlayer != null) {
            if(Character.velocity.magnitude < CurrentSpeed) {
                SetHit(null);
            }
            return;
        }

        if(IsKnockedOut) return;
        
        var vel = Character.velocity;
        // Carrying over the current vertical velocity lets gravity keep acting while the
        // horizontal velocity is overwritten each step.
        SpeedInput.y = vel.y; // add gravity
        if(!Character.isKinematic) {
            Character.velocity = SpeedInput;
        } else Character.MovePosition(Character.position + SpeedInput * Time.fixedDeltaTime);
        CharacterRolling.RotationSpeed = SpeedInput.magnitude;
    }
    

    // RUNTIME
    public void Break() { // remove all joints, add force on death
        // Removing the character's joint and every rigidbody constraint, with gravity on, lets all
        // parts fall apart. Trail, bond, hand, name, radial bar and direction clip are removed,
        // and a downward impulse of 16 on the y axis is applied to the character.
        var joint = Character.GetComponent<ConfigurableJoint>();
        if(joint != null) Destroy(joint);

        foreach(var part in GetComponentsInChildren<Rigidbody>()) {
            part.constraints = RigidbodyConstraints.None;
            part.useGravity = true;
        }

        var trail = Club.GetComponentInChildren<TrailRenderer>();
        if(trail != null) Destroy(trail);

        var bondfx = GetComponentInChildren<PlayerBond>();
        if(bondfx != null) Destroy(bondfx.gameObject);

        if(Hand != null) Destroy(Hand);
        if(Name != null) Destroy(Name);

        var radialBarPlayer = GetComponentInChildren<OrbsRadialBar>();
        if(radialBarPlayer != null) Destroy(radialBarPlayer.gameObject);

        if(DirectionClip != null) Destroy(DirectionClip);

        SpeedInput = Vector3.zero;

        Character.AddForce(new Vector3(0, -16f, 0), ForceMode.Impulse);
    }

    // full restore of hierarchy, used before starting a match
    public void Reset(Vector3 toPosition, Quaternion rotation) {
        // The root is moved and RotationParent turned, then each saved rigidbody gets its recorded
        // local pose back with no motion left.
        transform.position = toPosition;
        RotationParent.transform.rotation = rotation;

        for(int i = 0; i < PartsRb.Count; ++i) {
            var part = PartsRb[i];
            part.transform.localPosition = PartsPos[i];
            part.transform.localRotation = PartsRot[i];
            part.velocity = Vector3.zero;
            part.angularVelocity = Vector3.zero;
            // Has Unity recompute the inertia tensor from the part's current colliders.
            part.ResetInertiaTensor();
        }
        
        SpeedInput = Vector3.zero;
        IsKnockedOut = false;
        // Clears any stun left from the last match, including its effect, trail colour and hand
        // block.
        SetHit(null);
    }


    // Permanent things

    public void Grow() {
        ++CurrentLevel;
        // Level-ups tween the new scale, while Start and ApplyModificator apply it at once.
        UpdateCurrentLevel(true);
        onGrow.Invoke();
    }

    void UpdateCurrentLevel(bool useAnim) {
        CurrentSpeed = GetCurrentLevel(LevelSpeed);

        // The joint is optional here because Break destroys it.
        var joint = Character.GetComponent<ConfigurableJoint>();
        if(joint != null) {
            var limit = joint.linearLimit;
            limit.limit = GetCurrentLevel(LevelJointLinearLimit);
            joint.linearLimit = limit;
        }

        Hand.Force = GetCurrentLevel(LevelHandForce);

        GrowBody(Character, GetCurrentLevel(LevelCharacterScale), useAnim);
        GrowBody(Club, GetCurrentLevel(LevelClubScale), useAnim);
    }

    void GrowBody(Rigidbody body, float scaleValue, bool useAnim) {
        if(body == null) return;
        var scale = new Vector3(scaleValue, scaleValue, scaleValue);
        // The scale is uniform; it is either tweened by DOTween over GrowAnimationDuration using
        // the curve as easing, or set at once.
        if(useAnim) {
            body.transform.DOScale(scale, GrowAnimationDuration).SetEase(GrowAnimationCurve);
        } else body.transform.localScale = scale;
    }

    public void SetDefaultSkin() {

    }

    public float GetCameraScale() {
        return GetCurrentLevel(LevelCameraScale);
    }

    public void ApplyClub() {
        // Records the part poses for Reset, stops the character and club from colliding with each
        // other, applies the club skin's modifiers, then starts the hand swinging.
        SaveParts();
        Physics.IgnoreCollision(Character.GetComponent<Collider>(), Club.GetComponent<Collider>());
        // Needs a ClubSkin under the club; the PlayerModificator on the same object is optional.
        var modificator = Club.GetComponentInChildren<ClubSkin>().GetComponent<PlayerModificator>();
        if(modificator != null) {
            ApplyModificator(modificator);
        }

        Hand.StartSwinging();
    }

    void ApplyModificator(PlayerModificator modificator) {
        // The arrays are scaled in place, so every later level is affected and a second call
        // compounds. CurrentSpeed was already read from the array, so it is scaled separately:
        // MoveSpeedScale 1.2 turns LevelSpeed {5, 6} into {6, 7.2}.
        for(int k = 0; k < LevelSpeed.Length; ++k) {
            LevelSpeed[k] *= modificator.MoveSpeedScale;
        }
        CurrentSpeed *= modificator.MoveSpeedScale;

        RotationSpeed *= modificator.RotationSpeedScale;

        Club.mass *= modificator.ClubMassScale;
        Character.mass *= modificator.CharacterMassScale;

        // linearLimitSpring is a struct copy, so the scaled values only take effect once it is
        // written back.
        var limit = Character.GetComponent<ConfigurableJoint>().linearLimitSpring;
        limit.spring *= modificator.JointSpringLimitScale;
        limit.damper *= modificator.JointDamperLimitScale;
        Character.GetComponent<ConfigurableJoint>().linearLimitSpring = limit;

        for(int k = 0; k < LevelHandForce.Length; ++k) {
            LevelHandForce[k] *= modificator.HandRotationForceScale;
        }
        Hand.Force *= modificator.HandRotationForceScale;

        // The start level replaces the current level and is copied to the collector so both count
        // from it. Re-reading the scaled arrays then sets speed, limit, force and scale without a
        // tween.
        CurrentLevel = modificator.StartLevel;
        OrbsCollector.CurrentLevel = CurrentLevel;
        UpdateCurrentLevel(false);

        OrbsCollector.ApplyModificator(modificator.LevelUpScale);
    }

    public void EquipCharacterSkin(GameObject characterSkinPrefab) {      
        GetComponentInChildren<CharacterPhysics>().SetSkin(characterSkinPrefab);
    }

    public void EquipClubSkin(GameObject clubSkinPrefab) {
        GetComponentInChildren<ClubPhysics>().SetSkin(clubSkinPrefab);
    }
}
