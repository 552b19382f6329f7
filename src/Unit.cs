/*
 * Drives one combat unit per frame: it walks with its NavMeshAgent, turns toward a target, strikes
 * it when in reach, regenerates while idle, and leashes non-heroes back to their start point. A
 * target is set by OnVisible (non-heroes spotting a hero), by TakeDamage (retaliation) and by
 * MoveToTarget, and cleared by MoveTo, the leash, death and UnitManager's unregister event. Damage
 * flows MakeDamage, then the target's TakeDamage, then SetHitpoints, ending in SetDead at zero.
 * Death runs a coroutine that sinks the body, raises the static OnUnitDead and destroys the
 * object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class Unit : MonoBehaviour
{
    /// <summary>
    /// Compared against a squared distance in Update, so the real reach is its square root, about
    /// 1.77 units.
    /// </summary>
    private const float DISTANCE_TO_TARGET_ATTACK = 3.15f;

    [Header("Unit Settings")]
    [SerializeField] private UnitBelong currentBelong = UnitBelong.Neutral;

    /// <summary>
    /// Seconds that must accumulate in MakeDamage before each strike.
    /// </summary>
    [SerializeField]  private float currentTimeAttack = 1.2f;
    /// <summary>
    /// Base regeneration interval in seconds, shortened by currentAdditionRessurectionTime in
    /// RessurectionHitpoints.
    /// </summary>
    [SerializeField]  private float currentRessurectionTime = 15.0f;

    [Header("Reference")]
    [SerializeField] private Slider pointerHitpointsBar;
    [SerializeField] private TriggerEvent pointerVisibleZone;

    [SerializeField] private TypeStats currentType;
    /// <summary>
    /// Enables idle regeneration of hit points and mana; Update runs it only while no target is
    /// set.
    /// </summary>
    [SerializeField] bool currentHitpointsManaRessurection = false;

    [SerializeField] private float currentAdditionRessurectionTime = 0;

    [Header("Sounds")]
    [SerializeField] private AudioClip clipAttack;
    [SerializeField] private AudioClip clipDeath;

    [Header("Effects")]
    [SerializeField] private GameObject effectBlood;

    private NavMeshAgent currentAgent;
    private Transform currentTarget;
    private UnitStats currentStats;
    private Animator currentAnimator;
    private BoxCollider currentCollider;
    /// <summary>
    /// Last destination given to the agent; Update re-paths only when the target has moved away
    /// from it, and OnDrawGizmos draws a line to it.
    /// </summary>
    private Vector3 currentTargetPoint;
    /// <summary>
    /// Position captured in Start; the leash in Update measures from it and sends the unit back
    /// there.
    /// </summary>
    private Vector3 currentPreviousPosition;
    
    /// <summary>
    /// Attack timer, zeroed on entering reach and after every strike.
    /// </summary>
    private float currentDelayAttack;
    /// <summary>
    /// Regeneration timer, zeroed by SetHitpoints and SetMana so any change restarts the wait.
    /// </summary>
    private float currentTime;

    /// <summary>
    /// Raised after the sinking animation finishes, just before the GameObject is destroyed; the
    /// empty default delegate lets it be invoked with no subscribers.
    /// </summary>
    public static UnityAction<Unit> OnUnitDead = (a) => { };

    private bool currentAttackTarget;
    private bool currentDead;

    public UnitStats stats
    {
        get { return this.currentStats; }
    }

    public UnitBelong belong
    {
        get { return this.currentBelong; }
    }

    public TypeStats type
    {
        get { return this.currentType; }
    }

    /// <summary>
    /// Subtracted from the regeneration interval: with the default 15 seconds, a value of 5 gives a
    /// tick every 10 seconds.
    /// </summary>
    public float additionRessurectionTime
    {
        set { this.currentAdditionRessurectionTime = value; }
    }

    public bool isDead
    {
        get { return currentDead; }
    }

    public UnityEngine.AI.NavMeshAgent navigationAgent
    {
        get { return currentAgent; }
    }

    public Transform target
    {
        get { return currentTarget; }
    }

    /// <summary>
    /// Each event starts as an empty delegate so Invoke works without subscribers; UIViewerHero
    /// hooks these for the hero.
    /// </summary>
    public UnityAction<float> OnChangeHitPoints = (a) => { };
    public UnityAction<float> OnChangeMana = (a) => { };
    public UnityAction<int> OnChangeLevel = (a) => { };

    /// <summary>
    /// Builds stats from the serialized type before setting the agent speed, so the speed comes
    /// from that type's base row.
    /// </summary>
    void Awake()
    {
        this.currentAnimator = this.transform.GetComponent<Animator>();
        this.currentAgent = this.transform.GetComponent<NavMeshAgent>();
        this.currentCollider = this.transform.GetComponent<BoxCollider>();

        if (this.pointerVisibleZone != null)
        {
            this.pointerVisibleZone.OnVisible += OnVisible;
        }

        UnitManager.current.OnUnitUnregister += OnUnitUnregister;
        this.currentStats = new UnitStats(this.currentType);

        this.currentAgent.speed = this.currentStats.speed;

        if (pointerHitpointsBar != null)
        {
            this.OnChangeHitPoints.Invoke(Mathf.Round(this.currentStats.hitPoints));
        }
    }

    void Start()
    {
        // Registering in Start, after every Awake in the scene has run, lets listeners that
        // subscribe in Awake, such as UIViewerHero, receive this unit.
        UnitManager.current.RegisterUnit(this);

        this.currentPreviousPosition = this.transform.position;
    }

    void Update()
    {
        if (currentDead) return;
        
		// Walking is shown once the agent's squared speed exceeds 0.1, that is above about 0.32
		// units per second.
		this.currentAnimator.SetBool("isWalk", currentAgent.velocity.sqrMagnitude > 0.1f);
        this.currentAnimator.SetBool("isAttack", this.currentAttackTarget);

        // Если есть цель для атаки - то выполнять ее
        if (currentTarget != null)
        {
            // Squared distance, to match the squared reach constant; the turn below rotates at
            // most 480 degrees per second.
            float distance = Mathf.Abs((currentTarget.position - transform.position).sqrMagnitude);

            // Плавный пово от вражескому юниту
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(currentTarget.position - transform.position), Time.deltaTime * 480);

            // Если цель находиться в зоне атаки - то атаковать ее
            if (distance < DISTANCE_TO_TARGET_ATTACK)
            {
                // Runs only on entering reach: stopping the path and zeroing the timer means the
                // first strike lands a full currentTimeAttack after contact.
                if (!currentAttackTarget)
                {
                    currentAgent.ResetPath();
                    currentAttackTarget = true;
                    currentDelayAttack = 0;
                }

                MakeDamage();
            }
            else
            {
                currentAttackTarget = false;
                // Re-path only when the target has left the last destination, instead of calling
                // SetDestination every frame.
                if (this.currentTargetPoint != this.currentTarget.position)
                {
                    MoveToTarget(this.currentTarget.position, this.currentTarget);
                }
            }
        }
        else
        {
            // Не нашлось цели - то остановить атаку
            if (currentAttackTarget) currentAttackTarget = false;
        }

        // Восстановление жизни и маны (после боя)
        if (currentHitpointsManaRessurection && currentTarget == null)
        {
            RessurectionHitpoints();
        }

        // Если вдруг зашли слишком далко в по сравнению с точкой патруля - то вернуться в точку патруля
        if (currentTarget != null && currentBelong != UnitBelong.Hero)
        {
            // Leash: a non-hero that has chased more than 10 units from its Start position drops
            // its target and walks back; heroes are exempt.
            float distance = Vector3.Distance(currentPreviousPosition ,transform.position);

            // слишком далеко
            if (distance > 10.0f)
            {
                this.currentTarget = null;
                MoveTo(currentPreviousPosition);
            }
        }
    }

    /// <summary>
    /// A plain move order clears any target, so Update stops chasing and attacking.
    /// </summary>
    public void MoveTo(Vector3 point)
    {
        this.currentTarget = null;
        this.currentTargetPoint = point;
        this.currentAgent.SetDestination(point);
    }

    /// <summary>
    /// Chase order: the target drives the attack logic in Update, and point is only the first
    /// destination.
    /// </summary>
    public void MoveToTarget(Vector3 point, Transform enemy)
    {
        this.currentTarget = enemy;
        this.currentTargetPoint = point;
        this.currentAgent.SetDestination(point);
    }

    /// <summary>
    /// SetHitpoints also restarts the regeneration timer; a non-null attacker becomes the target
    /// only if this unit is not already attacking, so a null attacker, as UnitSpell passes, never
    /// provokes retaliation.
    /// </summary>
    public void TakeDamage(float damage, Unit unitAttacked)
    {
        SetHitpoints(currentStats.hitPoints - damage);

        if (currentStats.hitPoints <= 0)
        {
            SetDead();
        }
        else
        { 
            // Если мы еще не атаковали - то защищаемся
            if (!currentAttackTarget)
            {
                // Защищаемся от нападавшего
                if (unitAttacked != null)
                {
                    this.currentTarget = unitAttacked.transform;
                }
            }
        }
    }

    /// <summary>
    /// Провести атаку выбранной цели
    /// </summary>
    public void MakeDamage()
    {
        // At 60 frames per second with the default 1.2 seconds, a strike lands on about the 73rd
        // frame after the timer was zeroed.
        currentDelayAttack += Time.deltaTime;

        // Подходящее время для нанесения удара
        if (currentDelayAttack > currentTimeAttack)
        {
            AudioManager.current.PlaySound(clipAttack);

            currentDelayAttack = 0;

            Unit unitForAttack = this.currentTarget.GetComponent<Unit>();
            // Uses the target's armor and level fields; a Paladin (damage 120, level 1) hitting an
            // Ogr (armor 3, level 1) deals 120 / 3 = 40.
            float damageForUnit = this.currentStats.CalculateDamage(unitForAttack.stats.armor, unitForAttack.stats.level);

            unitForAttack.TakeDamage(damageForUnit, this);
        }
    }

    /// <summary>
    /// Для ручного выставления смерти юнита
    /// </summary>
    public void SetManualDead()
    {
        // Unlike SetDead, this does not unregister from UnitManager, play the death sound or
        // disable the collider, and does not check whether the unit is already dead.
        currentDead = true;
        currentTarget = null;
        currentAttackTarget = false;

        this.currentAnimator.SetBool("isAttack", this.currentAttackTarget);
        this.currentAnimator.SetBool("isWalk", false);
        this.currentAnimator.SetBool("isDead", true);

        // Остановить дальнейщее движение
        this.currentAgent.enabled = false;

        if (pointerHitpointsBar != null) Destroy(pointerHitpointsBar.gameObject);

        StartCoroutine(Wait(3.5f, AnimationDeadComplete));
    }

    /// <summary>
    /// Выставить здоровье юнита
    /// </summary>
    /// <param name="value"></param>
    public void SetHitpoints(float value)
    {
        currentStats.hitPoints = value;

        // Listeners receive the value rounded to a whole number; the timer reset after it delays
        // the next regeneration tick by a full interval.
        this.OnChangeHitPoints.Invoke(Mathf.RoundToInt(currentStats.hitPoints));

        currentTime = 0;
    }

    /// <summary>
    /// Выставить ману
    /// </summary>
    /// <param name="value"></param>
    public void SetMana(int value)
    {
        // Same timer reset as SetHitpoints, so any change of mana restarts the regeneration wait.
        currentStats.mana = value;

        this.OnChangeMana.Invoke(currentStats.mana);

        currentTime = 0;
    }

    private void SetDead()
    {
        // The guard lets several lethal hits run the death sequence only once.
        if (!this.currentDead)
        {
            UnitManager.current.UnregisterUnit(this);

            AudioManager.current.PlaySound(clipDeath);

            this.currentDead = true;
            this.currentTarget = null;

            this.currentAttackTarget = false;
            this.currentAnimator.SetBool("isAttack", this.currentAttackTarget);
            this.currentAnimator.SetBool("isWalk", false);
            this.currentAnimator.SetBool("isDead", true);

            // With the collider off, physics triggers such as UnitSpell's no longer detect the
            // body.
            if (currentCollider)
            {
                currentCollider.enabled = false;
            }
                
            // Disabling the agent stops its movement, so the sinking coroutine can move the
            // transform directly.
            this.currentAgent.enabled = false;

            if (pointerHitpointsBar != null) Destroy(pointerHitpointsBar.gameObject);

            StartCoroutine(Wait(3.5f, AnimationDeadComplete));
        }
    }

    private void OnUnitUnregister(Unit unit)
    {
        // Drops the target when it is the unregistered unit, so Update does not keep chasing or
        // striking it.
        if (this.currentTarget != null)
        {
            if (this.currentTarget == unit.transform)
            {
                this.currentTarget = null;
            }
        }
    }

    private void RessurectionHitpoints()
    {
        this.currentTime += Time.deltaTime;

        // Every interval restores 5 health and 15 mana, each capped at its max; with the defaults
        // that is every 15 seconds.
        if (this.currentTime >= currentRessurectionTime - currentAdditionRessurectionTime)
        {
            currentTime = 0;

            // Heals only below the base maximum, then clamps: at 858 of 860, adding 5 gives 863,
            // which is cut back to 860.
            if (this.currentStats.hitPoints < this.currentStats.currentStatsData.HitPoints)
            {
                this.currentStats.hitPoints += 5;

                if (this.currentStats.hitPoints > this.currentStats.currentStatsData.HitPoints)
                {
                    this.currentStats.hitPoints = this.currentStats.currentStatsData.HitPoints;
                }

                this.OnChangeHitPoints.Invoke(this.currentStats.hitPoints);
            }

            // Types with base mana 0, such as Peasant or Ogr, skip mana regeneration entirely.
            if (currentStats.currentStatsData.Mana > 0)
            {

                if (this.currentStats.mana < this.currentStats.currentStatsData.Mana)
                {
                    this.currentStats.mana += 15;

                    if (this.currentStats.mana > this.currentStats.currentStatsData.Mana)
                    {
                        this.currentStats.mana = this.currentStats.currentStatsData.Mana;
                    }

                    this.OnChangeMana.Invoke(this.currentStats.mana);
                }
            }
            
            

        }
    }

    private void AnimationDeadComplete()
    {
        // OnUnitDead listeners run while the GameObject still exists, since Destroy takes effect
        // at the end of the frame.
        StopAllCoroutines();

        OnUnitDead.Invoke(this);

        // The manager outlives this unit, so its event lets go of it.
        UnitManager.current.OnUnitUnregister -= OnUnitUnregister;

        Destroy(gameObject);
    }

    private IEnumerator Wait(float delay, UnityAction action)
    {
        // The blood effect appears one unit above the unit's position as soon as the death
        // sequence starts.
        Instantiate(effectBlood, new Vector3(transform.position.x, transform.position.y + 1.0f, transform.position.z), Quaternion.identity);

        yield return new WaitForSeconds(delay);

        // Sinks 5 units at 1.25 units per second, about 4 seconds after the 3.5-second delay, and
        // stops within 0.1 of the end point.
        Vector3 endPosition = new Vector3(transform.position.x, transform.position.y - 5.0f, transform.position.z);

        while (Mathf.Abs((transform.position - endPosition).sqrMagnitude) > 0.01f)
        {
            transform.position = Vector3.MoveTowards(transform.position, endPosition, 1.25f * Time.deltaTime);

            yield return new WaitForEndOfFrame();
        }

        // With AnimationDeadComplete as the action, this raises OnUnitDead and destroys the unit
        // once the body has sunk.
        action.Invoke();
    }

    /// <summary>
    /// Заметили юнита
    /// </summary>
    /// <param name="isVisible">
    /// true - юнит в зоне видимости
    /// false - юнит покинул зону видимости
    /// </param>
    private void OnVisible(Transform unit, bool isVisible)
    {
        // Only a non-hero picks a target, the target must be a hero, and only while it has none; a
        // unit leaving the zone (isVisible false) changes nothing.
        if (currentDead) return;

        if (isVisible)
        {
            if (this.currentBelong != UnitBelong.Hero)
            {
                Unit comingUnit = unit.GetComponent<Unit>();
                if (this.currentTarget == null && comingUnit != null && comingUnit.belong == UnitBelong.Hero)
                {
                    this.currentTarget = unit;
                }
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;

        // The line stays on the last destination even after it has been reached.
        Gizmos.DrawLine(transform.position, this.currentTargetPoint);
    }
}
