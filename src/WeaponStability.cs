/*
 * Sways the weapon each frame with two sine waves divided by the selected weapon's stability over
 * 20, so higher stability gives smaller sway.
 */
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
        // Stability 40 halves the base sway, 10 doubles it.
        StabilityPos.x = Mathf.Sin(Time.time * 2) / (stabilityFactor / 20f);
        // The y sway is slower than the x sway and half as tall.
        StabilityPos.y = Mathf.Sin(Time.time * 1.3f) * 0.5f / (stabilityFactor / 20f);

        transform.localRotation = Quaternion.Euler(StabilityPos);
    }
}
