/*
 * A single persistent audio object plays every background track and sound effect in the game from
 * clip lists set in the inspector. Each play request picks a template AudioSource by
 * AudioSourceType, spawns a new source from it with this transform, gives it a clip chosen at
 * random or by index, and copies the template's loop, priority, volume and pitch onto it.
 * Background music runs through _currentBGM. Start plays the intro, and a coroutine crossfades it
 * into a main-menu track near its end; after that, OnCrossFadeBGM and OnFadeToBGM swap the track
 * or reshape its volume. When MusicOn is false, most play calls return before spawning anything,
 * while OnMute flips the mute flag on child sources that already exist. Some effects are tagged so
 * later calls can find them among this object's children to fade them, stop them or avoid starting
 * duplicates.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Audio;


public class MySoundManager : MonoBehaviour
{
    /// <summary>
    /// Values 0 to 3 match the first four AudioSourceType values, but the code links the two enums
    /// through the SoundRandomEffect fields, not by casting.
    /// </summary>
    public enum BGMType
    {
        BGMIntro = 0,
        BGMMainMenu,
        BGMMainGame,
        BGMEndGame,
    }

    /// <summary>
    /// Chooses which template GetAudioSource returns; Count is a sentinel that falls to the default
    /// case and yields null.
    /// </summary>
    [System.Serializable]
    public enum AudioSourceType
    {
        BGMIntro = 0,
        BGMMainMenu,
        BGMMainGame,
        BGMEndGame,
        SFXMainMenu,
        SFXMainGame,
        SFXEndGame,
        SFXSocial,
        SFXCharacter,
        Count
    }

    /// <summary>
    /// Pairs a template source with the clips one effect can play. Random picks use the integer
    /// Random.Range(0, n), which returns 0 to n-1, so each list needs at least one clip.
    /// </summary>
    [System.Serializable]
    public class SoundRandomEffect
    {
        public AudioSourceType audioSourceType;
        public List<AudioClip> audioClips;
    }

    /// <summary>
    /// Base for skin-dependent effects. OnPlayCharacterSkinSFX casts it to the player or pet
    /// subclass according to its bool argument, so the flag and the concrete type must agree.
    /// </summary>
    [System.Serializable]
    public class CharacterSoundEffect
    {
        public AudioSourceType audioSourceType = AudioSourceType.SFXCharacter;
    }

    [System.Serializable]
    public class PlayerSoundRandomEffect : CharacterSoundEffect
    {
        /// <summary>
        /// One entry per PlayerType, indexed by GameManager.CurrentPlayerType cast to int; entry 0
        /// also serves as the fallback list.
        /// </summary>
        public RandomPlayerTypeClip[] playerSoundEffects = new RandomPlayerTypeClip[(int)PlayerType.Count];
    }
    
    [System.Serializable]
    public class PetSoundRandomEffect : CharacterSoundEffect
    {
        /// <summary>
        /// One entry per PetType, indexed by GameManager.CurrentPetType cast to int; entry 0 also
        /// serves as the fallback list.
        /// </summary>
        public RandomPetTypeClip[] petSoundEffects = new RandomPetTypeClip[(int)PetType.Count];
    }

    [System.Serializable]
    public class RandomPlayerTypeClip
    {
        public PlayerType playerType;
        public List<AudioClip> audioClips;
    }

    [System.Serializable]
    public class RandomPetTypeClip
    {
        public PetType petType;
        public List<AudioClip> audioClips;
    }

    /// <summary>
    /// Set by Awake for the first copy, or lazily by the Instance getter.
    /// </summary>
    private static MySoundManager _instance;

    /// <summary>
    /// Records which track is meant to be playing; AutoCrossFadeFromIntroBGM reads it to drop its
    /// automatic switch when another crossfade was requested during the intro.
    /// </summary>
    private BGMType _bgmType;

    [Header("Mixer Snapshot")]
    public AudioMixerSnapshot mobileSnapshot;

    public AudioMixerSnapshot tvosSnapshot;

    /// <summary>
    /// Templates looked up by GetAudioSource; their loop, priority, volume and pitch are copied
    /// onto each source spawned from them.
    /// </summary>
    [SerializeField]
    [Header("Audio source")]
    private AudioSource _bgmIntroAudioPrefab;

    [SerializeField]
    private AudioSource _bgmMainMenuAudioPrefab;
    [SerializeField]
    private AudioSource _bgmMainGameAudioPrefab;
    [SerializeField]
    private AudioSource _bgmEndGameAudioPrefab;

    [SerializeField]
    private AudioSource _sfxMainMenuAudioPrefab;
    [SerializeField]
    private AudioSource _sfxMainGameAudioPrefab;
    [SerializeField]
    private AudioSource _sfxEndGameAudioPrefab;
    [SerializeField]
    private AudioSource _sfxSocialAudioPrefab;
    [SerializeField]
    private AudioSource _sfxCharacterAudioPrefab;

    /// <summary>
    /// Each field names its template through audioSourceType and lists candidate clips;
    /// PlayIntroBGM, OnCrossFadeBGM and AutoCrossFadeFromIntroBGM read the BGM ones.
    /// </summary>
    [Header("Sound Setting")]
    [Header("BGM")]
    public SoundRandomEffect bgmIntroAudio;
    public SoundRandomEffect bgmMainMenuAudio;
    public SoundRandomEffect bgmMainGameAudio;
    public SoundRandomEffect bgmEndGameAudio;

    [Header("SFX")]
    public SoundRandomEffect appearCharacterMenuAudio;
    public SoundRandomEffect appearGameNameAudio;

    public SoundRandomEffect shopBuyFailAudio;
    public SoundRandomEffect shopBuySuccessAudio;
    public SoundRandomEffect shopSelectCharacterAudio;

    public SoundRandomEffect tapButtonAudio;
    public SoundRandomEffect buttonFocusAudio;
    public SoundRandomEffect giftErrorClickAudio;

    public SoundRandomEffect cheeringAudio;

    public SoundRandomEffect clapBoardAudio;

    public SoundRandomEffect countdownAudio;

    public SoundRandomEffect notificationMainGameAudio;

    public SoundRandomEffect pauseGameAudio;

    public SoundRandomEffect pickUpCoinAudio;

    public SoundRandomEffect appearTutorialCharacterAudio;
    public SoundRandomEffect disappearTutorialCharacterAudio;
    public SoundRandomEffect appearTextTutorialAudio;

    public SoundRandomEffect springDoubleAudio;
    public SoundRandomEffect springNormalAudio;

    public SoundRandomEffect adsGiftOpenAudio;
    public SoundRandomEffect giftSpinItemAudio;
    public SoundRandomEffect giftHearthItemAudio;
    public SoundRandomEffect luckywheelPickCoinAudio;
    public SoundRandomEffect luckywheelCircleBlinkAudio;
    public SoundRandomEffect luckywheelCountdownAudio;
    public SoundRandomEffect luckywheelCountupAudio;
    public SoundRandomEffect luckywheelTapAudio;
    public SoundRandomEffect luckywheelRotateAudio;

    public SoundRandomEffect jeeringAudio;

    public SoundRandomEffect newBestAudio;
    public SoundRandomEffect newBestPrepareAudio;
    public SoundRandomEffect newBestOnFlewAudio;
    public SoundRandomEffect newBestDropLevel1Audio;
    public SoundRandomEffect newBestDropLevel2Audio;
    public SoundRandomEffect newBestDropLevel3Audio;
    public SoundRandomEffect newBestDropLevel4Audio;
    public SoundRandomEffect newBestDropLevel5Audio;

    public SoundRandomEffect notificationEndGameAudio;
    public SoundRandomEffect notificationEndGameBestComeOnAudio;

    public SoundRandomEffect fireworkAudio;

    public SoundRandomEffect appearScoreAudio;

    public SoundRandomEffect leaderboardCloseAudio;
    public SoundRandomEffect leaderboardOpenAudio;
    public SoundRandomEffect leaderboardScrollAudio;

    public SoundRandomEffect takeScreenshotAudio;

    public SoundRandomEffect noInternetConnectAudio;

    /// <summary>
    /// Played through OnPlayCharacterSkinSFX; the player fields need the true flag and
    /// petLandingAudio needs the false flag.
    /// </summary>
    [Header("Character SFX")]
    public PlayerSoundRandomEffect playerJumpingAudio;
    public PlayerSoundRandomEffect playerFireJumpAudio;
    public PlayerSoundRandomEffect playerClingRopeAudio;
    public PlayerSoundRandomEffect playerReleaseRopeAudio;
    public PlayerSoundRandomEffect playerLaughAudio;
    public PlayerSoundRandomEffect playerGeneralDiedAudio;
    public PlayerSoundRandomEffect playerRingFireDiedAudio;
    public PlayerSoundRandomEffect playerFallOnGroundAudio;
    public PlayerSoundRandomEffect playerRevivalAudio;
    public PlayerSoundRandomEffect playerRevivalJumpingAudio;
    public PlayerSoundRandomEffect playerExplodeAudio;
    public PetSoundRandomEffect petLandingAudio;

    /// <summary>
    /// The track that the fades act on; CrossFadeBGM replaces it with the incoming source only
    /// after its fade loop ends.
    /// </summary>
    private AudioSource _currentBGM;
    /// <summary>
    /// The last spin source, kept so StopSFXSpinLuckyWheel can lower its pitch or stop it.
    /// </summary>
    private AudioSource _luckywheelSFX;

    /// <summary>
    /// Applied to each new source and pushed to existing children by OnMute.
    /// </summary>
    private bool _isMute;

    private int _bgmIndex;
    /// <summary>
    /// Starts at -1 so the first pick is unrestricted. It is shared across BGM types, so when the
    /// next list has more than one clip, the index just used by another list is avoided there too.
    /// </summary>
    private int _bgmLastIndex = -1;
    /// <summary>
    /// These three carry parameters from OnFadeToBGM to FadeToCurrentBGM, which is started by name
    /// with no argument.
    /// </summary>
    private float _bgmFadeDuration;
    private float _bgmFadeDeltatime;
    private float _bgmVolume;
    /// <summary>
    /// Scales the target volume in both OnFadeToBGM and CrossFadeBGM; at 1 it leaves targets
    /// unchanged.
    /// </summary>
    private float _bgmVolumeFactor = 1;

    /// <summary>
    /// Falls back to a scene search when Awake has not yet stored an instance, and marks the object
    /// it finds to survive scene loads.
    /// </summary>
    public static MySoundManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MySoundManager>();
                DontDestroyOnLoad(_instance.gameObject);
            }

            return _instance;
        }
    }

    /// <summary>
    /// When false, OnPlaySFX, OnPlayCharacterSkinSFX, PlayIntroBGM and PlaySFXScrollLeaderboard
    /// return before spawning; PlaySFXTapSoundButton, OnCrossFadeBGM and the fades do not check it.
    /// </summary>
    public bool MusicOn { get; set; }

    /// <summary>
    /// The first instance persists across scenes and any later copy destroys itself, leaving the
    /// shared MusicOn as the player set it.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (this != _instance)
        {
            Destroy(gameObject);
            return;
        }
        // Instance is already this object at this point, so the getter below does not search the
        // scene.
        _isMute = false;
        Instance.MusicOn = true;
        _bgmVolumeFactor = 1.0f;
    }

    private void Start()
    {
        // PlayIntroBGM returns early while _currentBGM is set, so it starts the intro only when no
        // track exists yet.
        PlayIntroBGM();
    }

    /// <summary>
    /// Maps an AudioSourceType to its template; Count or any value outside the enum returns null.
    /// </summary>
    AudioSource GetAudioSource(AudioSourceType audioType)
    {
        switch (audioType)
        {
            case AudioSourceType.BGMIntro:
                return _bgmIntroAudioPrefab;
            case AudioSourceType.BGMMainMenu:
                return _bgmMainMenuAudioPrefab;
            case AudioSourceType.BGMMainGame:
                return _bgmMainGameAudioPrefab;
            case AudioSourceType.BGMEndGame:
                return _bgmEndGameAudioPrefab;
            case AudioSourceType.SFXMainMenu:
                return _sfxMainMenuAudioPrefab;
            case AudioSourceType.SFXMainGame:
                return _sfxMainGameAudioPrefab;
            case AudioSourceType.SFXEndGame:
                return _sfxEndGameAudioPrefab;
            case AudioSourceType.SFXSocial:
                return _sfxSocialAudioPrefab;
            case AudioSourceType.SFXCharacter:
                return _sfxCharacterAudioPrefab;
            default:
                return null;
        }
    }

    /// <summary>
    /// Returns the spawned source, or null when MusicOn is off or Spawn yields nothing; callers use
    /// the result to tag it. A choiceAudio below zero means a random pick, otherwise it must be a
    /// valid index. For example, with three clips Random.Range(0, 3) gives 0, 1 or 2.
    /// </summary>
    AudioSource OnPlaySFX(SoundRandomEffect soundEffect, float delay = 0f, int choiceAudio = -1, bool manualPitch = false, float pitchValue = 1.0f)
    {
        if (!Instance.MusicOn)
            return null;
        
        AudioSource effectSource = GetAudioSource(soundEffect.audioSourceType);
        AudioSource newSource = effectSource.Spawn(transform);
        if (newSource != null)
        {
            int audioIndex = 0;
            if (choiceAudio < 0)
            {
                int maxCount = soundEffect.audioClips.Count;
                audioIndex = UnityEngine.Random.Range(0, maxCount);
            }
            else
            {
                audioIndex = choiceAudio;
            }
            newSource.clip = soundEffect.audioClips[audioIndex];
            newSource.loop = effectSource.loop;
            newSource.priority = effectSource.priority;
            newSource.volume = effectSource.volume;
            // manualPitch lets PlaySFXSpinLuckyWheel start at its own pitch instead of the
            // template's.
            if (!manualPitch)
                newSource.pitch = effectSource.pitch;
            else
                newSource.pitch = pitchValue;

            // New sources take the current flag because OnMute only reaches sources that already
            // exist.
            newSource.mute = _isMute;

            // A positive delay schedules playback, which lets PlaySFXCoundown queue several ticks
            // in one call.
            if(delay > 0f)
            {
                newSource.PlayDelayed(delay);
            }
            else
            {
                newSource.Play();
            }
        }

        return newSource;
    }

    /// <summary>
    /// Plays a clip chosen for the current player or pet skin. A skin with no clips falls back to
    /// entry 0's list. The skin index must stay below the array length of 6. choiceAudio, when
    /// given, must be valid for whichever list ends up being used. As in OnPlaySFX, the new source
    /// takes the current mute flag.
    /// </summary>
    AudioSource OnPlayCharacterSkinSFX(bool isPlayerSFX, CharacterSoundEffect soundEffect, float delay = 0f, int choiceAudio = -1)
    {
        if (!Instance.MusicOn)
            return null;

        AudioSource effectSource = GetAudioSource(soundEffect.audioSourceType);
        AudioSource newSource = effectSource.Spawn(transform);
        if (newSource != null)
        {
            AudioClip clip = null;
            int maxCount = 0;
            int audioIndex = 0;

            if (isPlayerSFX)
            {
                // The cast throws InvalidCastException if a pet effect is passed with isPlayerSFX
                // true, and the pet branch's cast does the same for the reverse case.
                PlayerSoundRandomEffect player = (PlayerSoundRandomEffect)soundEffect;
                RandomPlayerTypeClip clips = player.playerSoundEffects[(int)GameManager.CurrentPlayerType];
                maxCount = clips.audioClips.Count;
                if(maxCount == 0)
                {
                    clips = player.playerSoundEffects[0];
                    maxCount = clips.audioClips.Count;
                }
                if (choiceAudio < 0)
                {
                    audioIndex = UnityEngine.Random.Range(0, maxCount);
                }
                else
                {
                    audioIndex = choiceAudio;
                }
                clip = clips.audioClips[audioIndex];
            }
            else
            {
                PetSoundRandomEffect pet = (PetSoundRandomEffect)soundEffect;
                RandomPetTypeClip clips = pet.petSoundEffects[(int)GameManager.CurrentPetType];
                maxCount = clips.audioClips.Count;
                if (maxCount == 0)
                {
                    clips = pet.petSoundEffects[0];
                    maxCount = clips.audioClips.Count;
                }
                if (choiceAudio < 0)
                {
                    audioIndex = UnityEngine.Random.Range(0, maxCount);
                }
                else
                {
                    audioIndex = choiceAudio;
                }
                clip = clips.audioClips[audioIndex];
            }

            newSource.clip = clip;
            newSource.loop = effectSource.loop;
            newSource.priority = effectSource.priority;
            newSource.volume = effectSource.volume;
            // Unlike OnPlaySFX, there is no pitch override here; the template's pitch always
            // applies.
            newSource.pitch = effectSource.pitch;
            newSource.mute = _isMute;

            if (delay > 0f)
            {
                newSource.PlayDelayed(delay);
            }
            else
            {
                newSource.Play();
            }
        }

        return newSource;
    }

    /// <summary>
    /// Plays the first intro clip once without looping and leaves the switch to menu music to
    /// AutoCrossFadeFromIntroBGM. It does nothing while MusicOn is false or a BGM source already
    /// exists.
    /// </summary>
    void PlayIntroBGM()
    {
        if (!Instance.MusicOn)
            return;
        if (Instance._currentBGM != null)
            return;

        _bgmType = BGMType.BGMIntro;
        AudioSource effectSource = GetAudioSource(bgmIntroAudio.audioSourceType);
        _currentBGM = effectSource.Spawn(transform);

        if (_currentBGM != null)
        {
            _currentBGM.clip = bgmIntroAudio.audioClips[0];
            _currentBGM.loop = false;
            _currentBGM.Play();

            StartCoroutine(AutoCrossFadeFromIntroBGM());
        }
    }

    /// <summary>
    /// OnMute uses this as audible feedback. It skips the MusicOn check and the mute flag, so the
    /// tap is heard even right after muting.
    /// </summary>
    void PlaySFXTapSoundButton()
    {
        AudioSource effectSource = GetAudioSource(tapButtonAudio.audioSourceType);
        AudioSource newSource = effectSource.Spawn(transform);

        if (newSource != null)
        {
            int randomAudio = UnityEngine.Random.Range(0, tapButtonAudio.audioClips.Count);
            newSource.clip = tapButtonAudio.audioClips[randomAudio];
            newSource.loop = effectSource.loop;
            newSource.priority = effectSource.priority;
            newSource.volume = effectSource.volume;
            newSource.pitch = effectSource.pitch;

            //TapButton audio will not mute
            newSource.mute = false;

            newSource.Play();
        }
    }

    /// <summary>
    /// StopCoroutine with a string ends only coroutines started with the same string, which is why
    /// FadeToCurrentBGM is started by name below. A new call therefore replaces a running fade, and
    /// the new fade starts from whatever volume the old one reached. A deltaTime above zero sets a
    /// fixed step per frame instead of using frame time.
    /// </summary>
    public void OnFadeToBGM(float volume, float duration, float deltaTime = -1.0f)
    {
        StopCoroutine("FadeToCurrentBGM");

        _bgmVolume = volume * _bgmVolumeFactor;
        _bgmFadeDuration = duration;
        _bgmFadeDeltatime = deltaTime;
        StartCoroutine("FadeToCurrentBGM");
	}

    /// <summary>
    /// Only BGMMainMenu, BGMMainGame and BGMEndGame map to a clip list here. _currentBGM must be
    /// set, because the incoming source copies its mute flag.
    /// </summary>
    public void OnCrossFadeBGM(BGMType nextBGMType, float duration = 1.0f, float endVolume = 1.0f)
    {
        _bgmType = nextBGMType;
        SoundRandomEffect nextBGMSound = null;
        switch (_bgmType)
        {
            case BGMType.BGMIntro:
                break;
            case BGMType.BGMMainMenu:
                nextBGMSound = bgmMainMenuAudio;
                break;
            case BGMType.BGMMainGame:
                nextBGMSound = bgmMainGameAudio;
                break;
            case BGMType.BGMEndGame:
                nextBGMSound = bgmEndGameAudio;
                break;
            default:
                break;
        }
        AudioSource effectSource = GetAudioSource(nextBGMSound.audioSourceType);
        AudioSource nextBGM = effectSource.Spawn(transform);
        int maxCount = nextBGMSound.audioClips.Count;
        // The loop redraws until the index differs from the previous pick; with three clips and a
        // last index of 1, it ends on 0 or 2. With a single clip, index 0 is taken directly, since
        // the loop could never find a different one.
        if (maxCount > 1)
        {
            do
            {
                _bgmIndex = UnityEngine.Random.Range(0, maxCount);
            } while (_bgmIndex == _bgmLastIndex);
        }
        else
        {
            _bgmIndex = 0;
        }

        // Stored before the clip is read, so the next call avoids this pick.
        _bgmLastIndex = _bgmIndex;

        //BGM audio will mute with _isMute flag. So that, we do not need to check mute flag
        nextBGM.volume = effectSource.volume;
        nextBGM.clip = nextBGMSound.audioClips[_bgmIndex];
        nextBGM.mute = _currentBGM.mute;
        StartCoroutine(CrossFadeBGM(nextBGM, duration, endVolume));
    }

    /// <summary>
    /// Walks children from last to first and sets mute on every AudioSource found, which includes
    /// the current BGM when it sits under this transform. With sfx true, the unmuted tap sound
    /// plays afterwards.
    /// </summary>
    public void OnMute(bool mute, bool sfx = true)
    {
        _isMute = mute;
        for (int i = this.transform.childCount - 1; i >= 0; i--)
        {
            Transform tf = this.transform.GetChild(i);
            if (tf)
            {
                AudioSource audioSource = tf.GetComponent<AudioSource>();
                if (audioSource != null)
                {
                    audioSource.mute = _isMute;
                }
            }
        }

        if(sfx)
        {
            PlaySFXTapSoundButton();
        }
    }

    /// <summary>
    /// Waits until 95% of the intro has played, then crossfades into a random main-menu clip over
    /// twice the remaining 5%. For a 20 s intro, it waits 19 s and fades over 2 * 0.05 * 20 = 2 s,
    /// so the menu track reaches full volume about 1 s after the intro would have ended.
    /// </summary>
    private IEnumerator AutoCrossFadeFromIntroBGM()
    {
        float clipLength = _currentBGM.clip.length;
        float percenLength = 0.95f;
        yield return new WaitForSeconds(percenLength * clipLength);
        // If OnCrossFadeBGM ran during the wait, it changed _bgmType, so the automatic switch is
        // dropped in favour of the requested one.
        if (_bgmType != BGMType.BGMIntro)
            yield break;

        AudioSource effectSource = GetAudioSource(bgmMainMenuAudio.audioSourceType);
        AudioSource mainmenuBGM = effectSource.Spawn(transform);
        if (mainmenuBGM != null)
        {
            // This pick does not update _bgmLastIndex, so the next OnCrossFadeBGM may land on the
            // same index.
            int mainmenuBGMIndex = UnityEngine.Random.Range(0, bgmMainMenuAudio.audioClips.Count);

            //BGM audio will mute with _isMute flag. So that, we do not need to check mute flag
            mainmenuBGM.mute = _isMute;
            mainmenuBGM.volume = effectSource.volume;
            mainmenuBGM.clip = bgmMainMenuAudio.audioClips[mainmenuBGMIndex];

            percenLength = (1.0f - percenLength);
            // Clamp01 keeps the fade duration from going negative if percenLength is ever set
            // above 1.
            percenLength = Mathf.Clamp01(percenLength);

            StartCoroutine(CrossFadeBGM(mainmenuBGM, 2.0f * percenLength * clipLength, 1.0f));
        }
    }

    /// <summary>
    /// Moves volume linearly from its start value to zero over duration seconds of frame time. With
    /// duration 0.5 at 60 fps, time grows about 0.033 per frame and the loop ends after about 30
    /// frames. A zero duration makes the step infinite, and Mathf.Lerp clamps it, so volume drops
    /// to 0 on the first frame.
    /// </summary>
    private IEnumerator FadeOutSFX(AudioSource sound, float duration, bool stopSound = false)
    {
        float initVol = sound.volume;
        float time = 0;
        while (time < 1f)
        {
            time += Time.deltaTime / duration;
            sound.volume = Mathf.Lerp(initVol, 0, time);
            yield return null;
        }
        // Stopping is optional; both cheering stop methods pass true.
        if (stopSound)
        {
            if (sound.isPlaying)
                sound.Stop();
        }
    }

    /// <summary>
    /// Fades _currentBGM down from its present volume while nextBGM rises from 0 toward endVolume
    /// times _bgmVolumeFactor, both driven by one percen counter. With endVolume 1 and factor 1, at
    /// the halfway point an old track that started at 0.8 plays at 0.4 and the new one at 0.5. A
    /// fade call made mid-crossfade still targets the outgoing track, since the swap waits for the
    /// loop to end.
    /// </summary>
    private IEnumerator CrossFadeBGM(AudioSource nextBGM, float duration, float endVolume)
    {
        float maxCurrentBGMVolume = 1f;
        float targetVolume = endVolume * _bgmVolumeFactor;

        if (_currentBGM)
        {
            maxCurrentBGMVolume = _currentBGM.volume;
        }
        float percen = 1f;
        nextBGM.volume = 0;
        nextBGM.Play();
        while (percen > 0)
        {
            percen -= Time.deltaTime / duration;
            // Clamping makes the last frame land exactly on 0, so the new track ends at its full
            // target and the old one at silence.
            percen = Mathf.Clamp01(percen);
            if (_currentBGM)
            {
                _currentBGM.volume = maxCurrentBGMVolume * percen;
            }
            nextBGM.volume = targetVolume *(1.0f - percen);
            yield return null;
        }
        if (_currentBGM)
        {
            _currentBGM.Stop();
        }
        _currentBGM = nextBGM;
    }

    /// <summary>
    /// Interpolates from the volume at start toward _bgmVolume. With a fixed step of 0.1 and
    /// duration 1, it takes ten frames whatever the frame rate; fading from 0.2 toward 0.6, the
    /// third frame sets 0.2 + 0.4 * 0.3 = 0.32. A duration of zero or less skips the loop, and the
    /// last line sets the target at once.
    /// </summary>
    private IEnumerator FadeToCurrentBGM()
    {
        float currentBGMVolume = _currentBGM.volume;
        float timeCount = 0;
        while(timeCount < _bgmFadeDuration)
        {
            if (_bgmFadeDeltatime > 0)
                timeCount += _bgmFadeDeltatime;
            else
                timeCount += Time.deltaTime;
            _currentBGM.volume = currentBGMVolume + (_bgmVolume - currentBGMVolume) * Mathf.Clamp01(timeCount / _bgmFadeDuration);
            yield return null;
        }
        _currentBGM.volume = _bgmVolume;
    }

    #region Public function
    /// <summary>
    /// The tag lets StopSFXCharacterAppearCheering find this source among the children later.
    /// </summary>
    public void PlaySFXCharacterAppearCheering()
    {
        AudioSource newSource = OnPlaySFX(appearCharacterMenuAudio);
        if (newSource)
            newSource.tag = TagManagement.SFXCharacterAppearCheeringTag;
    }

    /// <summary>
    /// The tag lets StopSFXCheering find this source among the children later.
    /// </summary>
    public void PlaySFXCheering()
    {
        AudioSource newSource = OnPlaySFX(cheeringAudio);
        if (newSource)
            newSource.tag = TagManagement.SFXCheeringTag;
    }

    /// <summary>
    /// Unlike PlaySFXTapSoundButton, this path obeys MusicOn and the mute flag.
    /// </summary>
    public void PlaySFXTapButton()
    {
        OnPlaySFX(tapButtonAudio);
    }

    public void PlaySFXPausePopup()
    {
        OnPlaySFX(pauseGameAudio);
    }

    public void PlaySFXGiftCoin()
    {
        OnPlaySFX(pickUpCoinAudio);
    }

    public void PlaySFXGiftSpin()
    {
        OnPlaySFX(giftSpinItemAudio);
    }

    public void PlaySFXLuckyWheelPickCoin()
    {
        OnPlaySFX(luckywheelPickCoinAudio);
    }

    public void PlaySFXGiftHealth()
    {
        OnPlaySFX(giftHearthItemAudio);
    }

    public void PlaySFXJeering()
    {
        OnPlaySFX(jeeringAudio);
    }

    public void PlaySFXBestNewScore()
    {
        AudioSource newSource = OnPlaySFX(newBestAudio);
        if (newSource)
            newSource.tag = TagManagement.SFXBestNewScore;
    }

    public void PlaySFXFirework()
    {
        OnPlaySFX(fireworkAudio);
    }

    public void PlaySFXGameNameAppear()
    {
        OnPlaySFX(appearGameNameAudio);
    }

    public void PlaySFXNotificationMainGame()
    {
        OnPlaySFX(notificationMainGameAudio);
    }

    public void PlaySFXNotificationEndGame()
    {
        OnPlaySFX(notificationEndGameAudio);
    }

    public void PlaySFXNotificationBestScoreComeOn()
    {
        OnPlaySFX(notificationEndGameBestComeOnAudio);
    }

    public void PlaySFXTutorialCharacterAppear()
    {
        OnPlaySFX(appearTutorialCharacterAudio);
    }

    public void PlaySFXTutorialCharacterDisappear()
    {
        OnPlaySFX(disappearTutorialCharacterAudio);
    }

    public void PlaySFXTutorialTextAppear()
    {
        OnPlaySFX(appearTextTutorialAudio);
    }

    public void PlaySFXSpringDouble()
    {
        OnPlaySFX(springDoubleAudio);
    }

    public void PlaySFXSpringNormal()
    {
        OnPlaySFX(springNormalAudio);
    }

    public void PlaySFXClapperBoard()
    {
        OnPlaySFX(clapBoardAudio);
    }

    public void PlaySFXShowFriendLeaderboard()
    {
        OnPlaySFX(leaderboardOpenAudio);
    }

    public void PlaySFXHideFriendLeaderboard()
    {
        OnPlaySFX(leaderboardCloseAudio);
    }

    public void PlaySFXTakeScreenshot()
    {
        OnPlaySFX(takeScreenshotAudio);
    }

    /// <summary>
    /// The result is kept for StopSFXSpinLuckyWheel; when MusicOn is off, the null result
    /// overwrites any earlier reference.
    /// </summary>
    public void PlaySFXSpinLuckyWheel(float pitch = 1)
    {
        AudioSource newSource = OnPlaySFX(luckywheelRotateAudio, 0f, -1, true, pitch);
        if (newSource)
            newSource.tag = TagManagement.SFXSpinLuckyWheel;
        _luckywheelSFX = newSource;
    }

    /// <summary>
    /// Levels 1 to 5 each have their own effect; any other value plays nothing.
    /// </summary>
    public void PlaySFXNewBestDroppingCup(int newBestLevel)
    {
        switch(newBestLevel)
        {
            case 1:
                OnPlaySFX(newBestDropLevel1Audio);
                break;
            case 2:
                OnPlaySFX(newBestDropLevel2Audio);
                break;
            case 3:
                OnPlaySFX(newBestDropLevel3Audio);
                break;
            case 4:
                OnPlaySFX(newBestDropLevel4Audio);
                break;
            case 5:
                OnPlaySFX(newBestDropLevel5Audio);
                break;
        }
    }

    public void PlaySFXNewBestOnFlew()
    {
        OnPlaySFX(newBestOnFlewAudio);
    }

    public void PlaySFXPreNewBest()
    {
        OnPlaySFX(newBestPrepareAudio);
    }

    public void PlaySFXLuckyWheelTap()
    {
        OnPlaySFX(luckywheelTapAudio);
    }

    public void PlaySFXScoreAppear()
    {
        OnPlaySFX(appearScoreAudio);
    }

    public void PlaySFXLuckyWheelCircleBlink()
    {
        OnPlaySFX(luckywheelCircleBlinkAudio);
    }

    public void PlaySFXNoInternetConnectionPopup()
    {
        OnPlaySFX(noInternetConnectAudio);
    }

    public void PlaySFXAdsGift()
    {
        OnPlaySFX(adsGiftOpenAudio);
    }

    public void PlaySFXLuckyWheelCountUp()
    {
        OnPlaySFX(luckywheelCountupAudio);
    }

    public void PlaySFXLuckyWheelCountDown()
    {
        OnPlaySFX(luckywheelCountdownAudio);
    }

    public void PlaySFXShopCharacterSelected()
    {
        OnPlaySFX(shopSelectCharacterAudio);
    }

    public void PlaySFXShopBuyFails()
    {
        OnPlaySFX(shopBuyFailAudio);
    }

    public void PlaySFXShopBuySuccess()
    {
        OnPlaySFX(shopBuySuccessAudio);
    }

    /// <summary>
    /// Each delay spawns its own source, so (0, 1, 2) queues three ticks one second apart, the
    /// first playing at once.
    /// </summary>
    public void PlaySFXCoundown(params float[] delayTimes)
    {
        foreach(float time in delayTimes)
        {
            OnPlaySFX(countdownAudio, time);
        }
    }

    /// <summary>
    /// Starts a scroll sound only when no child carries the scroll tag, so repeated scroll events
    /// do not stack copies while one exists.
    /// </summary>
    public void PlaySFXScrollLeaderboard()
    {
        if (!Instance.MusicOn)
            return;
     
        bool isplaySFXScroll = true;
        for (int i = this.transform.childCount - 1; i >= 0; i--)
        {
            Transform tf = this.transform.GetChild(i);
            if (tf != null)
            {
                if(tf.CompareTag(TagManagement.SFXScrollLeaderboardTag))
                {
                    isplaySFXScroll = false;
                    break;
                }
            }
        }

        if(isplaySFXScroll)
        {
            AudioSource newSource = OnPlaySFX(leaderboardScrollAudio);
            if (newSource)
                newSource.tag = TagManagement.SFXScrollLeaderboardTag;
        }
    }

    /// <summary>
    /// Every child with the cheering tag is faded out over duration seconds and then stopped;
    /// sources without an AudioSource component are skipped.
    /// </summary>
    public void StopSFXCheering(float duration)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform tf = transform.GetChild(i);
            if(tf.CompareTag(TagManagement.SFXCheeringTag))
            {
                AudioSource audioSource = tf.GetComponent<AudioSource>();
                if(audioSource != null)
                {
                    StartCoroutine(FadeOutSFX(audioSource, duration, true));
                }
            }
        }
    }

    /// <summary>
    /// Same search-and-fade as StopSFXCheering, using the character-appear cheering tag.
    /// </summary>
    public void StopSFXCharacterAppearCheering(float duration)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform tf = transform.GetChild(i);
            if (tf.CompareTag(TagManagement.SFXCharacterAppearCheeringTag))
            {
                AudioSource audioSource = tf.GetComponent<AudioSource>();
                if (audioSource != null)
                {
                    StartCoroutine(FadeOutSFX(audioSource, duration, true));
                }
            }
        }
    }

    /// <summary>
    /// speed drives the pitch, capped at 1: 1.5 gives pitch 1, 0.4 gives 0.4 and keeps playing, and
    /// 0 or below stops the source and clears the reference, so later calls return at once.
    /// </summary>
    public void StopSFXSpinLuckyWheel(float speed = 0f)
    {
        if (Instance._luckywheelSFX == null)
            return;
        Instance._luckywheelSFX.pitch = speed > 1.0f ? 1.0f : speed;
        if(speed <= 0.0f)
        {
            Instance._luckywheelSFX.Stop();
            Instance._luckywheelSFX = null;
        }
    }

    public void PlaySFXPlayerJump()
    {
        OnPlayCharacterSkinSFX(true, playerJumpingAudio);
    }

    public void PlaySFXPlayerFireJump()
    {
        OnPlayCharacterSkinSFX(true, playerFireJumpAudio);
    }

    public void PlaySFXPlayerClingRope()
    {
        OnPlayCharacterSkinSFX(true, playerClingRopeAudio);
    }

    public void PlaySFXPlayerReleaseRope()
    {
        OnPlayCharacterSkinSFX(true, playerReleaseRopeAudio);
    }

    public void PlaySFXRandomPlayerLaugh()
    {
        OnPlayCharacterSkinSFX(true, playerLaughAudio);
    }

    /// <summary>
    /// choiceAudio 1 picks the second clip, so the list used for the current skin, or the fallback
    /// list, needs at least two clips.
    /// </summary>
    public void PlaySFXPlayerLaughOnDoubleSpring()
    {
        OnPlayCharacterSkinSFX(true, playerLaughAudio, 0, 1);
    }

    public void PlaySFXPlayerDiedGeneral()
    {
        OnPlayCharacterSkinSFX(true, playerGeneralDiedAudio);
    }

    public void PlaySFXPlayerFallOnGround()
    {
        OnPlayCharacterSkinSFX(true, playerFallOnGroundAudio);
    }

    public void PlaySFXPlayerDiedRingFire()
    {
        OnPlayCharacterSkinSFX(true, playerRingFireDiedAudio);
    }

    public void PlaySFXPlayerRevival()
    {
        OnPlayCharacterSkinSFX(true, playerRevivalAudio);
    }

    public void PlaySFXPlayerRevivalJumping()
    {
        OnPlayCharacterSkinSFX(true, playerRevivalJumpingAudio);
    }

    public void PlaySFXPlayerExplode()
    {
        // Passes a 2 second delay, so playback goes through PlayDelayed.
        OnPlayCharacterSkinSFX(true, playerExplodeAudio, 2.0f);
    }

    public void PlaySFXPetLanding()
    {
        // The false flag routes through the pet branch and GameManager.CurrentPetType.
        OnPlayCharacterSkinSFX(false, petLandingAudio);
    }

    #endregion
}
