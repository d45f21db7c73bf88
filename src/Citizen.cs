/*
 * A Unity component that moves one pedestrian around the scene and handles its death. Start finds
 * the scene's play screen controller, its own Animator and NavMeshAgent, and, if the object is
 * tagged "Citizen", sends it walking to a random object tagged "Spawn". Update picks a fresh
 * random spawn point once the agent arrives, or, after death, sinks the body into the ground. Hit
 * subtracts the selected weapon's damage and calls Death at zero health, which stops the agent,
 * plays a death animation and, for a citizen, fails the mission. Start must run before
 * SetDestination, because it fills the agent field.
 */
using UnityEngine;

public class Citizen : MonoBehaviour {

    private NavMeshAgent NavMesh;
    public int Health = 100;
    private Transform Dest;
    public SkinnedMeshRenderer SMR;
    private Animator AnimatorC;
    public bool IsDead;

    private float DeathTime;
    private Vector3 DeathEndPos, DeathStartPos;
    private PlayScreenController PlayScrnCtrl;
    private GameObject[] Destinations;

    private void Awake()
    {
        
    }

    void Start ()
    {
        PlayScrnCtrl = GameObject.FindGameObjectWithTag("PlayScreenController").GetComponent<PlayScreenController>();
        AnimatorC = gameObject.GetComponent<Animator>();
        NavMesh = gameObject.GetComponent<NavMeshAgent>();

        Destinations = GameObject.FindGameObjectsWithTag("Spawn");
        
        if (gameObject.tag == "Citizen")
        {
            // With int arguments Random.Range excludes the upper bound, so the index runs from 0
            // to Length - 1; if no "Spawn" objects exist, the range collapses to 0 and indexing
            // the empty array throws.
            Dest = Destinations[Random.Range(0, Destinations.Length)].GetComponent<Transform>();
            SetDestination(Dest.transform.position, Enums.Action.Walk);            
        }
}

    public void SetMaterial(Material mat)
    {
        SMR.material = mat;
    }

    public void SetTexture1(Texture tex1)
    {
        SMR.materials[2].mainTexture = tex1;
        Debug.Log("hi there1 : " + tex1);
    }

    public void SetTexture2(Texture tex2)
    {
        SMR.materials[0].mainTexture = tex2;
        Debug.Log("hi there2 : " + tex2);
    }

    /// <summary>
    /// Moves the agent first, then applies the matching speed and animation; any other action value
    /// only moves it and leaves speed and animation as they were.
    /// </summary>
    public void SetDestination(Vector3 dest, Enums.Action action)
    {
        NavMesh.SetDestination(dest);

        if (action == Enums.Action.Walk)
        {
            WalkAnim();
        }
        if (action == Enums.Action.Run)
        {
            RunForestRun();
        }
    }


    #region animation
    public void ActivateIdleState()
    {
        AnimatorC.SetBool("Walk", false);
        AnimatorC.SetBool("Escape", false);

        // Unity appends "(Clone)" to instantiated objects, so these names match spawned prefabs
        // that play legacy Animation clips on their first child instead of using Animator bools.
        if (gameObject.name == "tall_girl2(Clone)")
        {
            gameObject.transform.GetChild(0).GetComponent<Animation>().Play("wait");
            
        }
        else if (gameObject.name == "tall_girl1(Clone)" || gameObject.name == "tall_Worker(Clone)" || gameObject.name == "tall_farmer(Clone)" || gameObject.name == "tall_StreetSweeper(Clone)")
        {
            gameObject.transform.GetChild(0).GetComponent<Animation>().Play("idle");

        }
        else
        {
            AnimatorC.SetBool("Walk", false);
            AnimatorC.SetBool("Escape", false);
        }
        
    }

    // Update is called once per frame
    void Update ()
    {
        if (IsDead)
        {
            float timeSinceStart = Time.time - DeathTime;
            // Lerp clamps the fraction to 0..1, so the body reaches DeathEndPos after 1.15 seconds
            // and stays there; at 0.575 seconds it is halfway down.
            float percentage = (timeSinceStart / 1.15f);

            gameObject.transform.position = Vector3.Lerp(DeathStartPos, DeathEndPos, percentage);
            return;
            
        }
        if (!NavMesh.pathPending)
        {
            if (gameObject.tag == "Citizen")
            {
                // Runs only once the path is computed, since remainingDistance is not meaningful
                // while pathPending is true.
                if (NavMesh.remainingDistance <= NavMesh.stoppingDistance) // if reach destination
                {
                    if (!NavMesh.hasPath || NavMesh.velocity.sqrMagnitude == 0f)
                    {
                        // change to another destination
                        Dest = Destinations[Random.Range(0, Destinations.Length)].GetComponent<Transform>();
                        SetDestination(Dest.transform.position, Enums.Action.Walk);      
                        Debug.Log("1 is called");
                    }
                    // change to another destination
                    Dest = Destinations[Random.Range(0, Destinations.Length)].GetComponent<Transform>();
                    SetDestination(Dest.transform.position, Enums.Action.Walk);
                    Debug.Log("2 is called");
                                       
                }
            }
        }
    }
    #endregion

    public void Hit(bool isBack, bool isHeadshot)
    {
        // Example: at 100 health and 40 damage per hit, health goes 60, 20, then -20, and the
        // third hit kills.
        Health -= WeaponsManager.Instance.SelectedWeapon.Damage;
        // Death comes once the total damage reaches the health the citizen started with, and only
        // once.
        if (Health <= 0 && !IsDead)
        {
            Death(isBack, isHeadshot);
        }
    }

    private void Death(bool isBack, bool isHeadshot)
    {
        if (isHeadshot)
        {
            PlayScrnCtrl.SucceedPanel.GetComponent<SuccessHud>().UpdateHeadshot(25);
        }

        DeathStartPos = gameObject.transform.position;
        // Keeps x and z and drops the body to y = -1.15.
        DeathEndPos = new Vector3(DeathStartPos.x, -1.15f, DeathStartPos.z);
        DeathTime = Time.time;

        Debug.Log(isBack);
                
        this.IsDead = true;
        // Disabling the agent lets Update's lerp set the position without the agent moving the
        // object.
        NavMesh.enabled = false;
        // isBack true plays "DeathF", false plays "DeathB".
        AnimatorC.SetBool(isBack ? "DeathF" : "DeathB", true);
        if (gameObject.tag == "Citizen")
        {
            PlayScrnCtrl.FailedMission(Enums.GameOverType.CitizenDead);
        }
    }

    public void RunForestRun()
    {
        // Running uses 3.6 speed, against 1.5 for walking.
        NavMesh.speed = 3.6f;

        if (gameObject.name == "tall_girl1(Clone)" || gameObject.name == "tall_girl2(Clone)" || gameObject.name == "tall_Worker(Clone)" || gameObject.name == "tall_farmer(Clone)" || gameObject.name == "tall_StreetSweeper(Clone)")
        {
            gameObject.transform.GetChild(0).GetComponent<Animation>().Play("run");

        }
        else
        {
            AnimatorC.SetBool("Escape", true);
            AnimatorC.SetBool("Walk", false);
        }
    }

    public void WalkAnim()
    {
        NavMesh.speed = 1.5f;
        AnimatorC.SetBool("Escape", false);
        AnimatorC.SetBool("Walk", true);
    }
}
