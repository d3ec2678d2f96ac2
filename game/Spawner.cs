using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawn points of both teams and the queue of objects waiting to come back.
/// </summary>
public class Spawner : MonoBehaviour
{
    public static Spawner Instance;

    public Transform[] spawnPointsBlue;
    public Transform[] spawnPointsRed;

    /// <summary>
    /// Seconds a point stays busy after something spawned on it.
    /// </summary>
    public float busyTime = 3f;

    private Dictionary<Transform, float> busyPoints = new Dictionary<Transform, float>();
    /// <summary>
    /// The queue: each object waiting to come back, and whether it comes back at a team point.
    /// </summary>
    private Dictionary<ObjectToRespawn, bool> toRespawn = new Dictionary<ObjectToRespawn, bool>();

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// A random point of the team that is not busy; when all are busy, any point of the team.
    /// </summary>
    public static Transform GetRandomSpawnPointFromTeam(Team team)
    {
        Transform[] points = team == Team.Team_blue ? Instance.spawnPointsBlue : Instance.spawnPointsRed;
        List<Transform> free = new List<Transform>();
        foreach (Transform point in points)
        {
            if (!Instance.busyPoints.ContainsKey(point))
                free.Add(point);
        }
        if (free.Count == 0)
            free.AddRange(points);
        return free[Random.Range(0, free.Count)];
    }

    public void SetPointIsTemporalyBusy(Transform point)
    {
        busyPoints[point] = busyTime;
    }

    /// <summary>
    /// Queues obj to come back after time seconds, or at once when immediately is set, at a free
    /// spawn point of its team when atTeamSpawnPoint is set, else where it is.
    /// </summary>
    public void RespawnObject(ObjectBase obj, float time, bool immediately, bool atTeamSpawnPoint)
    {
        ObjectToRespawn resp = new ObjectToRespawn(obj, immediately ? 0f : time);
        toRespawn.Add(resp, atTeamSpawnPoint);
        EventsContainer.CallAddObjectToRespawn(resp);
    }

    void Update()
    {
        List<Transform> points = new List<Transform>(busyPoints.Keys);
        foreach (Transform point in points)
        {
            busyPoints[point] -= Time.deltaTime;
            if (busyPoints[point] <= 0f)
                busyPoints.Remove(point);
        }

        foreach (ObjectToRespawn resp in new List<ObjectToRespawn>(toRespawn.Keys))
        {
            resp.UpdateTime(resp.TimeLeft - Time.deltaTime);
            if (resp.TimeLeft > 0f)
                continue;

            resp.UpdateTime(0f);
            bool atTeamPoint = toRespawn[resp];
            toRespawn.Remove(resp);
            if (resp.Obj == null)
                continue;

            if (atTeamPoint)
            {
                Transform point = GetRandomSpawnPointFromTeam(resp.Obj.ObjectTeam);
                SetPointIsTemporalyBusy(point);
                ObjectController.EnableObject(resp.Obj, point.position, point.rotation);
            }
            else
            {
                ObjectController.EnableObject(resp.Obj, resp.Obj.transform.position, resp.Obj.transform.rotation);
            }
        }
    }
}
