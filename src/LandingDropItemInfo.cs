/// <summary>
/// Pairs a dropped item's index with its count, both set by the constructor.
/// </summary>
public class LandingDropItemInfo
{
    public int                  dropItemIndex;
    public int                  dropItemCount;

    public LandingDropItemInfo(int _index, int _count)
    {
        dropItemIndex               = _index;
        dropItemCount               = _count;
    }
}
