/*
 * Builds a mission scene and keeps it filled with pedestrians. Awake loads the level prefab chosen
 * by the LevelsManager and moves the player to its start marker. Start turns each target marker
 * into a tagged character with its own material, then gathers the leftover materials and textures
 * for civilians and fills the initial spawn points. After that, three more characters are added
 * every 8 seconds. Start relies on the markers that Awake's prefab brings into the scene.
 */
using UnityEngine;
using System.Linq;

public class GameController : MonoBehaviour {

    GameObject[] SpawnPoints;
    GameObject[] InitialSpawnPoints;
    GameObject[] Targets;

    GameObject Player;
    GameObject PlayerPos;

    // Material and Texture for Civilians
    public Material[] Materials;
    Material[] CitizenMaterials;

    public Texture[] FemaleMat1;
    public Texture[] FemaleMat2;
    Texture[] CitizenFem1;
    Texture[] CitizenFem2;
    public GameObject Citizen_;
    public GameObject Target_;
    public GameObject FemaleCitizen_;

    void Awake()
    {
        LevelsManager Lm = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<LevelsManager>();
        // The prefab path joins the city id, mission group id and mission id with slashes under
        // Levels. The tagged spawn and player markers come from this prefab, so the lookups below
        // must follow it.
        Instantiate(Resources.Load("Levels/" + Lm.ActiveCity.Id + "/" + Lm.ActiveMissionGroup.Id + "/" + Lm.ActiveMission.Id) as GameObject);

        SpawnPoints = GameObject.FindGameObjectsWithTag("Spawn");

        Player = GameObject.FindGameObjectWithTag("Player");
        PlayerPos = GameObject.FindGameObjectWithTag("PlayerPos");

        Player.transform.position = PlayerPos.transform.position;
        Player.transform.rotation = PlayerPos.transform.rotation;

        InitialSpawnPoints = GameObject.FindGameObjectsWithTag("InitialS");
    }

	// Use this for initialization
	void Start () {
        Targets = GameObject.FindGameObjectsWithTag("TargetData");

        {
            GameObject Enemy;

            for (int i = 0; i < Targets.Length; i++)
            {
                Enemy = Instantiate(Resources.Load("Citizen/tall-l") as GameObject);
                Enemy.tag = "Target";
                Targets[i].GetComponent<TargetScript>().SetTargetObject(Enemy);

                int Index = Targets[i].GetComponent<TargetScript>().MaterialIndex;
                // Each target's material slot is cleared after use so that no civilian is drawn
                // with a target's look.
                Enemy.GetComponent<Citizen>().SetMaterial(Materials[Index]);

                Materials[Index] = null;

                Enemy.transform.parent = Target_.transform;
            }
        }

        // This assumes each target cleared a different slot. For example, 8 materials with targets
        // using indices 1 and 4 leave 6 civilian materials, taken from slots 0, 2, 3, 5, 6 and 7
        // by skipping the nulls.
        CitizenMaterials = new Material[Materials.Length - Targets.Length];

        int j = 0;
        for (int i = 0; i < CitizenMaterials.Length; i++)
        {
            while (Materials[j] == null)
                j++;

            CitizenMaterials[i] = Materials[j++];
        }

        // The arrays hold only the assigned textures, so empty slots are skipped.
        CitizenFem1 = new Texture[FemaleMat1.Count(t => t != null)];
        int k = 0;
        for (int i = 0; i < CitizenFem1.Length; i++)
        {
            while (FemaleMat1[k] == null)
                k++;

            CitizenFem1[i] = FemaleMat1[k++];
        }

        CitizenFem2 = new Texture[FemaleMat2.Count(t => t != null)];
        int l = 0;
        for (int i = 0; i < CitizenFem2.Length; i++)
        {
            while (FemaleMat2[l] == null)
                l++;

            CitizenFem2[i] = FemaleMat2[l++];
        }

        // Initial points are split by index. With 10 points, points 0 to 4 get male citizens, 5
        // and 6 get female citizens, and the last three get workers.
        for(int i = 0; i < InitialSpawnPoints.Length/2; i++)
        {
            CreateCitizen(InitialSpawnPoints[i].transform.position);
        }

        for(int i = InitialSpawnPoints.Length/2; i < InitialSpawnPoints.Length-3; i++)
        {
            CreateFemaleCitizen(InitialSpawnPoints[i].transform.position);
        }

        for(int i = InitialSpawnPoints.Length - 3; i < InitialSpawnPoints.Length; i++)
        {
            CreateCitizenWorker(InitialSpawnPoints[i].transform.position);
        }

        // The first wave comes after 10 seconds, then one every 8 seconds.
        InvokeRepeating("Spawn",10f, 8f);
    }

    void Spawn()
    {
            CreateCitizen(SpawnPoints[Random.Range(0, SpawnPoints.Length/2)].GetComponent<Transform>().position);
            // Random.Range with ints excludes its maximum. Females therefore use points from the
            // halfway index up to the second-to-last, and the worker below always uses the last
            // point.
            CreateFemaleCitizen(SpawnPoints[Random.Range(SpawnPoints.Length/2, SpawnPoints.Length-1)].GetComponent<Transform>().position);
            CreateCitizenWorker(SpawnPoints[Random.Range(SpawnPoints.Length - 1, SpawnPoints.Length)].GetComponent<Transform>().position);
    }

    void CreateCitizen(Vector3 pos)
    {
        GameObject Citizen = Instantiate(Resources.Load("Citizen/tall-l") as GameObject);
        Citizen.transform.position = pos;
        Citizen.GetComponent<Citizen>().SetMaterial(CitizenMaterials[Random.Range(0, CitizenMaterials.Length)]);
        Citizen.SetActive(true);
        Citizen.transform.parent = Citizen_.transform;
    }

    void CreateFemaleCitizen(Vector3 pos)
    {
        // The value runs from 0 to 2, so the first girl model appears one time in three and the
        // second two times in three.
        int i = Random.Range(0, 3);
        if (i == 0)
        {
            GameObject Citizen = Instantiate(Resources.Load("Citizen/tall_girl1") as GameObject);
            Citizen.transform.position = pos;
            Citizen.GetComponent<Citizen>().SetTexture1(CitizenFem1[Random.Range(0, CitizenFem1.Length)]);
            Citizen.SetActive(true);
            Citizen.transform.parent = FemaleCitizen_.transform;
        }
        else if (i >= 1)
        {
            GameObject Citizen = Instantiate(Resources.Load("Citizen/tall_girl2") as GameObject);
            Citizen.transform.position = pos;
            Citizen.GetComponent<Citizen>().SetTexture2(CitizenFem2[Random.Range(0, CitizenFem2.Length)]);
            Citizen.SetActive(true);
            Citizen.transform.parent = FemaleCitizen_.transform;
        }
        
    }

    void CreateCitizenWorker(Vector3 pos)
    {
        GameObject Citizen;

        // The value runs from 0 to 3: a farmer half the time, and a street sweeper or a worker a
        // quarter of the time each.
        int i = Random.Range(0, 4);
        if (i < 2)
        {
             Citizen = Instantiate(Resources.Load("Citizen/tall_farmer") as GameObject);
             Citizen.transform.position = pos;
             Citizen.SetActive(true);
             Citizen.transform.parent = Citizen_.transform;
        }
        else if (i == 2)
        {
             Citizen = Instantiate(Resources.Load("Citizen/tall_StreetSweeper") as GameObject);
             Citizen.transform.position = pos;
             Citizen.SetActive(true);
             Citizen.transform.parent = Citizen_.transform;
        }
        else if (i == 3)
        {
             Citizen = Instantiate(Resources.Load("Citizen/tall_Worker") as GameObject);
             Citizen.transform.position = pos;
             Citizen.SetActive(true);
             Citizen.transform.parent = Citizen_.transform;
        }
    }
}
