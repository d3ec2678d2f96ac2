using System;
using UnityEngine;

/// <summary>
/// Task of the quest.
/// The quest includes a list of tasks.
/// </summary>
[Serializable]
public class Task : QuestBase
{
    public int number;
    
    public Task(string name, int number)
        : base(name)
    {
        this.number = number;
    }
}
