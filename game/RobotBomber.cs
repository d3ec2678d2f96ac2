/*
 * A Robot subclass that adds no members of its own.
 */
using UnityEngine;


public class RobotBomber : Robot
{

}
