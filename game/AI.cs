/*
 * Drives a computer-controlled robot in a capture-the-flag match by choosing a Target (waypoint,
 * flag, flag point or enemy robot) and steering a NavMeshAgent toward it. Global flag events and
 * the robot's own events rewrite Target as flags change hands. A per-frame coroutine keeps agent
 * speed in step with the robot, re-picks a target every second, re-aims the agent and scans for
 * nearby enemies every updateFrequency seconds, and tries the main ability every ten seconds.
 * Nothing in that loop runs until Start sets enableAI, even though OnEnable has already started
 * the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class AI : MonoBehaviour
{
    /// <summary>
    /// Filled on first access, so Awake can reach the Robot component before anything else has
    /// cached it.
    /// </summary>
    private Robot _robot;
    public Robot robot
    {
        get
        {
            if (_robot == null)
            {
                _robot = GetComponent<Robot>();
            }
            return _robot;
        }
    }

    /// <summary>
    /// These and the two flag properties below are written only as a side effect of FindEnemyFlag.
    /// </summary>
    public FlagPoint flagPointOwn
    {
        get; private set;
    }
    public FlagPoint flagPointEnemy
    {
        get; private set;
    }

    public Flag flagOwn
    {
        get; private set;
    }
    public Flag flagEnemy
    {
        get; private set;
    }
    public NavMeshAgent agent
    {
        get; private set;
    }

    /// <summary>
    /// Whatever the robot is heading for; null makes UpdateTarget choose a new goal.
    /// </summary>
    public ObjectBase Target
    {
        get; set;
    }

    /// <summary>
    /// Seconds between destination refreshes and proximity checks; the coroutine reads it when it
    /// resets its countdown.
    /// </summary>
    public float updateFrequency = 0.5f;

    public bool enableAI
    {
        get; private set;
    }

    /// <summary>
    /// Both handlers on OnFailGetFlag run in subscription order: the proximity check first, then
    /// retargeting to the enemy flag.
    /// </summary>
    private void Awake()
    {
        EventsContainer.OnPickUpFlag += UpdatePickUpFlagEvent;
        EventsContainer.OnDropFlag += UpdateDropFlagEvent;
        EventsContainer.OnSetFlagToFlagPoint += UpdateSetFlagToPointEvent;

        robot.OnFindFlag += GetFlag;
        robot.OnFailGetFlag += CheckObjects;
        robot.OnFailGetFlag += UpdateFailGetFlagEvent;
        robot.OnDestroyed += () => { Target = null; };
    }

    /// <summary>
    /// Percent chance, from 1 to 100, that CheckObjects self-destructs when an enemy is in range
    /// but not in the inner radius.
    /// </summary>
    public float Agressive
    {
        get; private set;
    }
    private float agressiveMin = 5;
    private float agressiveMax = 9;

    public float agressiveFactor = 1;
    protected void Start()
    {
        SetAgressive();
        EnableAI();
    }

    public void SetAgressive()
    {
        // The float overload of Random.Range is used, so with factor 1 the value falls anywhere
        // from 5 to 9, e.g. 7.3.
        Agressive = Random.Range(agressiveMin, agressiveMax) * agressiveFactor;
    }

    public void EnableAI()
    {
        enableAI = true;
    }

    /// <summary>
    /// Sending the agent to its own position halts it; this only happens while the component is
    /// active and enabled.
    /// </summary>
    public void DisableAI()
    {
        enableAI = false;
        if (isActiveAndEnabled)
        {
            agent.SetDestination(transform.position);
        }
    }

    /// <summary>
    /// The static events would otherwise keep calling handlers on a destroyed object; the robot's
    /// own events die with it.
    /// </summary>
    private void OnDestroy()
    {
        EventsContainer.OnPickUpFlag -= UpdatePickUpFlagEvent;
        EventsContainer.OnDropFlag -= UpdateDropFlagEvent;
        EventsContainer.OnSetFlagToFlagPoint -= UpdateSetFlagToPointEvent;
    }

    private void GetFlag(Flag flag)
    {
        print("ai move to flag");
        Target = null;
        robot.MoveToFlag();
    }

    private void UpdateFailGetFlagEvent()
    {
        MoveToFlag(FindEnemyFlag());
    }

    private void UpdatePickUpFlagEvent(ObjectBase obj, Flag flag)
    {
        if (!gameObject.activeSelf) { return; }

        // This robot grabbed a flag: 30% chance to fire the ability, then head for its own flag
        // point.
        if (obj == robot)
        {
            UseAbility(30);
            ReturnFlagOnPoint(flagPointOwn);
        }
        else
        {
            // A robot already carrying a flag ignores what others pick up.
            if (robot.gettedFlag != null) { return; }
            if (obj.ObjectTeam != robot.ObjectTeam)
            {
                if (flag.ObjectTeam == robot.ObjectTeam)
                {
                    // Switches only to a closer enemy carrier of our flag; e.g. current target 12
                    // units away and new carrier 8 away means the carrier becomes Target.
                    float currentDistance = 0;
                    if(Target != null)
                    {
                        currentDistance = (Target.transform.position - transform.position).magnitude;
                    }
                    float targetDistance = (obj.transform.position - transform.position).magnitude;

                    if (Target == null || targetDistance < currentDistance)
                    {
                        Target = obj;
                        UseAbility();
                    }
                }
            }
            else
            {
                // A teammate took the enemy flag, so hunt the nearest enemy robot, or keep the old
                // target if none is left.
                if (flag.ObjectTeam != robot.ObjectTeam)
                {
                    Robot nearestEnemy = FindNearestEnemy();
                    if (nearestEnemy != null)
                    {
                        print("ai find nearest enemy");
                        Target = nearestEnemy;
                    }
                }
            }
        }
    }
    private void UpdateDropFlagEvent(ObjectBase obj, Flag flag)
    {
    }
    private void UpdateSetFlagToPointEvent(FlagPoint flagPoint, ObjectBase owner)
    {
        // After this robot delivers to its own point while its own flag is home, it goes back for
        // the enemy flag.
        if (owner == robot)
        {
            if (flagPoint.ObjectTeam == robot.ObjectTeam && flagPoint.flag != null)
            {
                MoveToFlag(FindEnemyFlag());
            }
        }
    }

    /// <summary>
    /// Fetches or adds the agent before the coroutine and UpdateTarget need it.
    /// </summary>
    private void OnEnable()
    {
        agent = GetComponent<NavMeshAgent>();

        if (agent == null)
        {
            agent = gameObject.AddComponent<NavMeshAgent>();
        }

        agent.speed = robot.move.MoveSpeed;

        StartCoroutine(AIUpdateTimer());

        UpdateTarget();
    }
    Waypoint FindRandomWaypoint()
    {
        Waypoint[] pWaypoints = FindObjectsOfType<Waypoint>();
        List<Waypoint> waypoints = new List<Waypoint>();
        foreach (Waypoint item in pWaypoints)
        {
            if (item.ObjectTeam == robot.ObjectTeam)
            {
                waypoints.Add(item);
            }
        }
        // The int overload excludes the upper bound, so any index from 0 to Count-1 can be chosen;
        // with no waypoint of this team the lookup throws.
        int rand = Random.Range(0, waypoints.Count);
        return waypoints[rand];
    }

    /// <summary>
    /// Scans all flag points and flags and sorts them into own and enemy; with several per side the
    /// last one found wins.
    /// </summary>
    Flag FindEnemyFlag()
    {
        FlagPoint[] pFlagPoints = GameController.Instance.flagPoints;
        Flag[] pFlags = FindObjectsOfType<Flag>();

        foreach (FlagPoint item in pFlagPoints)
        {
            if (item.ObjectTeam == robot.ObjectTeam)
            {
                flagPointOwn = item;
            }
            else
            {
                flagPointEnemy = item;
            }
        }

        foreach (Flag item in pFlags)
        {
            if (item.ObjectTeam == robot.ObjectTeam)
            {
                flagOwn = item;
            }
            else
            {
                flagEnemy = item;
            }
        }
        return flagEnemy;
    }

    Robot FindNearestEnemy()
    {
        Robot enemyRobot = null;
        float minDist = float.MaxValue;
        foreach (MemberStatistic member in GameController.members.Values)
        {
            // The exact type is compared, so subclasses of Robot are skipped; returns null when no
            // active enemy robot exists.
            if(member.Member.GetType() != typeof(Robot)) { continue; }
            Robot item = (Robot)member.Member;
            if (!item.gameObject.activeSelf) { continue; }

            if (item.ObjectTeam != robot.ObjectTeam)
            {
                float dist = (transform.position - item.transform.position).magnitude;
                if (dist < minDist)
                {
                    minDist = dist;
                    enemyRobot = item;
                }
            }
        }
        return enemyRobot;
    }

    void MoveToFlag(Flag flag)
    {
        Target = flag;
    }

    void MoveToWaypoint(Waypoint point)
    {
        Target = point;
    }

    void ReturnFlagOnPoint(FlagPoint flagPoint)
    {
        Target = flagPoint;
        UseAbility();
    }

    void Suicide()
    {
        robot.Suicide();
    }
    /// <summary>
    /// A call with no argument binds to the parameterless overload above, so Suicide() always
    /// fires.
    /// </summary>
    void Suicide(float chance = 100)
    {
        if (Luck(chance))
        {
            robot.Suicide();
        }
    }
    void UseAbility()
    {
        robot.ability.UseMainAbility();
    }
    void UseAbility(float chance)
    {
        if (Luck(chance))
        {
            robot.ability.UseMainAbility();
        }
    }

    /// <summary>
    /// Clamps chance to 1..100, then rolls an int from 1 to 99; chance 50 succeeds on rolls 1 to
    /// 50, and chance 100 always succeeds.
    /// </summary>
    bool Luck(float chance)
    {
        if (chance > 100) { chance = 100; }
        else if (chance < 1) { chance = 1; }
        return Random.Range(1, 100) <= chance;
    }

    bool isMyTeamFlag(Flag flag)
    {
        return flag.ObjectTeam == robot.ObjectTeam;
    }
    /// <summary>
    /// False when nobody holds the flag.
    /// </summary>
    bool ownerIsMyTeam(Flag flag)
    {
        return flag.owner != null && flag.owner.ObjectTeam == robot.ObjectTeam;
    }

    /// <summary>
    /// Reaching the target waypoint starts the next leg: the enemy flag unless a teammate already
    /// holds it, otherwise the nearest enemy.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        ObjectBase obj = col.transform.root.GetComponent<ObjectBase>();

        if (obj != null && obj.GetType() == typeof(Waypoint))
        {
            Waypoint point = (Waypoint)obj;
            if (point == Target)
            {
                Flag flag = FindEnemyFlag();
                if (!ownerIsMyTeam(flag))
                {
                    MoveToFlag(flag);
                }
                else
                {
                    Target = FindNearestEnemy();
                }
            }
        }
    }

    /// <summary>
    /// Runs on every timer tick and on a failed flag grab, and only does anything while this robot
    /// carries no flag.
    /// </summary>
    void CheckObjects()
    {
        foreach(KeyValuePair<uint, MemberStatistic> member in GameController.members)
        {
            ObjectBase item = member.Value.Member;
            if (!item.gameObject.activeSelf) { continue; }

            if (item.ObjectTeam != robot.ObjectTeam && robot.gettedFlag == null)
            {
                float distance = Vector3.Distance(transform.position, item.transform.position);
                if (distance < robot.weapon.DamageRadius)
                {
                    // Inside the effective fraction of the blast radius it self-destructs
                    // unconditionally.
                    if(distance <= robot.weapon.DamageRadius * Bomb.effectiveRadiusPercent)
                    {
                        Suicide();
                    }
                    else
                    {
                        // In the outer ring, an enemy flag carrier as Target gets the ability
                        // instead; otherwise self-destruct is rolled with Agressive percent.
                        if(Target != null && Target.GetType() == typeof(Robot) && ((Robot)Target).gettedFlag != null)
                        {
                            UseAbility();
                        }
                        else
                        {
                            Suicide(Agressive);
                        }
                    }
                    
                }
            }
        }
    }

    /// <summary>
    /// Keeps any existing target; otherwise compares the enemy flag with one random friendly
    /// waypoint.
    /// </summary>
    void UpdateTarget()
    {
        if(Target != null) { return; }

        Waypoint randomWaypoint = FindRandomWaypoint();
        if (flagEnemy == null) { flagEnemy = FindEnemyFlag(); }

        float distanceToFlag = (transform.position - flagEnemy.transform.position).magnitude;
        float distanceToWaypoint = (transform.position - randomWaypoint.transform.position).magnitude;

        // E.g. flag 30 units away and waypoint 20 away means the robot detours to the waypoint
        // first; at or under that, it goes for the flag.
        if (distanceToFlag > distanceToWaypoint)
        {
            MoveToWaypoint(randomWaypoint);
        }
        else
        {
            if (!ownerIsMyTeam(flagEnemy))
            {
                MoveToFlag(flagEnemy);
            }
            else
            {
                Target = FindNearestEnemy();
            }
        }
    }

    IEnumerator AIUpdateTimer()
    {
        // Three independent countdowns, each reduced by frame time only while the AI is enabled,
        // so they pause when it is disabled.
        float time = updateFrequency;
        float abilTime = 10;
        float checkTargetDelay = 1f;

        while (true)
        {
            if (enableAI)
            {
                // Zero speed stops the agent while movement is blocked, without dropping its
                // destination.
                if (robot.move.Movement.canMove)
                {
                    agent.speed = robot.move.MoveSpeed;
                }
                else
                {
                    agent.speed = 0;
                }

                if (checkTargetDelay <= 0)
                {
                    UpdateTarget();
                    checkTargetDelay = 1;
                }

                // With updateFrequency 0.5 the agent is re-aimed about twice a second, roughly
                // every 30 frames at 60 fps.
                if (time <= 0)
                {
                    time = updateFrequency;

                    if (Target != null)
                    {
                        agent.SetDestination(Target.transform.position);
                    }
                    CheckObjects();
                }

                if(abilTime <= 0)
                {
                    // Every ten seconds there is a 50% chance to use the main ability.
                    UseAbility(50);
                    abilTime = 10;
                }

                time -= Time.deltaTime;
                abilTime -= Time.deltaTime;
                checkTargetDelay -= Time.deltaTime;
            }
            yield return null;
        }
    }
}
