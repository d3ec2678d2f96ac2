/*
 * Shared fields for quests and their tasks: name, texts and a State that starts as Deactive; the
 * states are numbered from 1, so default(State) matches no named state.
 */
using System;

/// <summary>
/// Base class
/// </summary> 
[Serializable]
public abstract class QuestBase
{
	public enum State
	{
        Active = 1,
        Deactive = 2,
        Complete = 3,
    }

    public string name = string.Empty;
    public string text = string.Empty;
    public string desc = string.Empty;
    public string completeText = string.Empty;
    public State state = State.Deactive;
	
    /// <summary>
    /// Конструктор.
    /// </summary>
    /// <param name="name"></param>
    public QuestBase(string name)
    {
        this.name = name;
        state = State.Deactive;
    }
}
