/*
 * Plays one-shot game sounds through a single AudioSource, exposed as a static Instance that is
 * set in Start and kept across scene loads. Every play method first reads the SoundOff preference
 * and plays only when it is 0, which is also the value returned when the key was never saved.
 * Every play method also plays only when both buttonSound and the audio source are set, whatever
 * clip it then plays.
 */
using UnityEngine;

/// <summary>
/// RequireComponent makes Unity add an AudioSource when this script is attached, so GetComponent in
/// Start finds one.
/// </summary>
[RequireComponent(typeof(AudioSource))] 
public class SoundEffectController : MonoBehaviour {

	public AudioClip buttonSound;
	public AudioClip jumpSound;
	public AudioClip shotSound;
	public AudioClip winSound;
	public AudioClip lostSound;
	public AudioClip hetSound;
	public AudioClip coinSound;
	public AudioClip healingSound;
	public AudioClip shurikenSound;
	public AudioClip chemSound;
	public AudioClip hurtSound;
	public AudioClip magicSound;
	public AudioClip waterFallSound;
	AudioSource audio;

	/// <summary>
	/// Instance is null until Start runs, so code that reads it earlier, such as in another
	/// object's Awake, gets null.
	/// </summary>
	public  static SoundEffectController Instance { get; set;}

	// Use this for initialization
	void Start () {
		Instance = this;
		// Any other copy whose Start runs later replaces Instance, since each Start assigns it.
		DontDestroyOnLoad (gameObject);
		audio = GetComponent<AudioSource>();
	}
	
	public void playButtonSoundClick() {
		int soundOff = PlayerPrefs.GetInt("SoundOff");
		if (soundOff == 0) {
			if (buttonSound != null && audio != null) {
				// PlayOneShot lets clips overlap on the same source instead of cutting off one
				// that is already playing.
				audio.PlayOneShot(buttonSound);
			}
		}
	}

	public void playWinSound() {
		int soundOff = PlayerPrefs.GetInt("SoundOff");
		if (soundOff == 0) {
			if (buttonSound != null && audio != null) {
				audio.PlayOneShot(winSound);
			}
		}
	}

	public void playLostSound() {
		int soundOff = PlayerPrefs.GetInt("SoundOff");
		if (soundOff == 0) {
			if (buttonSound != null && audio != null) {
				audio.PlayOneShot(lostSound);
			}
		}
	}

	public void playJumpSound() {
		int soundOff = PlayerPrefs.GetInt("SoundOff");
		if (soundOff == 0) {
			if (buttonSound != null && audio != null) {
				audio.PlayOneShot(jumpSound);
			}
		}
	}

	public void playShurkikenSound() {
		int soundOff = PlayerPrefs.GetInt("SoundOff");
		if (soundOff == 0) {
			if (buttonSound != null && audio != null) {
				audio.PlayOneShot(shurikenSound);
			}
		}
	}

	public void playChemSound() {
		int soundOff = PlayerPrefs.GetInt("SoundOff");
		if (soundOff == 0) {
			if (buttonSound != null && audio != null) {
				audio.PlayOneShot(chemSound);
			}
		}
	}

	public void playcoinSound() {
		int soundOff = PlayerPrefs.GetInt("SoundOff");
		if (soundOff == 0) {
			if (buttonSound != null && audio != null) {
				audio.PlayOneShot(coinSound);
			}
		}
	}

	public void playHealingSound() {
		int soundOff = PlayerPrefs.GetInt("SoundOff");
		if (soundOff == 0) {
			if (buttonSound != null && audio != null) {
				audio.PlayOneShot(healingSound);
			}
		}
	}

	public void playTakeDamageSound() {
		int soundOff = PlayerPrefs.GetInt("SoundOff");
		if (soundOff == 0) {
			if (buttonSound != null && audio != null) {
				audio.PlayOneShot(hurtSound);
			}
		}
	}

	/// <summary>
	/// Plays the button clip; this method uses no skill-specific clip.
	/// </summary>
	public void playSkillSound() {
		int soundOff = PlayerPrefs.GetInt("SoundOff");
		if (soundOff == 0) {
			if (buttonSound != null && audio != null) {
				audio.PlayOneShot(buttonSound);
			}
		}
	}

	/// <summary>
	/// Also plays the button clip; hurtSound is played by playTakeDamageSound instead.
	/// </summary>
	public void playDamagedSound() {
		int soundOff = PlayerPrefs.GetInt("SoundOff");
		if (soundOff == 0) {
			if (buttonSound != null && audio != null) {
				audio.PlayOneShot(buttonSound);
			}
		}
	}

	public void playMagicSound() {
		int soundOff = PlayerPrefs.GetInt("SoundOff");
		if (soundOff == 0) {
			if (buttonSound != null && audio != null) {
				audio.PlayOneShot(magicSound);
			}
		}
	}

	public void playWaterFallSound() {
		int soundOff = PlayerPrefs.GetInt("SoundOff");

		if (soundOff == 0) {
			if (buttonSound != null && audio != null) {
				audio.PlayOneShot(waterFallSound);
			}
		}
	}
	// Update is called once per frame
	void Update () {
		
	}
}
