using UnityEngine;

/// <summary>
/// Fields are assigned in the editor and read by Dogde, ShotgunShot and RedHoodExtra.
/// </summary>
public class RedHood : Player {
    public GameObject shotgunBulletPrefab;

    public AnimationCurve dogdeCurve;
    public TrailRenderer dogdeTrail;

    public GameObject scytheTrail;
}
