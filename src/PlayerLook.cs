/*
 * Turns the player's view from keyboard axes or touch drags once the game has started. Input
 * builds up target pitch and yaw, which are clamped by the PlayerLookLimit on the PlayerPos
 * marker. These angles are applied relative to the rotation held at Start, and the transform eases
 * toward them each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PlayerLook : MonoBehaviour {

    public PlayScreenController PlayScreenCtrl;
    public Slider ZoomSlider;
    /// <summary>
    /// The finger id of the touch holding the zoom area; Int32.MinValue means no such touch.
    /// </summary>
    int ZoomTouchId = Int32.MinValue;

    float PlayerYTargetAngle;
    float PlayerXTargetAngle;

    float OffsetX, OffsetY;
    bool DontMove = false;

    PlayerLookLimit PlayerLimit;

    void Start()
    {
        OffsetX = transform.rotation.eulerAngles.x;
        OffsetY = transform.rotation.eulerAngles.y;

        PlayerLimit = GameObject.FindGameObjectWithTag("PlayerPos").GetComponent<PlayerLookLimit>();
    }

	// Update is called once per frame
    void Update()
    {
        // If game hasn't started or don't want player to move
        if (!PlayScreenCtrl.IsGameStarted || DontMove)
            return;

        // In editor 
		if((Input.GetAxisRaw("Horizontal") != 0) || (Input.GetAxisRaw("Vertical") != 0))
        {
            // Move
            PlayerYTargetAngle += Input.GetAxisRaw("Horizontal") * 100 * Time.unscaledDeltaTime / ZoomSlider.value;
            // Dividing by the zoom slider value means a larger value slows turning, and a value of
            // 2 halves it. Unscaled time keeps looking active while game time is frozen.
            PlayerXTargetAngle -= Input.GetAxisRaw("Vertical") * 100 * Time.unscaledDeltaTime / ZoomSlider.value;
        }
        // On mobile
        if (Input.touches.Length > 0)
        {
            foreach (Touch touch in Input.touches)
            {
                // Check if  clicked in zoom area and assign zoomId if so.
                if (touch.phase == TouchPhase.Began)
                {
                    // Touches that begin in the left 20% of the screen belong to the zoom control
                    // and never turn the view.
                    if (touch.position.x < Screen.width * 0.2f)
                    {
                        ZoomTouchId = touch.fingerId;
                    }
                } 

                // Check if player clicked rest of the screen for looking
                if (touch.phase == TouchPhase.Moved)
                {
                    if (touch.fingerId != ZoomTouchId)
                    {
                        Vector2 Delta = touch.deltaPosition;
                        PlayerYTargetAngle += Delta.x * 30 * Time.unscaledDeltaTime / ZoomSlider.value;
                        PlayerXTargetAngle -= Delta.y * 30 * Time.unscaledDeltaTime / ZoomSlider.value;
                    }
                }

                if (touch.phase == TouchPhase.Ended)
                {
                    if (touch.fingerId == ZoomTouchId)
                    {
                        ZoomTouchId = Int32.MinValue;
                    }
                }
            }
        }

        // Yaw stays within -left to right, and pitch within -up to down, in degrees from the
        // starting rotation.
        if (PlayerYTargetAngle > PlayerLimit.right)
        {
            PlayerYTargetAngle = PlayerLimit.right;
        }
        if (PlayerYTargetAngle < PlayerLimit.left * -1)
        {
            PlayerYTargetAngle = PlayerLimit.left * -1;
        }
        if (PlayerXTargetAngle > PlayerLimit.down)
        {
            PlayerXTargetAngle = PlayerLimit.down;
        }
        if (PlayerXTargetAngle < PlayerLimit.up * -1)
        {
            PlayerXTargetAngle = PlayerLimit.up * -1;
        }

        //Rotate player according to joystick touch value
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(PlayerXTargetAngle + OffsetX, PlayerYTargetAngle + OffsetY, 0), Time.unscaledDeltaTime * 3);
    }

    /// <summary>
    /// While locked, Update returns early, so input is ignored and the view stops easing.
    /// </summary>
    internal void LockMove(bool dontMove)
    {
        DontMove = dontMove;
        
    }
}
