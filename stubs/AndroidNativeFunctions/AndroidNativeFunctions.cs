// Stand-in for AndroidNativeFunctions: not an Android device, so no installed apps are found.
using System.Collections.Generic;

public static class AndroidNativeFunctions
{
    /// <summary>Package names of the installed apps.</summary>
    public static List<string> GetInstalledApps()
    {
        return new List<string>();
    }
}
