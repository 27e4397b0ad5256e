/*
 * Holds the player's level and experience as UniRx reactive properties, together with partner
 * stats and the nickname. Subclasses write the protected IntReactiveProperty fields, and outside
 * code subscribes through read-only views that are made lazily and then reused.
 */
using UniRx;

public class IUserData
{
    public int totalPlayerExp;
    public bool isPlayerMaxLevelMaxExp;

    public int partnerLevel;
    public int partnerExp;
    public int maxPartnerExp;
    public bool isPartnerMaxLevel;

    public int fishPointForLength;

    public string nickName = string.Empty;

    /// <summary>
    /// Level starts at 1; experience and max experience start at 0.
    /// </summary>
    protected readonly IntReactiveProperty _playerLevel = new IntReactiveProperty(1);
    /// <summary>
    /// The read-only wrapper is created on first get, and repeated reads share that one instance.
    /// </summary>
    private ReadOnlyReactiveProperty<int> _playerLevelView;
    public ReadOnlyReactiveProperty<int> PlayerLevel { get { return _playerLevelView ?? (_playerLevelView = _playerLevel.ToReadOnlyReactiveProperty()); } }

    protected readonly IntReactiveProperty _playerExp = new IntReactiveProperty(0);
    private ReadOnlyReactiveProperty<int> _playerExpView;
    public ReadOnlyReactiveProperty<int> PlayerExp { get { return _playerExpView ?? (_playerExpView = _playerExp.ToReadOnlyReactiveProperty()); } }

    protected readonly IntReactiveProperty _playerMaxExp = new IntReactiveProperty(0);
    private ReadOnlyReactiveProperty<int> _playerMaxExpView;
    public ReadOnlyReactiveProperty<int> PlayerMaxExp { get { return _playerMaxExpView ?? (_playerMaxExpView = _playerMaxExp.ToReadOnlyReactiveProperty()); } }

    public string partnerName = "partner";

    public void SetUserNickName(string _nickName = "guest")
    {
        nickName = _nickName;
    }

    /// <summary>
    /// True only for an exactly empty name. The field starts empty and SetUserNickName defaults to
    /// "guest", but a null name would make Equals throw.
    /// </summary>
    public bool IsEmptyNickName()
    {
        if (nickName.Equals(string.Empty))
            return true;

        return false;
    }
}
