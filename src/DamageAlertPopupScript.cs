/*
 * A popup that either switches to the WeaponScreen scene or destroys its own game object.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class DamageAlertPopupScript : MonoBehaviour {

    public void GoToArsenal ()
    {
        SceneManager.LoadScene("WeaponScreen");
    }

    public void DisposePopup ()
    {
        Destroy(gameObject);
    }
}
