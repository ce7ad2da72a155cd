/*
 * Plain data holder for device build details: three strings and an integer SDK level.
 */
using UnityEngine;
public class DeviceInfo
{
    public string CODENAME;
    public string INCREMENTAL;
    public string RELEASE;
    public int   SDK;

}
