/// <summary>
/// Hands out one shared T, created with new T() on the first Instance read and reused afterwards.
/// </summary>
public class BF_Singleton<T> where T : new()
{

    protected BF_Singleton() { }

    private static T _instance = default(T);

    public static T Instance
    {

        get
        {

            if (_instance == null)
            {

                _instance = new T();

            }

            return _instance;

        }

    }

}
