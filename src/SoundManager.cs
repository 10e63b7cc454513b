/*
 * Plays the game's sound effects and balances its background audio. Awake publishes the component
 * as a static instance so other scripts, such as the purchase handler, can call its play methods.
 * Each effect plays through the single audio source as a one-shot at full volume, so effects can
 * overlap. Update crossfades the wind and ambient sources every frame based on GameManager.gameOn,
 * and a few effects are delayed by coroutines that the public methods start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {

	public static SoundManager instance;
	public AudioSource audio;
	public AudioSource windAudioSource;
	public AudioSource ambientAudioSource;
	public AudioClip coinClip;
	public AudioClip plopClip;
	public AudioClip explosionClip;
	public AudioClip clickSound;
	public AudioClip speedUpSound;
	public AudioClip slowDownSound;
	public AudioClip purchaseSound;
	public AudioClip coldWaterSplash;
	public AudioClip swooshSound;
	public AudioClip spinClickSound;
	public AudioClip failSound;
	public AudioClip reachedHiscoreSound;
	public AudioClip newHiscoreSound;
	public AudioClip burnSound1;
	public AudioClip burnSound2;
	public AudioClip boxSmash;
	public AudioClip curtainSound;
	public AudioClip collectSound;
	public AudioClip diamondCollectSound;
	public List<AudioClip> potionSounds;
	public AudioClip openChestSound;
	public AudioClip nextRewardSound;

	// Use this for initialization
	void Awake () {
		instance = this;
	} 
	
	// Update is called once per frame
	void Update () {

		// While a game runs, wind fades by 0.1 per second and ambient rises at the same rate, so a
		// full fade from 1 to 0 takes about ten seconds; outside a game both snap back at once.
		if (GameManager.gameOn == true) {
		
			if (windAudioSource.volume > 0) {
				windAudioSource.volume -= 0.1f * Time.deltaTime;
			}
			if (ambientAudioSource.volume < 1) {
				ambientAudioSource.volume += 0.1f * Time.deltaTime;
			}
		}

		else {
			windAudioSource.volume = 1;
			ambientAudioSource.volume = 0;
		}
	}

	/// <summary>
	/// Only burner values 0 and 2 start a sound sequence; any other value plays nothing.
	/// </summary>
	public void BurnerStartingOrders(int burner) {
		if (burner == 0) {
			StartCoroutine (MatchBoxOrder ());
		}
		if (burner == 2) {
			StartCoroutine (LighterOrder ());
		}
	}
	/// <summary>
	/// The swoosh plays half a second after the call and the burn one second after it.
	/// </summary>
	IEnumerator MatchBoxOrder() {
		yield return new WaitForSeconds (0.5f);
		SwooshFunction ();
		yield return new WaitForSeconds (0.5f);
		BurnFunction1 ();
	}
	IEnumerator LighterOrder() {
		yield return new WaitForSeconds (1f);
		BurnFunction2 ();
	}
	public void OpenChestFunction() {
		StartCoroutine (ChestOpenOrder ());
	}
	/// <summary>
	/// Waits 0.3 seconds before the chest clip; NextRewardOrder uses the same delay.
	/// </summary>
	IEnumerator ChestOpenOrder() {
		yield return new WaitForSeconds (0.3f);
		audio.PlayOneShot (openChestSound, 1);
	}
	public void NextRewardFunction() {
		StartCoroutine (NextRewardOrder ());
	}
	IEnumerator NextRewardOrder() {
		yield return new WaitForSeconds (0.3f);
		audio.PlayOneShot (nextRewardSound, 1);
	}
	public void BoxSmashFunction() {
		audio.PlayOneShot (boxSmash, 1);
	}
	public void BurnFunction1() {
		audio.PlayOneShot (burnSound1, 1);
	}
	public void BurnFunction2() {
		audio.PlayOneShot (burnSound2, 1);
	}
	public void CurtainFunction() {
		audio.PlayOneShot (curtainSound, 1);
	}
	public void NewHiscore() {
		audio.PlayOneShot (newHiscoreSound, 1);
	}
	public void ReachedHiscore () {
		audio.PlayOneShot (reachedHiscoreSound, 1);
	}
	public void FailFunction() {
		audio.PlayOneShot (failSound, 1);
	}
	public void SpinClickFunction() {
		audio.PlayOneShot (spinClickSound, 1);
	}
	public void SwooshFunction() {
		audio.PlayOneShot (swooshSound, 1);
	}
	public void ColdWaterSplashSound() {
		audio.PlayOneShot (coldWaterSplash, 1);
	}
	public void PurchaseSound() {
		audio.PlayOneShot (purchaseSound, 1);
	}
	public void SpeedUpFunction() {
		audio.PlayOneShot (speedUpSound, 1);
	}
	public void SlowDownFunction() {
		audio.PlayOneShot (slowDownSound, 1);
	}
	public void ClickSoundFunction() {
		audio.PlayOneShot (clickSound, 1);
	}
	public void PlopSound() {
		audio.PlayOneShot (plopClip, 1);
	}
	public void CoinSound() {
		audio.PlayOneShot (coinClip, 1);
	}
	public void ExplosionSound() {
		audio.PlayOneShot (explosionClip, 1);
	}
	public void RandomPotionSound() {
		// The integer Random.Range excludes its upper bound, so with three clips the index is 0, 1
		// or 2; the list needs at least one clip.
		audio.PlayOneShot (potionSounds [Random.Range (0, potionSounds.Count)], 1);
	}
	public void CoinCollectFunction() {
		audio.PlayOneShot (collectSound, 1);
	}
	public void DiamondCollectFunction() {
		audio.PlayOneShot (diamondCollectSound, 1);
	}
}
