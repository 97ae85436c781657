/*
 * A scene-wide audio manager that plays music and sound effects. Init adds three AudioSources for
 * music: one plays an intro once, one plays the main loop, and a second loop source is used only
 * for the stage-clear clip. The Play*Music methods set the current intro and loop clips and call
 * RestartMusic. RestartMusic stops the sources, assigns the clips and starts iTween value tweens;
 * their callbacks fade the loop volume and start the loop when the intro ends. Sound effects are
 * one-shots on audio1, some throttled by timestamps and some picking random variants. Mute state
 * combines saved GameStatePrefs flags with runtime disable flags.
 */
using System;
using System.Collections;
using UnityEngine;

public class AudioController : MonoBehaviour
{
	/// <summary>
	/// Runtime mute, ORed with the saved MusicOff preference in MuteMusic; it does not change the
	/// saved preference.
	/// </summary>
	[NonSerialized]
	public bool musicDisabled;

	/// <summary>
	/// While true, SetMuteSfx still saves the preference but leaves the effect sources muted.
	/// </summary>
	[NonSerialized]
	public bool audioDisabled;

	public AudioClip audioDefaultCollect;

	public AudioClip audioCoinCollect;

	public AudioClip audioMultiplierCollect;

	public AudioClip audioMultiplierLost;

	public AudioClip audioCollision;

	public AudioClip audioSeparation;

	public AudioClip audioGame_SideCollision;

	public AudioClip audioMenu_Slice;

	public AudioClip audioMenu_Slice2;

	public AudioClip audioMenu_Slice3;

	public AudioClip audioMenu_ButtonPress;

	public AudioClip audioMenu_ButtonPress2;

	public AudioClip audioMenu_ButtonLockedPress;

	public AudioClip audioMenu_ItemSelected;

	public AudioClip audioMenu_ItemDeselected;

	public AudioClip audioMenu_ItemEnabled;

	public AudioClip audioMenu_GameOver;

	public AudioClip audioMenu_GameOverVoice;

	public AudioClip audioMenu_GameStart;

	public AudioClip audioMenu_Highscore;

	public AudioClip audioMenu_HighscoreReached;

	public AudioClip audioMenu_ChangeStageSound;

	public AudioClip audio_PowerUp;

	public AudioClip audio_PlayerMovement;

	public AudioClip audioExplosionTile;

	/// <summary>
	/// Played in order by PlayPlayerHitSound, wrapping back to the first clip.
	/// </summary>
	public AudioClip[] audioPlayerHit;

	/// <summary>
	/// Index of the next player-hit clip; with three clips it goes 0, 1, 2, 0.
	/// </summary>
	private int nextPlayerHit;

	public AudioClip audioPlayerHitDeath;

	public AudioClip audioPlayerDeath;

	public AudioClip audioExplosionPlayer;

	public AudioClip[] audioExplosionSmall;

	/// <summary>
	/// Index played next; after each play it is replaced by a random index, so the first small
	/// explosion always uses element 0 and repeats are possible.
	/// </summary>
	private int nextSmallExplosion;

	public AudioClip[] audioHit;

	/// <summary>
	/// Same scheme as nextSmallExplosion, used by PlayHitSound.
	/// </summary>
	private int nextHit;

	public AudioClip audioHolyChoir;

	public AudioClip audioBoxAppearing;

	public AudioClip audioGiftReceived;

	public AudioClip musicGiftReceived;

	public AudioClip audioEnemy_Rocket;

	public AudioClip audioMenu_ScoreHit;

	public AudioClip audioHUD_msgIn;

	public AudioClip audioHUD_msgOut;

	/// <summary>
	/// Chosen by index in PlayHudMsgSuccess(int).
	/// </summary>
	public AudioClip[] audioHUD_msgSuccess;

	public AudioClip audioHUD_msgWave;

	/// <summary>
	/// The intro and loop clips that RestartMusic applies; every Play*Music method and Reset
	/// overwrite them, so inspector values only last until the first music call.
	/// </summary>
	public AudioClip musicAudioIntro;

	public AudioClip musicAudioLoop;

	/// <summary>
	/// Held while PlayMusicWithDelay waits, then moved into musicAudioIntro and musicAudioLoop and
	/// cleared.
	/// </summary>
	public AudioClip musicAudioIntroDelayed;

	public AudioClip musicAudioLoopDelayed;

	public AudioClip musicSplashScreen;

	public AudioClip musicIntroLoop;

	public AudioClip musicMainMenuLoop;

	public AudioClip musicBossLoop;

	public AudioClip musicBonusMenuLoop;

	public AudioClip musicGameIntro;

	/// <summary>
	/// Game loops, picked either by index modulo the length or at random by GetMusicGameLoop.
	/// </summary>
	public AudioClip[] musicGameLoop;

	public AudioClip musicGameOverLoop;

	public AudioClip musicStageClearLoop;

	public float musicIntroVolume;

	/// <summary>
	/// Base loop volume; OnUpdateMusicVolume multiplies it by a 0 to 1 fade factor.
	/// </summary>
	public float musicLoopVolume;

	/// <summary>
	/// Volume passed to every sound-effect one-shot.
	/// </summary>
	[NonSerialized]
	public float soundSfxVolume = 1f;

	/// <summary>
	/// Seconds ChangeMusic spends fading the old music out, and then fading the new loop in.
	/// </summary>
	[NonSerialized]
	public float musicTransitionTime = 10f;

	private static AudioController _instance;

	private AudioSource musicIntro;

	private AudioSource musicLoop;

	private AudioSource musicLoop2;

	private bool initializated;

	/// <summary>
	/// Source for every one-shot effect; Init falls back to this object's AudioSource when unset.
	/// </summary>
	public AudioSource audio1;

	/// <summary>
	/// Optional second effects source; this class only mutes and unmutes it.
	/// </summary>
	public AudioSource audio2;

	/// <summary>
	/// Set by PauseMusic for sources that were playing; while set, RestartMusic assigns clips
	/// without playing them, and ResumeMusic starts them.
	/// </summary>
	private bool musicIntroPaused;

	private bool musicLoopPaused;

	/// <summary>
	/// Index of the game loop returned by the next random pick.
	/// </summary>
	private int nextGameLoopIndex;

	/// <summary>
	/// Copied to musicLoop.loop by RestartMusic; the splash and intro music set it false so they
	/// play once.
	/// </summary>
	private bool loop = true;

	/// <summary>
	/// Both cleared when PlayMusicWithDelay starts waiting; ChangeMusic sets musicChanged and
	/// RestartMusic sets restartFlag, and either one cancels the pending delayed change.
	/// </summary>
	private bool musicChanged;

	private bool restartFlag;

	private float lastSlicePlayedTime;

	private float lastItemCollectedPlayedTime;

	private float lastExplosionPlayedTime;

	private float lastHitPlayedTime;

	/// <summary>
	/// Minimum seconds between throttled effects; two explosions 0.03 s apart play only the first.
	/// </summary>
	private float lastPlayedThrehold = 0.05f;

	public static AudioController Instance
	{
		get
		{
			// Looks up the object tagged AudioController on first access and caches its component.
			if (_instance == null)
			{
				_instance = GameObject.FindGameObjectWithTag("AudioController").GetComponent<AudioController>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// True when either the saved preference or the runtime flag mutes music; the setter only saves
	/// the preference, and SetMuteMusic applies it to the sources.
	/// </summary>
	public bool MuteMusic
	{
		get
		{
			return GameStatePrefs.MusicOff || musicDisabled;
		}
		set
		{
			GameStatePrefs.MusicOff = value;
		}
	}

	public bool MuteSfx
	{
		get
		{
			return GameStatePrefs.SfxOff;
		}
		set
		{
			GameStatePrefs.SfxOff = value;
		}
	}

	/// <summary>
	/// Clears the runtime flag so each music source follows the saved preference again.
	/// </summary>
	public void EnableMusic()
	{
		musicDisabled = false;
		musicIntro.mute = MuteMusic;
		musicLoop.mute = MuteMusic;
		musicLoop2.mute = MuteMusic;
	}

	/// <summary>
	/// Mutes all music sources regardless of the saved preference, which stays unchanged.
	/// </summary>
	public void DisableMusic()
	{
		musicDisabled = true;
		musicIntro.mute = true;
		musicLoop.mute = true;
		musicLoop2.mute = true;
	}

	/// <summary>
	/// Also re-enables music; audio2 is optional, so it is null-checked.
	/// </summary>
	public void EnableAudio()
	{
		audioDisabled = false;
		EnableMusic();
		audio1.mute = MuteSfx;
		if (audio2 != null)
		{
			audio2.mute = MuteSfx;
		}
	}

	public void DisableAudio()
	{
		audioDisabled = true;
		DisableMusic();
		audio1.mute = true;
		if (audio2 != null)
		{
			audio2.mute = true;
		}
	}

	private void Start()
	{
		Init();
	}

	/// <summary>
	/// Runs once because of the initializated flag; repeat calls would otherwise add three more
	/// AudioSources each time. Most music methods use the sources without null checks, so this must
	/// run first; Start calls it.
	/// </summary>
	public void Init()
	{
		if (!initializated)
		{
			// The lookup happens before the music sources are added, so audio1 cannot end up being
			// one of them.
			if (audio1 == null)
			{
				audio1 = GetComponent<AudioSource>();
			}
			musicIntro = gameObject.AddComponent<AudioSource>();
			musicLoop = gameObject.AddComponent<AudioSource>();
			musicLoop2 = gameObject.AddComponent<AudioSource>();
			// Applies the saved mute choices to the newly created sources.
			SetMuteMusic(GameStatePrefs.MusicOff);
			SetMuteSfx(GameStatePrefs.SfxOff);
			initializated = true;
		}
	}

	/// <summary>
	/// Plays on musicLoop2 at a fixed 0.6 volume, bypassing RestartMusic, and does not stop
	/// musicIntro. RestartMusic and ResetMusicVolume both stop musicLoop2, so most later music
	/// calls end it.
	/// </summary>
	public void PlayStageClearMusic()
	{
		musicLoop.Stop();
		musicLoop2.clip = musicStageClearLoop;
		musicLoop2.volume = 0.6f;
		musicLoop2.loop = loop;
		musicLoop2.Play();
	}

	/// <summary>
	/// Fades out through ChangeMusic and then starts the boss loop with no intro.
	/// </summary>
	public void PlayBossMusic()
	{
		ChangeMusic(null, musicBossLoop);
	}

	public void PlayMainMenuMusic()
	{
		PlayMainMenuMusic(true);
	}

	/// <summary>
	/// When restartIfPlaying is false and the loop source already holds the menu clip, RestartMusic
	/// leaves it playing without interruption.
	/// </summary>
	public void PlayMainMenuMusic(bool restartIfPlaying)
	{
		loop = true;
		musicAudioIntro = null;
		musicAudioLoop = musicMainMenuLoop;
		RestartMusic(0f, restartIfPlaying);
	}

	public void PlayBonusMusic()
	{
		loop = true;
		musicAudioIntro = null;
		musicAudioLoop = musicBonusMenuLoop;
		RestartMusic(0f);
	}

	/// <summary>
	/// Reapplies the current loop clip, base volume and mute settings without stopping or starting
	/// playback.
	/// </summary>
	private void ResetVolume()
	{
		musicLoop.clip = musicAudioLoop;
		musicLoop.volume = musicLoopVolume;
		musicLoop.loop = loop;
		musicLoop.mute = MuteMusic;
		audio1.mute = MuteSfx;
	}

	public AudioClip GetCurrentMusicLoop()
	{
		return musicAudioLoop;
	}

	public void PlayMusicLoopClip(AudioClip audioClip)
	{
		loop = true;
		musicAudioIntro = null;
		musicAudioLoop = audioClip;
		RestartMusic(0f);
	}

	/// <summary>
	/// An instant change with no tween; a running volume tween can overwrite it on its next update.
	/// </summary>
	public void ReduceMusicVolume()
	{
		musicLoop.volume = musicLoopVolume * 0.5f;
	}

	/// <summary>
	/// Also stops musicLoop2, which ends stage-clear music.
	/// </summary>
	public void ResetMusicVolume()
	{
		if (musicLoop != null)
		{
			musicLoop.volume = musicLoopVolume;
		}
		if (musicLoop2 != null)
		{
			musicLoop2.Stop();
		}
	}

	public void PlayGameOverMusic()
	{
		PlayGameOverMusic(0f);
	}

	/// <summary>
	/// Halves the current volume rather than the base volume, so repeated calls compound: 0.8
	/// becomes 0.4, then 0.2.
	/// </summary>
	public void PlayContinueMusic()
	{
		ChangeMusicVolume(musicLoop.volume * 0.5f, 0f);
	}

	/// <summary>
	/// With a game-over clip, switches to it after the delay. Without one, it ducks the loop over
	/// the delay, to 75% on stage clear and 50% otherwise; for example, 0.8 becomes 0.6 or 0.4.
	/// </summary>
	public void PlayGameOverMusic(float delay)
	{
		if (musicGameOverLoop != null)
		{
			musicAudioIntroDelayed = null;
			musicAudioLoopDelayed = musicGameOverLoop;
			StartCoroutine("PlayMusicWithDelay", delay);
		}
		else if (GameStateManager.Instance.GetGameInfo().IsStageClear)
		{
			ChangeMusicVolume(musicLoop.volume * 0.75f, delay);
		}
		else
		{
			ChangeMusicVolume(musicLoop.volume * 0.5f, delay);
		}
	}

	/// <summary>
	/// Records which sources were playing so ResumeMusic restarts only those; musicLoop2 is not
	/// paused.
	/// </summary>
	public void PauseMusic()
	{
		musicIntroPaused = musicIntro != null && musicIntro.isPlaying;
		musicLoopPaused = musicLoop != null && musicLoop.isPlaying;
		if (musicIntro != null && musicIntro.isPlaying)
		{
			musicIntro.Pause();
		}
		if (musicLoop != null && musicLoop.isPlaying)
		{
			musicLoop.Pause();
		}
	}

	/// <summary>
	/// Ends by calling ResetMusicVolume, which restores the base loop volume and stops musicLoop2.
	/// </summary>
	public void ResumeMusic()
	{
		if (musicIntro != null && musicIntroPaused)
		{
			musicIntro.Play();
		}
		if (musicLoop != null && musicLoopPaused)
		{
			musicLoop.Play();
		}
		musicIntroPaused = false;
		musicLoopPaused = false;
		ResetMusicVolume();
	}

	public void PlaySplashScreenMusic()
	{
		loop = false;
		musicAudioIntro = null;
		musicAudioLoop = musicSplashScreen;
		RestartMusic(0f);
	}

	public void PlayIntroMusic()
	{
		loop = false;
		musicAudioIntro = null;
		musicAudioLoop = musicIntroLoop;
		RestartMusic(0f);
	}

	/// <summary>
	/// When the chosen loop is already the current one, the music is not restarted; it is only
	/// started if it is stopped, and its volume is restored, so the track keeps its position.
	/// Otherwise the game intro plays first and then the loop. With num -1, picking the loop also
	/// advances the random index.
	/// </summary>
	private void PlayGameInternal(int num)
	{
		loop = true;
		AudioClip gameLoop = GetMusicGameLoop(num);
		if (gameLoop != musicAudioLoop)
		{
			musicAudioIntro = musicGameIntro;
			musicAudioLoop = gameLoop;
			RestartMusic(0f);
		}
		else
		{
			if (!musicLoop.isPlaying)
			{
				musicLoop.Play();
			}
			ResetMusicVolume();
		}
	}

	/// <summary>
	/// A positive delay goes through PlayMusicWithDelay. That coroutine always restarts the music,
	/// even when the loop is unchanged, and because an intro is set, RestartMusic takes the intro
	/// branch.
	/// </summary>
	public void PlayGameMusic(int num, float delay)
	{
		if (delay <= 0f)
		{
			PlayGameInternal(num);
			return;
		}
		musicAudioIntroDelayed = musicGameIntro;
		musicAudioLoopDelayed = GetMusicGameLoop(num);
		StartCoroutine("PlayMusicWithDelay", delay);
	}

	public void PlayGameMusic(float delay)
	{
		if (delay <= 0f)
		{
			PlayGameInternal(-1);
			return;
		}
		musicAudioIntroDelayed = musicGameIntro;
		musicAudioLoopDelayed = GetMusicGameLoop();
		StartCoroutine("PlayMusicWithDelay", delay);
	}

	private AudioClip GetMusicGameLoop()
	{
		return GetMusicGameLoop(-1);
	}

	/// <summary>
	/// Returns null for a null or empty array. With -1 it returns the clip at the stored index and
	/// then draws a random index for next time. Otherwise it uses num modulo the length: 5 with
	/// three clips gives index 2. num must be -1 or non-negative, because C# % keeps the sign of
	/// num.
	/// </summary>
	private AudioClip GetMusicGameLoop(int num)
	{
		AudioClip audioClip = null;
		if (musicGameLoop != null && musicGameLoop.Length > 0)
		{
			if (num == -1)
			{
				audioClip = musicGameLoop[nextGameLoopIndex];
				nextGameLoopIndex = UnityEngine.Random.Range(0, musicGameLoop.Length);
			}
			else
			{
				audioClip = musicGameLoop[num % musicGameLoop.Length];
			}
		}
		return audioClip;
	}

	/// <summary>
	/// If a RestartMusic or ChangeMusic call happens during the wait, this does nothing, so the
	/// later music request wins.
	/// </summary>
	protected IEnumerator PlayMusicWithDelay(float delay)
	{
		restartFlag = false;
		musicChanged = false;
		yield return new WaitForSeconds(delay);
		if (!restartFlag && !musicChanged)
		{
			loop = true;
			musicAudioIntro = musicAudioIntroDelayed;
			musicAudioLoop = musicAudioLoopDelayed;
			musicAudioIntroDelayed = null;
			musicAudioLoopDelayed = null;
			RestartMusic(1f);
		}
	}

	/// <summary>
	/// Stops intro and loop and sets up the game intro and next game loop without playing them. It
	/// indexes musicGameLoop directly, so that array must not be empty. Unity also calls a method
	/// with this name in the editor when the component is added or reset.
	/// </summary>
	public void Reset()
	{
		if (musicIntro != null)
		{
			musicIntro.Stop();
		}
		if (musicLoop != null)
		{
			musicLoop.Stop();
		}
		musicAudioIntro = musicGameIntro;
		musicAudioLoop = musicGameLoop[nextGameLoopIndex];
		ResetMusicVolume();
	}

	/// <summary>
	/// Fades intro and loop from the current loop volume to 0 over musicTransitionTime.
	/// OnCompleteTransition then calls RestartMusic, which fades the new loop in over the same
	/// time: with 10 s, that is 10 s out and 10 s in when there is no intro. The named tween is
	/// stopped first, so a repeated call restarts the fade from the current volume.
	/// </summary>
	public void ChangeMusic(AudioClip intro, AudioClip loop)
	{
		musicChanged = true;
		musicAudioIntro = intro;
		musicAudioLoop = loop;
		iTween.StopByName(gameObject, "ChangeMusic");
		iTween.ValueTo(gameObject, iTween.Hash("name", "ChangeMusic", "from", musicLoop.volume, "to", 0, "onupdatetarget", gameObject, "onupdate", "OnUpdateTransition", "oncompletetarget", gameObject, "oncomplete", "OnCompleteTransition", "time", musicTransitionTime, "easetype", iTween.EaseType.linear));
	}

	/// <summary>
	/// Tweens the loop to an absolute volume, unlike OnUpdateMusicVolume, which scales the base
	/// volume. Stopping the same-named tween first means the latest target wins.
	/// </summary>
	public void ChangeMusicVolume(float finalVolume, float time)
	{
		iTween.StopByName(gameObject, "ChangeMusicVolume");
		iTween.ValueTo(gameObject, iTween.Hash("name", "ChangeMusicVolume", "from", musicLoop.volume, "to", finalVolume, "onupdatetarget", gameObject, "onupdate", "OnUpdateMusicVolume2", "time", time, "easetype", iTween.EaseType.linear));
	}

	public void OnUpdateMusicVolume2(float val)
	{
		if (musicLoop != null)
		{
			musicLoop.volume = val;
		}
	}

	private void RestartMusic(float transitionTime)
	{
		RestartMusic(transitionTime, true);
	}

	/// <summary>
	/// Central music restart. restartFlag cancels a pending delayed change. restartLoop keeps an
	/// already matching loop running when restartIfPlaying is false.
	/// </summary>
	private void RestartMusic(float transitionTime, bool restartIfPlaying)
	{
		restartFlag = true;
		if (musicLoop2 != null)
		{
			musicLoop2.Stop();
		}
		bool restartLoop = restartIfPlaying || musicLoop.clip != musicAudioLoop;
		if (musicIntro != null && (restartIfPlaying || musicIntro.clip != musicAudioIntro))
		{
			musicIntro.Stop();
		}
		if (musicLoop != null && restartLoop)
		{
			musicLoop.Stop();
		}
		musicLoop.clip = musicAudioLoop;
		musicLoop.volume = musicLoopVolume;
		musicLoop.loop = loop;
		// Stops every iTween on this object, including ChangeMusic fades and volume ducks, so
		// older tweens cannot overwrite the volumes set here.
		iTween.Stop(gameObject);
		if (musicAudioIntro != null)
		{
			musicIntro.clip = musicAudioIntro;
			musicIntro.volume = musicIntroVolume;
			musicIntro.loop = false;
			if (!musicIntroPaused)
			{
				musicIntro.Play();
			}
			// Tweens 0 to 1 over the intro's length; each step sets the loop volume, and on
			// completion OnCompleteIntro stops the intro and starts the loop, so the loop begins
			// as the intro ends.
			iTween.ValueTo(gameObject, iTween.Hash("name", "IntroVolume", "from", 0f, "to", 1f, "onupdatetarget", gameObject, "onupdate", "OnUpdateMusicVolume", "oncompletetarget", gameObject, "oncomplete", "OnCompleteIntro", "time", musicAudioIntro.length, "easetype", iTween.EaseType.linear));
			musicIntro.mute = MuteMusic;
		}
		else if (musicAudioLoop != null)
		{
			if (!musicLoopPaused && restartLoop)
			{
				musicLoop.Play();
			}
			// Fades the loop in from 0: with base 0.8 and a 1 s transition, the volume is 0.4 at
			// 0.5 s. OnCompleteIntro then sets the exact base volume.
			if (transitionTime > 0f)
			{
				musicLoop.volume = 0f;
				iTween.ValueTo(gameObject, iTween.Hash("name", "LoopVolume", "from", 0f, "to", 1f, "onupdatetarget", gameObject, "onupdate", "OnUpdateMusicVolume", "oncompletetarget", gameObject, "oncomplete", "OnCompleteIntro", "time", transitionTime, "easetype", iTween.EaseType.linear));
			}
		}
		// Reapplies mute because the Play*Music methods can be called while muted.
		musicLoop.mute = MuteMusic;
		audio1.mute = MuteSfx;
	}

	/// <summary>
	/// Completion callback for both the intro and loop-fade tweens; it does not start the loop
	/// while music is paused.
	/// </summary>
	public void OnCompleteIntro()
	{
		musicIntro.Stop();
		musicLoop.volume = musicLoopVolume;
		if (!musicLoop.isPlaying && !musicLoopPaused)
		{
			musicLoop.Play();
		}
	}

	/// <summary>
	/// Applies the same value to both sources, so the intro also fades from the loop's volume.
	/// </summary>
	public void OnUpdateTransition(float val)
	{
		musicLoop.volume = val;
		musicIntro.volume = val;
	}

	public void OnCompleteTransition()
	{
		RestartMusic(musicTransitionTime);
	}

	public void OnUpdateMusicVolume(float val)
	{
		musicLoop.volume = musicLoopVolume * val;
	}

	private void Update()
	{
	}

	private void PlayOneShot(AudioClip audioToPlay, float vol)
	{
		PlayOneShot(audioToPlay, vol, audio1);
	}

	/// <summary>
	/// A delay of zero or less plays immediately; otherwise a coroutine plays on audio1 after
	/// waiting.
	/// </summary>
	private void PlayOneShot(AudioClip audioToPlay, float vol, float delay)
	{
		if (delay <= 0f)
		{
			PlayOneShot(audioToPlay, vol, audio1);
		}
		else
		{
			StartCoroutine(PlayOneShotDelayed(audioToPlay, vol, audio1, delay));
		}
	}

	private IEnumerator PlayOneShotDelayed(AudioClip audioToPlay, float vol, AudioSource audioSrc, float delay)
	{
		yield return new WaitForSeconds(delay);
		PlayOneShot(audioToPlay, vol, audio1);
	}

	private void PlayOneShot(AudioClip audioToPlay, float vol, AudioSource audioSrc)
	{
		audioSrc.PlayOneShot(audioToPlay, vol);
	}

	public void PlayMenuScoreHit()
	{
		float volume = soundSfxVolume;
		if (audioMenu_ScoreHit != null)
		{
			audio1.PlayOneShot(audioMenu_ScoreHit, volume);
		}
	}

	public void PlayPlayerMovement()
	{
		float volume = soundSfxVolume;
		if (audio_PlayerMovement != null)
		{
			PlayOneShot(audio_PlayerMovement, volume);
		}
	}

	/// <summary>
	/// Throttled to one play per 0.075 s; calls at 1.00 s and 1.05 s play once. The timestamp
	/// updates only when the clip plays.
	/// </summary>
	public void PlayMenuSlice()
	{
		if (Time.time - lastSlicePlayedTime >= 0.075f)
		{
			float volume = soundSfxVolume;
			if (audioMenu_Slice != null)
			{
				PlayOneShot(audioMenu_Slice, volume);
				lastSlicePlayedTime = Time.time;
			}
		}
	}

	public void PlayMenuSlice2()
	{
		PlayMenuSlice2(0f);
	}

	public void PlayMenuSlice2(float delay)
	{
		float volume = soundSfxVolume;
		if (audioMenu_Slice2 != null)
		{
			PlayOneShot(audioMenu_Slice2, volume, delay);
		}
	}

	public void PlayMenuSlice3()
	{
		float volume = soundSfxVolume;
		if (audioMenu_Slice3 != null)
		{
			PlayOneShot(audioMenu_Slice3, volume);
		}
	}

	public void PlaySideCollision()
	{
		float volume = soundSfxVolume;
		if (audioGame_SideCollision != null)
		{
			PlayOneShot(audioGame_SideCollision, volume);
		}
	}

	public void PlayPowerUp()
	{
		float volume = soundSfxVolume;
		if (audio_PowerUp != null)
		{
			PlayOneShot(audio_PowerUp, volume);
		}
	}

	public void PlayGameOverSound()
	{
		float volume = soundSfxVolume;
		if (audioMenu_GameOver != null)
		{
			PlayOneShot(audioMenu_GameOver, volume);
		}
	}

	public void PlayGameStartSound()
	{
		float volume = soundSfxVolume;
		if (audioMenu_GameStart != null)
		{
			PlayOneShot(audioMenu_GameStart, volume);
		}
	}

	public void PlayHighscoreSound()
	{
		float volume = soundSfxVolume;
		if (audioMenu_Highscore != null)
		{
			PlayOneShot(audioMenu_Highscore, volume);
		}
	}

	public void PlayHighscoreReachedSound()
	{
		float volume = soundSfxVolume;
		if (audioMenu_HighscoreReached != null)
		{
			PlayOneShot(audioMenu_HighscoreReached, volume);
		}
	}

	public void PlayChangeStageSound()
	{
		float volume = soundSfxVolume;
		if (audioMenu_ChangeStageSound != null)
		{
			PlayOneShot(audioMenu_ChangeStageSound, volume);
		}
	}

	public void PlayGameOverVoice()
	{
		float volume = soundSfxVolume;
		if (audioMenu_GameOverVoice != null)
		{
			PlayOneShot(audioMenu_GameOverVoice, volume);
		}
	}

	public void PlayHudMsgIn()
	{
		float volume = soundSfxVolume;
		if (audioHUD_msgIn != null)
		{
			PlayOneShot(audioHUD_msgIn, volume);
		}
	}

	public void PlayHudMsgOut()
	{
		float volume = soundSfxVolume;
		if (audioHUD_msgOut != null)
		{
			PlayOneShot(audioHUD_msgOut, volume);
		}
	}

	public void PlayHudMsgSuccess()
	{
		PlayHudMsgSuccess(0);
	}

	public void PlayHudMsgWave()
	{
		float volume = soundSfxVolume;
		if (audioHUD_msgWave != null)
		{
			PlayOneShot(audioHUD_msgWave, volume);
		}
	}

	/// <summary>
	/// Only the upper bound is checked, so index must be non-negative.
	/// </summary>
	public void PlayHudMsgSuccess(int index)
	{
		float volume = soundSfxVolume;
		if (audioHUD_msgSuccess != null && index < audioHUD_msgSuccess.Length)
		{
			PlayOneShot(audioHUD_msgSuccess[index], volume);
		}
	}

	public void PlayMenuButtonPress()
	{
		PlayMenuButtonPress(1);
	}

	/// <summary>
	/// 1, 2 and 3 pick the press, second press and slice clips; 3 skips the slice throttle. Any
	/// other value, or a missing clip, plays nothing.
	/// </summary>
	public void PlayMenuButtonPress(int sound)
	{
		float volume = soundSfxVolume;
		if (audioMenu_ButtonPress != null && sound == 1)
		{
			PlayOneShot(audioMenu_ButtonPress, volume);
		}
		else if (audioMenu_ButtonPress2 != null && sound == 2)
		{
			PlayOneShot(audioMenu_ButtonPress2, volume);
		}
		else if (audioMenu_Slice != null && sound == 3)
		{
			PlayOneShot(audioMenu_Slice, volume);
		}
	}

	public void PlayMenuButtonLocked()
	{
		float volume = soundSfxVolume;
		if (audioMenu_ButtonLockedPress != null)
		{
			PlayOneShot(audioMenu_ButtonLockedPress, volume);
		}
	}

	public void PlayMenuItemSelected()
	{
		float volume = soundSfxVolume;
		if (audioMenu_ItemSelected != null)
		{
			PlayOneShot(audioMenu_ItemSelected, volume);
		}
	}

	/// <summary>
	/// Uses the same clip as PlayMenuItemDeselected.
	/// </summary>
	public void PlayMenuItemTooltip()
	{
		float volume = soundSfxVolume;
		if (audioMenu_ItemDeselected != null)
		{
			PlayOneShot(audioMenu_ItemDeselected, volume);
		}
	}

	public void PlayMenuItemEnabled()
	{
		float volume = soundSfxVolume;
		if (audioMenu_ItemEnabled != null)
		{
			PlayOneShot(audioMenu_ItemEnabled, volume);
		}
	}

	public void PlayMenuItemDeselected()
	{
		float volume = soundSfxVolume;
		if (audioMenu_ItemDeselected != null)
		{
			PlayOneShot(audioMenu_ItemDeselected, volume);
		}
	}

	/// <summary>
	/// Only DEFAULT is throttled, and only its plays update the timestamp; types not listed play
	/// nothing.
	/// </summary>
	public void PlayItemCollectSound(CollectableType type)
	{
		float volume = soundSfxVolume;
		AudioClip audioClip = null;
		AudioClip audioClip2 = null;
		switch (type)
		{
		case CollectableType.DEFAULT:
			if (Time.time - lastItemCollectedPlayedTime >= lastPlayedThrehold)
			{
				audioClip = audioDefaultCollect;
				lastItemCollectedPlayedTime = Time.time;
			}
			break;
		case CollectableType.COIN:
			audioClip = audioCoinCollect;
			break;
		case CollectableType.SCORE_MULTIPLIER:
			audioClip = audioMultiplierCollect;
			break;
		case CollectableType.LOSE_MULTIPLIER:
			audioClip = audioMultiplierLost;
			break;
		case CollectableType.CHANGE_STAGE:
			audioClip = audioMenu_ChangeStageSound;
			break;
		}
		if (audioClip != null)
		{
			PlayOneShot(audioClip, volume);
		}
		if (audioClip2 != null)
		{
			PlayOneShot(audioClip2, volume);
		}
	}

	public void PlayCollision()
	{
		float volume = soundSfxVolume;
		if (audioCollision != null)
		{
			PlayOneShot(audioCollision, volume);
		}
	}

	public void PlaySeparation()
	{
		float volume = soundSfxVolume;
		if (audioSeparation != null)
		{
			PlayOneShot(audioSeparation, volume);
		}
	}

	public void PlayExplosionSound(Enums.ExplosionType type)
	{
		PlayExplosionSound(type, false);
	}

	/// <summary>
	/// The throttle skips every type except PLAYER, but every played explosion updates the
	/// timestamp, so a small explosion within 0.05 s after a player explosion is dropped.
	/// </summary>
	public void PlayExplosionSound(Enums.ExplosionType type, bool playVoice)
	{
		if (Time.time - lastExplosionPlayedTime < lastPlayedThrehold && type != Enums.ExplosionType.PLAYER)
		{
			return;
		}
		float volume = soundSfxVolume;
		AudioClip audioClip = null;
		switch (type)
		{
		case Enums.ExplosionType.SMALL:
			audioClip = GetSmallExplosionClip();
			break;
		case Enums.ExplosionType.PLAYER:
			audioClip = audioExplosionPlayer;
			break;
		case Enums.ExplosionType.TILE:
			audioClip = audioExplosionTile;
			break;
		}
		if (audioClip != null)
		{
			PlayOneShot(audioClip, volume);
		}
		if (type == Enums.ExplosionType.PLAYER && playVoice)
		{
			StartCoroutine(PlayPlayerDeath());
		}
		lastExplosionPlayedTime = Time.time;
	}

	/// <summary>
	/// Plays the hit-death clip, then the death clip 0.45 s later.
	/// </summary>
	private IEnumerator PlayPlayerDeath()
	{
		if (audioPlayerHitDeath != null)
		{
			PlayOneShot(audioPlayerHitDeath, soundSfxVolume);
		}
		yield return new WaitForSeconds(0.45f);
		if (audioPlayerDeath != null)
		{
			PlayOneShot(audioPlayerDeath, soundSfxVolume);
		}
	}

	private AudioClip GetSmallExplosionClip()
	{
		AudioClip audioClip = null;
		if (audioExplosionSmall != null && audioExplosionSmall.Length > 0)
		{
			audioClip = audioExplosionSmall[nextSmallExplosion];
			nextSmallExplosion = UnityEngine.Random.Range(0, audioExplosionSmall.Length);
		}
		return audioClip;
	}

	public void PlayHitSound()
	{
		if (audioHit != null && audioHit.Length > 0)
		{
			if (Time.time - lastHitPlayedTime < lastPlayedThrehold)
			{
				return;
			}
			float volume = soundSfxVolume;
			PlayOneShot(audioHit[nextHit], volume);
			nextHit = UnityEngine.Random.Range(0, audioHit.Length);
			lastHitPlayedTime = Time.time;
		}
	}

	/// <summary>
	/// Cycles clips in order and is not throttled.
	/// </summary>
	public void PlayPlayerHitSound()
	{
		if (audioPlayerHit != null && audioPlayerHit.Length > 0)
		{
			float volume = soundSfxVolume;
			PlayOneShot(audioPlayerHit[nextPlayerHit], volume);
			nextPlayerHit = (nextPlayerHit + 1) % audioPlayerHit.Length;
		}
	}

	/// <summary>
	/// Halves the music right away; it stays lowered until something restores it, such as
	/// ResetMusicVolume or a restart.
	/// </summary>
	public void PlayHolyChoir()
	{
		if (audioHolyChoir != null)
		{
			ChangeMusicVolume(musicLoop.volume * 0.5f, 0f);
			PlayOneShot(audioHolyChoir, soundSfxVolume);
		}
	}

	public void PlayBoxAppearingSound()
	{
		if (audioBoxAppearing != null)
		{
			ChangeMusicVolume(musicLoop.volume * 0.5f, 0f);
			PlayOneShot(audioBoxAppearing, soundSfxVolume);
		}
	}

	public void PlayGiftReceivedMusic()
	{
		if (musicGiftReceived != null)
		{
			loop = true;
			musicAudioIntro = null;
			musicAudioLoop = musicGiftReceived;
			RestartMusic(0f);
		}
	}

	/// <summary>
	/// Ducks the music, then plays the gift sound 0.15 s later.
	/// </summary>
	public void PlayGiftReceivedSound()
	{
		if (audioGiftReceived != null)
		{
			ChangeMusicVolume(musicLoop.volume * 0.5f, 0f);
			StartCoroutine(PlayOneShotDelayed(audioGiftReceived, soundSfxVolume, audio1, 0.15f));
		}
	}

	/// <summary>
	/// Always saves the preference, but changes the sources only when music is not
	/// runtime-disabled, so disabled music stays silent until EnableMusic applies the saved choice.
	/// </summary>
	public void SetMuteMusic(bool mute)
	{
		MuteMusic = mute;
		if (!musicDisabled)
		{
			musicIntro.mute = mute;
			musicLoop.mute = mute;
			musicLoop2.mute = mute;
		}
	}

	/// <summary>
	/// Same pattern as SetMuteMusic, gated by audioDisabled.
	/// </summary>
	public void SetMuteSfx(bool mute)
	{
		MuteSfx = mute;
		if (!audioDisabled)
		{
			audio1.mute = mute;
			if (audio2 != null)
			{
				audio2.mute = mute;
			}
		}
	}
}
