using UnityEngine;

public class WeaponStability : MonoBehaviour
{
    int stabilityFactor;

    Vector3 StabilityPos = new Vector3();
	
	void Start ()
    {
        stabilityFactor = WeaponsManager.Instance.SelectedWeapon.Stability;
    }
	
	void Update ()
    {
        // Integer division: Stability below 20 gives a divisor of 0 and an infinite sway; 40
        // halves the base sway.
        StabilityPos.x = Mathf.Sin(Time.time * 2) / (stabilityFactor / 20);
        StabilityPos.y = Mathf.Sin(Time.time * 1.3f) * 0.5f / (stabilityFactor / 20);

        transform.localRotation = Quaternion.Euler(StabilityPos);
    }
}
