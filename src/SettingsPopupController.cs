/*
 * A settings popup that binds sliders to SoundManager volumes and the blood setting. Start copies
 * the current music and sound volumes into the sliders, and each change handler writes a slider
 * value back.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SettingsPopupController : MonoBehaviour {

    public GameObject PanelCanvas;
	public GameObject MusicVolumeObject, SoundVolumeObject, BloodObject;

	Slider MusicSlider, SoundSlider, BloodSlider;

	public void Awake()
	{
		MusicSlider = MusicVolumeObject.GetComponent<Slider> ();
		SoundSlider = SoundVolumeObject.GetComponent<Slider> ();
		// BloodObject is optional, and without it BloodSlider stays null.
		if (BloodObject != null)
			BloodSlider = BloodObject.GetComponent<Slider> ();
	}

	public void Start()
	{
		MusicSlider.value = SoundManager.Instance.MusicVolume;
		SoundSlider.value = SoundManager.Instance.OtherVolume;
	}

	public void MusicVolumeChanged()
	{
		SoundManager.Instance.MusicVolume = MusicSlider.value;
	}

	public void BloodChanged()
	{
		// Without a blood slider, the music slider's value decides instead. Blood is enabled only
		// when the value is exactly 1.
		Slider bloodSource = BloodSlider != null ? BloodSlider : MusicSlider;
		SettingsManager.SetBloodStatus (bloodSource.value == 1);
	}

	public void SoundVolumeChanged()
	{
		SoundManager.Instance.OtherVolume = SoundSlider.value;
	}

	public void DisposePopup ()
	{
        Destroy(gameObject);
	}
}
