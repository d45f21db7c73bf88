/*
 * Plays a slow-motion shot that follows a bullet: FireBullet freezes game time and sets up the
 * bullet and its camera, Update animates them in two timed stages on unscaled time, and Finished
 * restores time and removes the bullet. The tagged bullet camera is looked up in Start, so
 * FireBullet needs Start to have run.
 */
using UnityEngine;

public class CreateBullet : MonoBehaviour
{
    static CreateBullet instance;

    GameObject Bullet;

    Transform Model;
    Camera BulletCam;
    bool IsFired;
    float StartTime;
    Quaternion StartRot;
    Vector3 StartPos;
    Vector3 TargetPos;
    public PlayScreenController PlayScreenCtrl;

    int State;
    Vector3 BulletInitialPos;
    Vector3 CamMaxPos;
    float Distance;
    float StartToTargetTime;
    CameraFilterPack_Blur_Focus BulletEffectScript;
    ParticleSystem BulletSwirls;

    public static CreateBullet Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        // The last component to wake is the one returned by Instance.
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        BulletCam = GameObject.FindGameObjectWithTag("BulletCam").GetComponent<Camera>();
        BulletEffectScript = GameObject.FindGameObjectWithTag("BulletCam").GetComponent<CameraFilterPack_Blur_Focus>();
    }

    public void FireBullet(Vector3 StartPosition, Vector3 TargetPosition, Quaternion Rot)
    {
        // Game time stops here, so every timing in Update reads unscaled time for the shot to keep
        // playing.
        Time.timeScale = 0f;
        BulletCam.enabled = true;

        PlayScreenCtrl.BulletCamActivated();

        BulletCam.transform.rotation = Rot;

        Bullet = Instantiate(Resources.Load("Bullet")) as GameObject;
        Model = Bullet.transform.FindChild("Model");
        BulletSwirls = Bullet.transform.FindChild("Model").GetChild(1).GetComponent<ParticleSystem>();

        Bullet.transform.rotation = Rot;
        Bullet.transform.position = StartPosition;

        // These offsets are in the bullet's own frame once its rotation is set. The bullet starts
        // 0.8 units behind the firing point, and the first stage ends 0.6 units ahead of it.
        BulletInitialPos = Bullet.transform.TransformPoint(new Vector3(0, 0, -0.8f));
        StartPos = Bullet.transform.TransformPoint(new Vector3(0, 0, 0.6f));

        Bullet.transform.position = BulletInitialPos;

        Distance = Vector3.Distance(StartPosition, TargetPosition);
        // The flight lasts one second per 10 units, so a 30-unit shot takes 3 seconds.
        StartToTargetTime = Distance / 10;

        CamMaxPos = Bullet.transform.TransformPoint(new Vector3(0, 0, -3f));
        BulletCam.transform.position = Bullet.transform.TransformPoint(new Vector3(-0.3f, 0, -0.35f));

        IsFired = true;

        StartTime = Time.unscaledTime;
        TargetPos = TargetPosition;

        State = 1;
    }

    public void DisableBulletBlur()
    {
        // Invoke counts scaled time, so the 2-second delay only passes while the time scale is
        // above zero.
        Invoke("DisableBlur", 2f);
        Debug.Log("I AM INVOKED OUT");
    }

    void DisableBlur()
    {
        BulletEffectScript.enabled = false;
        Debug.Log("I AM INVOKED LATER");
    }

    void Update()
    {
        if (!IsFired)
            return;

        Vector3 camPos = new Vector3(-0.25f, 0, -0.4f);
        Vector3 TargetCamPos = new Vector3(0.15f, 0, -0.05f);

        switch (State)
        {
            case 1:
                {
                    float Timer = Time.unscaledTime - StartTime;
                    // T reaches 1 after 2 seconds. Vector3.Lerp clamps it, so the bullet holds at
                    // StartPos if a frame overshoots.
                    float T = Timer / 2f;

                    Bullet.transform.position = Vector3.Lerp(BulletInitialPos, StartPos, T);

                    Vector3 R = Model.transform.localRotation.eulerAngles;
                    // The model spins 2 degrees per frame, so its spin speed depends on the frame
                    // rate.
                    Model.localRotation = Quaternion.Euler(R.x, R.y, R.z + 2f);

                    BulletCam.transform.position = Bullet.transform.TransformPoint(camPos);

                    if (Timer > 2f)
                    {
                        State = 2;
                        StartTime = Time.unscaledTime;
                    }
                }
                break;

            case 2:
                {
                    float Timer = Time.unscaledTime - StartTime;
                    float T = Timer / StartToTargetTime;

                    // The flight starts from StartPos, not from the firing point, and reaches the
                    // target once T is 1.
                    Bullet.transform.position = Vector3.Lerp(StartPos, TargetPos, T);

                    Vector3 R = Model.transform.localRotation.eulerAngles;
                    Model.localRotation = Quaternion.Euler(R.x, R.y, R.z + 2f);

                    // The camera offset stops updating 0.2 seconds before arrival, so the camera
                    // holds still as the bullet reaches the target. Scaling T by 0.9 keeps the
                    // offset short of TargetCamPos.
                    if (Timer < StartToTargetTime - 0.2f)
                    {
                        Vector3 LerpedCamPos = Vector3.Lerp(camPos, TargetCamPos, T * 0.9f);
                        BulletCam.transform.position = Bullet.transform.TransformPoint(LerpedCamPos);
                    }

                    if (Timer > StartToTargetTime)
                    {
                        // No case handles state 3, so Update does nothing on later frames.
                        State = 3;
                        Finished();
                    }
                }
                break;
        }
    }

    void Finished()
    {
        // Time resumes before the play-screen Invoke, whose half-second delay runs on scaled time.
        Time.timeScale = 1f;
        Model.gameObject.SetActive(false);
        PlayScreenCtrl.Invoke("BulletCamDeactivated", .5f);
        Destroy(Bullet);
    }
}
