/*
 * Holds per-position look limits in degrees, which PlayerLook reads to clamp turning.
 */
using UnityEngine;

public class PlayerLookLimit : MonoBehaviour {

    public int left, right, up, down;

}
