using UnityEngine;

public class WeaponStability : MonoBehaviour
{
    private Vector3 StabilityPos;
    private int stabilityFactor;
    // Use this for initialization
    void Start()
    {
        stabilityFactor = WeaponsManager.Instance.SelectedWeapon.Stability;
    }

    // Update is called once per frame
    void Update()
    {
        // Sway shrinks as Stability grows.
        StabilityPos.x = Mathf.Sin(Time.time * 2) / (stabilityFactor / 20f);
        StabilityPos.y = Mathf.Sin(Time.time * 1.3f) * 0.5f / (stabilityFactor / 20f);

        transform.localRotation = Quaternion.Euler(StabilityPos);
    }
}
