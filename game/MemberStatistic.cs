/// <summary>
/// Holds one object's kill and death counts together with that object.
/// </summary>
public class MemberStatistic
{
    public ObjectBase Member { get; private set; }

    public int kills{get; set;}
    public int deaths{get;set;}

    public MemberStatistic(ObjectBase member)
    {
        Member = member;
    }
}
