using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// Fires a ray from this transform, damages only the nearest citizen hit, then alarms every citizen
/// and target.
/// </summary>
public class PlayerShooting : MonoBehaviour
{
    public PlayScreenController PlayScreenCtrl;

    public PlayerAnimations PlayerAnimController;

    int damagePerShot = 20;                  // The damage inflicted by each bullet.
    float timeBetweenBullets = 0.3f;        // The time between each shot.
    float range = 100000f;                      // The distance the gun can fire.

    float timer;                                    // A timer to determine when to fire.
    Ray shootRay = new Ray();                       // A ray from the gun end forwards.
    RaycastHit shootHit;                            // A raycast hit to get information about what was hit.
    RaycastHit[] shootHits;                         // Array of raycast hits to get information about what was hit.
    int shootableMask;                              // A layer mask so the raycast only hits things on the shootable layer.
    ParticleSystem gunParticles;                    // Reference to the particle system.
    LineRenderer gunLine;                           // Reference to the line renderer.
    AudioSource gunAudio;                           // Reference to the audio source.
    Light gunLight;                                 // Reference to the light component.
    float effectsDisplayTime = 0.2f;                // The proportion of the timeBetweenBullets that the effects will display for.

    // Bullets
    int bulletCount;
    /// <summary>
    /// Clamps to 0..clip size and repaints the clip icons; reaching 0 starts the reload, which
    /// refills one bullet at a time.
    /// </summary>
    public int BulletCount
    {
        set
        {
            if (value < 0)
                value = 0;
            if (value > bullets.Length)
                value = bullets.Length;

            bulletCount = value;

            // Update Bullet Images
            for (int i = 0; i < bullets.Length; i++)
            {
                bullets[i].GetComponent<Image>().color = i < bulletCount ? new Color(1f, 1f, 1f) : new Color(0f, 0f, 0f, 0.3f);
            }

            // If Bullet becomes 0
            if (bulletCount == 0)
            {
                PlayScreenCtrl.ReloadStarted();
                PlayerAnimController.Reload();
                // Refill interval is ReloadTime / ClipSize, e.g. 2s over 5 bullets gives one
                // bullet every 0.4s after a 0.3s delay.
                InvokeRepeating("AddBullet", 0.3f, WeaponsMngr.SelectedWeapon.ReloadTime / WeaponsMngr.SelectedWeapon.ClipSize);
            }
        }
        get { return bulletCount; }
    }

    void AddBullet ()
    {
        // If the bullet becomes full; the count is compared before the increment, so the reload is
        // cancelled on the call after the clip is already full.
        if (BulletCount++ == bullets.Length)
        {
            CancelInvoke("AddBullet");
            PlayScreenCtrl.ReloadFinished();
        }
    }

    public GameObject Bullet, BulletHolder;
    GameObject[] bullets;

    WeaponsManager WeaponsMngr;

    void Awake()
    {
        // Create a layer mask for the Shootable layer.
        shootableMask = LayerMask.GetMask("Shootable");
        possibleTargetMask = LayerMask.GetMask("PossibleTarget");
    }

    int possibleTargetMask;

    void Start()
    {
        SoundMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<SoundManager>();
        WeaponsMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<WeaponsManager>();

        // Create Bullets
        bullets = new GameObject[WeaponsMngr.SelectedWeapon.ClipSize];
        GameObject temp;
        for (int i = 0; i < bullets.Length; i++)
        {
            temp = Instantiate(Bullet);
            bullets[i] = temp;
            temp.transform.parent = BulletHolder.transform;
        }

        // Filling the clip here also paints every icon white; the count is never 0 at start, so no
        // reload begins.
        BulletCount = bullets.Length;
    }

    SoundManager SoundMngr;

    void Update ()
    {
        if (!PlayScreenCtrl.IsGameStarted)
            return;

        // Add the time since Update was last called to the timer.
        timer += Time.deltaTime;
    }

    public GameObject Blood;

    public void Shoot ()
    {
        // If the timer has exceeded the time between shots
        if (timer < timeBetweenBullets || BulletCount <= 0 || PlayScreenCtrl.IsReloading)
            return;

        // Play the gun shot sound effect
        SoundMngr.Shoot.Play();

        // Return to Start State
        float changeCitizenStateDelay = 0;
        timer = 0f;

        // Create List For Holding Hit Citizens
        List<HitData> hittedCitizens = new List<HitData>();

        shootRay.origin = transform.position;
        shootRay.direction = transform.forward;

        Debug.DrawRay(transform.position, transform.forward * range, Color.green, 20);
        // The wide PossibleTarget colliders only pick candidates; the precise hit is checked
        // against each body's mesh on the Shootable layer.
        shootHits = Physics.RaycastAll(shootRay, range, possibleTargetMask);

        for (int p = 0; p < shootHits.Length; p++)
        {
            shootHit = shootHits[p];
            Collider shootHitCollider = shootHit.collider;
            GameObject shootHitObject = shootHit.collider.gameObject;

            // If the is hit citizen
            if (shootHitObject.tag == "Citizen" || shootHitObject.tag == "Target")
            {
                // Turn On Mesh Collider And MeshColliderUpdate Scripts For Real Hit Check
                MeshCollider TempMeshCollider = shootHitObject.GetComponentInChildren<MeshCollider>();
                MeshColliderUpdate TempHitCheck = shootHitObject.GetComponentInChildren<MeshColliderUpdate>();
                Citizen cit = shootHitObject.GetComponent<Citizen>();

                // The candidate collider is switched off and the mesh switched on, so the second
                // ray tests the body shape itself.
                shootHitCollider.enabled = false;
                TempMeshCollider.enabled = true;
                TempHitCheck.enabled = true;
                TempHitCheck.UpdateCollider();

                // Check whether is hit from back
                bool isBack = shootHitObject.transform.InverseTransformPoint(shootHit.point).z < 0;

                // RayCast From Center
                if (Physics.Raycast(shootRay, out shootHit, range, shootableMask))
                {
                    // Check whether headshot
                    bool isHeadShot = shootHitObject.transform.InverseTransformPoint(shootHit.point).y > 1.65f;

                    hittedCitizens.Add(new HitData(cit, isBack, shootHit.distance, isHeadShot));

                    if (SettingsManager.IS_BLOOD_ACTIVE)
                    {
                        GameObject tempBlood = Instantiate(Blood);
                        tempBlood.transform.parent = shootHitObject.transform;
                        tempBlood.transform.localPosition = shootHitObject.transform.InverseTransformPoint(shootHit.point);
                        // The blood faces out of the surface along the hit normal.
                        tempBlood.transform.rotation = Quaternion.LookRotation(shootHit.normal);
                    }
                }

                // Turn Off Mesh Collider And MeshColliderUpdate
                shootHitCollider.enabled = true;
                TempMeshCollider.enabled = false;
                TempHitCheck.enabled = false;
            }
        }

        if (hittedCitizens.Count > 0)
        {
            // Order by nearest to hit
            hittedCitizens = hittedCitizens.OrderBy(x => x.Distance).ToList();

            // Kill nearest citizen
            hittedCitizens[0].Cit.Hit(hittedCitizens[0].IsBack, hittedCitizens[0].IsHeadShot);

            // Create Projectile
            if (!PlayScreenCtrl.IsThereAnyTargetAlive())
            {
                CreateBullet bullet = GameObject.FindGameObjectWithTag("BulletScript").GetComponent<CreateBullet>();
                bullet.FireBullet(gameObject.transform.position + Vector3.one, shootRay.GetPoint(hittedCitizens[0].Distance), gameObject.transform.rotation);
                Invoke("PlaySound", 0.25f);
                // Delays the bullet decrease by 0.1s on the finishing shot, so a reload triggered
                // by it starts slightly later.
                changeCitizenStateDelay = 0.1f;
            }
        }

        Citizen citizen;
        GameObject[] citizens = GameObject.FindGameObjectsWithTag("Citizen");
        for (int i = 0; i < citizens.Length; i++)
        {
            citizen = citizens[i].GetComponent<Citizen>();
            citizen.RunForestRun();
        }

        TargetScript target;
        GameObject[] targets = GameObject.FindGameObjectsWithTag("TargetData");
        for (int i = 0; i < targets.Length; i++)
        {
            target = targets[i].GetComponent<TargetScript>();
            target.Escape();
        }

        // Every shot alarms all citizens and targets, whether or not anything was hit.
        Invoke("DecreaseBullet", changeCitizenStateDelay);
    }

    void DecreaseBullet ()
    {
        BulletCount--;
    }

    void PlaySound()
    {
        // Picks one of five radio lines; RadioSuccess must hold at least five entries.
        int randomNumber = Random.Range(0, 5);
        if (randomNumber == 0)
            PlayScreenCtrl.RadioSuccess[0].Play();
        else if (randomNumber == 1)
            PlayScreenCtrl.RadioSuccess[1].Play();
        else if (randomNumber == 2)
            PlayScreenCtrl.RadioSuccess[2].Play();
        else if (randomNumber == 3)
            PlayScreenCtrl.RadioSuccess[3].Play();
        else if (randomNumber == 4)
            PlayScreenCtrl.RadioSuccess[4].Play();
    }
}

class HitData
{
    public bool IsBack, IsHeadShot;
    public Citizen Cit;
    public float Distance;

    public HitData()
    {
    }

    public HitData(Citizen cit, bool isBack, float distance, bool isHeadshot)
    {
        Cit = cit;
        IsBack = isBack;
        Distance = distance;
        IsHeadShot = isHeadshot;
    }
}
