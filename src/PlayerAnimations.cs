/*
 * Eases the tagged weapon each frame between its resting pose and a reload pose. Reload switches
 * to the reload pose, then switches back after the selected weapon's reload time.
 */
using UnityEngine;

public class PlayerAnimations : MonoBehaviour {

    GameObject Weapon;
    WeaponsManager WeaponsMngr;

    float CameraMoveSmooth = 8f;

    Vector3 DefaultPos;
    Vector3 DefaultRot;

    bool TweenToReloadPos = false;
    Vector3 ReloadPos;
    Vector3 ReloadRot;

	// Use this for initialization
	void Start () {
        WeaponsMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<WeaponsManager>();

        Weapon = GameObject.FindGameObjectWithTag("Weapon");
        DefaultPos = Weapon.transform.localPosition;
        DefaultRot = Weapon.transform.localRotation.eulerAngles;

        ReloadPos = new Vector3(DefaultPos.x + 0.04f, DefaultPos.y, DefaultPos.z - 0.42f);
        // These are Euler angles, so z + 345 gives the same tilt as z - 15.
        ReloadRot = new Vector3(DefaultRot.x + 6.7f, DefaultRot.y - 28f, DefaultRot.z + 345f);
	}
	
	// Update is called once per frame
	void Update () {
        if (TweenToReloadPos)
        {
            // Each frame covers a fraction deltaTime * 8 of the remaining gap, about 13% at 60
            // frames per second. The pose therefore settles smoothly instead of moving at a fixed
            // speed.
            Weapon.transform.localRotation = Quaternion.Lerp(Weapon.transform.localRotation, Quaternion.Euler(ReloadRot), Time.deltaTime * CameraMoveSmooth);
            Weapon.transform.localPosition = Vector3.Lerp(Weapon.transform.localPosition, ReloadPos, Time.deltaTime * CameraMoveSmooth);
        }
        else
        {
            Weapon.transform.localRotation = Quaternion.Lerp(Weapon.transform.localRotation, Quaternion.Euler(DefaultRot), Time.deltaTime * CameraMoveSmooth);
            Weapon.transform.localPosition = Vector3.Lerp(Weapon.transform.localPosition, DefaultPos, Time.deltaTime * CameraMoveSmooth);
        }
	}

    public void Reload()
    {
        TweenToReloadPos = true;
        // A second Reload before this fires schedules another ToNormal.
        Invoke("ToNormal", WeaponsMngr.SelectedWeapon.ReloadTime);
    }

    public void ToNormal()
    {
        TweenToReloadPos = false;
    }
}
