/// <summary>
/// Player prefs conversion testclass
/// </summary>
class TestInfo
{
    /// <summary>
    /// some id
    /// </summary>
    public int id;
    /// <summary>
    /// some name
    /// </summary>
    public string name;
    /// <summary>
    /// some gold
    /// </summary>
    public int gold;
}
