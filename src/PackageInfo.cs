/*
 * Plain data holder for an installed package: install and update times, name and version details.
 */
using UnityEngine;
public class PackageInfo
{
    public long    firstInstallTime;
    public long    lastUpdateTime;
    public string  packageName;
    public int     versionCode;
    public string  versionName;

}
