using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class Quest : QuestBase
{
    /// <summary>
    /// unique id
    /// </summary>
    public int id;
    public List<Task> tasks = new List<Task>();

    public Quest(string name)
        : base(name)
    {
        state = State.Deactive;
    }

    public Task GetTask(string name)
    {
        foreach (var task in tasks)
        {
            if (task.name == name)
            {
                return task;
            }
        }
        return null;
    }

    /// <summary>
    /// Найти номер последнего выполненого задания (только в том случае, 
    /// если все задания, начиная с первого, выполнены).
    /// </summary>
    /// <returns></returns>
    public Task GetLastCompleteTask()
    {
        // Task numbers start at 1, so when nothing is complete GetTaskByNum(0) returns null.
        int lastTaskNum = 0;

        // Walks the run of Complete tasks from task 1. If tasks 1 and 3 are complete, this
        // returns task 1.
        var next = GetTaskByNum(lastTaskNum + 1);
        while (next != null && next.state == State.Complete)
        {
            lastTaskNum++;
            next = GetTaskByNum(lastTaskNum + 1);
        }
        return GetTaskByNum(lastTaskNum);
    }

    /// <summary>
    /// Получить следующее невыполненное задание (Вычислить).
    /// </summary>
    /// <returns></returns>
    public Task GetNextTask()
    {
        var lastTask = GetLastCompleteTask();

        if (lastTask == null)
            return GetTaskByNum(1);

        // Returns null once the last task is complete.
        return GetTaskByNum(lastTask.number + 1);
    }

    /// <summary>
    /// Получить задание по номеру.
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public Task GetTaskByNum(int num)
    {
        foreach (var task in tasks)
        {
            if (task.number == num)
            {
                return task;
            }
        }
        return null;
    }

    public Task GetActiveTask()
    {
        foreach (var task in tasks)
        {
            if (task.state == State.Active)
            {
                return task;
            }
        }
        return null;
    }

    public void SetTaskIsActive(Task task)
    {
        // GetTask matches by name, but the loop below compares references. Only the passed
        // instance becomes Active.
        if (GetTask(task.name) == null)
        {
            return;
        }

        foreach (var tsk in tasks)
        {
            if (tsk == task)
            {
                tsk.state = State.Active;
            }
            else
            {
                // Tasks numbered below it become Complete and the rest become Deactive. Activating
                // task 2 of 4 gives Complete, Active, Deactive, Deactive.
                if (tsk.number < task.number)
                {
                    tsk.state = State.Complete;
                }
                else
                {
                    tsk.state = State.Deactive;
                }
            }
        }
    }

    public Task AddNewTask(string name)
    {
        // Numbers are 1-based positions in the order tasks are added.
        var number = tasks.Count + 1;
        var task = new Task(name, number);

        tasks.Add(task);
        return task;
    }
}
