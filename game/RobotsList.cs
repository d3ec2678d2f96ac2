using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The robot prefabs set in the scene. The statics outlive scene loads and are refilled in Awake.
/// </summary>
public class RobotsList : MonoBehaviour
{
    public static List<Robot> list = new List<Robot>();
    public static Dictionary<int, Robot> Robots = new Dictionary<int, Robot>();

    public List<Robot> robots;

    void Awake()
    {
        list.Clear();
        Robots.Clear();
        foreach (Robot robot in robots)
        {
            list.Add(robot);
            if (!Robots.ContainsKey(robot.prefabID))
            {
                Robots.Add(robot.prefabID, robot);
            }
        }
    }
}
