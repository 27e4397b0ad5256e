/*
 * Plain holder for a device codename, incremental and release strings, and an SDK number.
 */
using BaseFrame;
using UnityEngine;

public class DeviceInfo
{
    public string CODENAME;
    public string INCREMENTAL;
    public string RELEASE;
    public int SDK;
}
