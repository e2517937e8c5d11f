// Helpers for the MainMenu scene builder: the sound manager's source prefabs and clip lists as the
// inspector fills them, and the references the persistent managers hand to the rest of the scene.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>What BuildPersistentManagers made that the menu wires further.</summary>
public class MenuManagers
{
    /// <summary>
    /// A prefab made from the HeyZapManager object that holds an HZManager. BuildPersistentManagers
    /// stores it here, and Build hands it to the menu as heyZapManager.
    /// </summary>
    public GameObject heyZapManagerPrefab;
    /// <summary>
    /// Build wires the splash name fader's InProgressEvent to this manager's PlaySFXGameNameAppear,
    /// so it must be filled before Build reaches the splash.
    /// </summary>
    public MySoundManager soundManager;
    /// <summary>
    /// The CurveFader on the black overlay. Build adds the menu's listeners to its
    /// OnFadeOutFinished and OnFadeInFinished events.
    /// </summary>
    public CurveFader overlayFader;
}

public static class MainMenuKit
{
    /// <summary>An AudioSource prefab that returns itself to the pool when it stops playing.</summary>
    public static AudioSource SourcePrefab(string name, bool loop)
    {
        // The SoundEntry is added before Prefab is called, so every copy taken from the prefab
        // carries it.
        AudioSource source = SceneKit.Go<AudioSource>(name);
        source.loop = loop;
        source.gameObject.AddComponent<SoundEntry>();
        return SceneKit.Prefab(source);
    }

    /// <summary>The sound manager's sources, snapshots and one placeholder clip per sound list (two for the laughs).</summary>
    public static void Sounds(MySoundManager sound)
    {
        // Both snapshots are bare objects that carry only a name; this code sets up no mixer for
        // them.
        sound.mobileSnapshot = new AudioMixerSnapshot { name = "Mobile" };
        sound.tvosSnapshot = new AudioMixerSnapshot { name = "TVOS" };
        // The prefab fields are named by string. A renamed field in MySoundManager has to be
        // renamed here as well. Only the intro music and the SFX sources are made with loop set to
        // false.
        GameAssets.Set(sound, "_bgmIntroAudioPrefab", SourcePrefab("BGMIntro", false));
        GameAssets.Set(sound, "_bgmMainMenuAudioPrefab", SourcePrefab("BGMMainMenu", true));
        GameAssets.Set(sound, "_bgmMainGameAudioPrefab", SourcePrefab("BGMMainGame", true));
        GameAssets.Set(sound, "_bgmEndGameAudioPrefab", SourcePrefab("BGMEndGame", true));
        GameAssets.Set(sound, "_sfxMainMenuAudioPrefab", SourcePrefab("SFXMainMenu", false));
        GameAssets.Set(sound, "_sfxMainGameAudioPrefab", SourcePrefab("SFXMainGame", false));
        GameAssets.Set(sound, "_sfxEndGameAudioPrefab", SourcePrefab("SFXEndGame", false));
        GameAssets.Set(sound, "_sfxSocialAudioPrefab", SourcePrefab("SFXSocial", false));
        GameAssets.Set(sound, "_sfxCharacterAudioPrefab", SourcePrefab("SFXCharacter", false));

        // These seven lists are filled before the loop. That way the loop's empty-list check
        // passes over them and they keep their own source types. The intro clip lasts 10 s, which
        // is 10 × 44100 = 441000 samples.
        sound.bgmIntroAudio = Effect(MySoundManager.AudioSourceType.BGMIntro, SceneKit.Clip("BGMIntro", 10f));
        sound.bgmMainMenuAudio = Effect(MySoundManager.AudioSourceType.BGMMainMenu, SceneKit.Clip("BGMMainMenu", 60f));
        sound.bgmMainGameAudio = Effect(MySoundManager.AudioSourceType.BGMMainGame, SceneKit.Clip("BGMMainGame1", 60f), SceneKit.Clip("BGMMainGame2", 60f));
        sound.bgmEndGameAudio = Effect(MySoundManager.AudioSourceType.BGMEndGame, SceneKit.Clip("BGMEndGame", 60f));
        sound.appearCharacterMenuAudio = Effect(MySoundManager.AudioSourceType.SFXMainMenu, SceneKit.Clip("CharacterAppearCheering", 3f));
        sound.cheeringAudio = Effect(MySoundManager.AudioSourceType.SFXMainGame, SceneKit.Clip("Cheering", 3f));
        sound.luckywheelRotateAudio = Effect(MySoundManager.AudioSourceType.SFXEndGame, SceneKit.Clip("LuckyWheelRotate", 5f));

        // Every other list: one short clip, on the main game's SFX source.
        foreach (FieldInfo field in typeof(MySoundManager).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // For a field of any other type, the `as` cast yields null. The branch is chosen by
            // the field's declared type, so a null here matters only to the first test.
            MySoundManager.SoundRandomEffect set = field.GetValue(sound) as MySoundManager.SoundRandomEffect;
            // A SoundRandomEffect field that already holds clips matches none of the branches and
            // is left as it is.
            if (field.FieldType == typeof(MySoundManager.SoundRandomEffect) && (set == null || set.audioClips == null || set.audioClips.Count == 0))
            {
                // Each list gets one clip named after its field, with the default length of 0.5 s
                // (22050 samples).
                field.SetValue(sound, Effect(MySoundManager.AudioSourceType.SFXMainGame, SceneKit.Clip(field.Name)));
            }
            else if (field.FieldType == typeof(MySoundManager.PlayerSoundRandomEffect))
            {
                // A player list is rebuilt every time, whatever the field held before. Slot i is
                // tagged with (PlayerType)i, so a slot's index is its enum value. Only slot 0 gets
                // clips, named for example "xxx1" and "xxx2"; every other slot has an empty list.
                MySoundManager.PlayerSoundRandomEffect effect = new MySoundManager.PlayerSoundRandomEffect();
                for (int i = 0; i < effect.playerSoundEffects.Length; i++)
                {
                    effect.playerSoundEffects[i] = new MySoundManager.RandomPlayerTypeClip { playerType = (PlayerType)i, audioClips = new List<AudioClip>() };
                }
                effect.playerSoundEffects[0].audioClips.Add(SceneKit.Clip(field.Name + "1"));
                effect.playerSoundEffects[0].audioClips.Add(SceneKit.Clip(field.Name + "2"));
                field.SetValue(sound, effect);
            }
            else if (field.FieldType == typeof(MySoundManager.PetSoundRandomEffect))
            {
                // This works like the player case: each slot i is tagged (PetType)i, and only slot
                // 0 gets a clip, named after the field.
                MySoundManager.PetSoundRandomEffect effect = new MySoundManager.PetSoundRandomEffect();
                for (int i = 0; i < effect.petSoundEffects.Length; i++)
                {
                    effect.petSoundEffects[i] = new MySoundManager.RandomPetTypeClip { petType = (PetType)i, audioClips = new List<AudioClip>() };
                }
                effect.petSoundEffects[0].audioClips.Add(SceneKit.Clip(field.Name));
                field.SetValue(sound, effect);
            }
        }
    }

    public static MySoundManager.SoundRandomEffect Effect(MySoundManager.AudioSourceType type, params AudioClip[] clips)
    {
        // The params array is copied into a new list. Passing no clips gives an empty list, not
        // null.
        return new MySoundManager.SoundRandomEffect { audioSourceType = type, audioClips = new List<AudioClip>(clips) };
    }
}
