/// <summary>
/// Holds one shot hit on a citizen: the body, back and headshot flags, and distance for sorting.
/// </summary>
internal class HitData
{
    public bool IsBack;
    public bool IsHeadShot;
    public Citizen Cit;
    public float Distance;

    public HitData()
    {
    }

    public HitData(Citizen cit, bool isBack, float distance, bool isHeadshot)
    {
        Cit = cit;
        IsBack = isBack;
        Distance = distance;
        IsHeadShot = isHeadshot;
    }
}
