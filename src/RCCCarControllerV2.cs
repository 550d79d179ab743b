using UnityEngine;

/// <summary>
/// The player truck's controller. It makes the truck's sounds, lists them for pausing, holds the
/// level's pause, finish and bonus panels, and the truck's remaining life in percent.
/// </summary>
public class RCCCarControllerV2 : MonoBehaviour {

	public static RCCCarControllerV2 Instance;

	public AudioSource engineSoundOn, engineSoundOff, skidSound, windSound, brakeSound;
	public AudioSource[] allAudioSources1;

	public GameObject PausePanel, GameFinishPanel, BonusCoinPanel;

	public float lifePersentage = 100f;

	void Awake(){

		Instance = this;

		engineSoundOn = gameObject.AddComponent<AudioSource>();
		engineSoundOff = gameObject.AddComponent<AudioSource>();
		skidSound = gameObject.AddComponent<AudioSource>();
		windSound = gameObject.AddComponent<AudioSource>();
		brakeSound = gameObject.AddComponent<AudioSource>();
		allAudioSources1 = new AudioSource[] { engineSoundOn, engineSoundOff, skidSound, windSound, brakeSound };

	}

}
