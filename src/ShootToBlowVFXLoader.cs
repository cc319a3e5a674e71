/*
 * Loads character-specific idle and shot animations and sounds through the required loader and
 * assigns them to the idle and shot sprites. Asset names are built by joining a per-character name
 * with fixed suffixes, and sound names also start with SOUND_PREFIX. A character missing from
 * CHARACTER_VFX_NAMES, or a missing sprite reference, leaves both sprites unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ResourceAssetLoader.Loader))]
public class ShootToBlowVFXLoader : MonoBehaviour
{
    private const string IDLE_SUFFIX = "Idle_Animation";

    private const string SHOT_SUFFIX = "Shot_Animation";

    private const string SOUND_PREFIX = "MHFF_STB_";

    private const string IDLE_SOUND_SUFFIX = "Iddle";

    private const string SHOT_SOUND_SUFFIX = "Shoots";

    /// <summary>
    /// A character listed here must also be listed in CHARACTER_SOUND_NAMES, since Load indexes
    /// both.
    /// </summary>
    private static readonly Dictionary<GameEnums.eCharacter, string> CHARACTER_VFX_NAMES = new Dictionary<GameEnums.eCharacter, string>()
    {
        {GameEnums.eCharacter.FRANKIE_STEIN, "FrankieLightning"}
    };

    private static readonly Dictionary<GameEnums.eCharacter, string> CHARACTER_SOUND_NAMES = new Dictionary<GameEnums.eCharacter, string>()
    {
        {GameEnums.eCharacter.FRANKIE_STEIN, "Frankie"}
    };

    [SerializeField]
    private BudgeAnimatedSprite m_Idle;

    [SerializeField]
    private BudgeAnimatedSprite m_Shot;

    private ResourceAssetLoader.Loader m_Loader;

    private void Awake()
    {
        // Fetched in Awake, so Load must run after it.
        this.m_Loader = GetComponent<ResourceAssetLoader.Loader>();
    }

    public void Load(GameEnums.eCharacter character)
    {
        if (ShootToBlowVFXLoader.CHARACTER_VFX_NAMES.ContainsKey(character) && this.m_Idle != null && this.m_Shot != null)
        {
            // Animation names are the table value followed by IDLE_SUFFIX or SHOT_SUFFIX.
            string idleName = ShootToBlowVFXLoader.CHARACTER_VFX_NAMES[character] + IDLE_SUFFIX;
            string shotName = ShootToBlowVFXLoader.CHARACTER_VFX_NAMES[character] + SHOT_SUFFIX;

            BudgeSpriteAnimationData idleData = this.m_Loader.GetAsset<BudgeSpriteAnimationData>(idleName);
            BudgeSpriteAnimationData shotData = this.m_Loader.GetAsset<BudgeSpriteAnimationData>(shotName);

            // Both animations must load before either is assigned, so the idle and shot sprites
            // change together.
            if(idleData != null && shotData != null)
            {
                this.m_Idle.AnimationData = idleData;
                this.m_Shot.AnimationData = shotData;
            }

            // Sound names are SOUND_PREFIX, then the sound table value, then the idle or shot
            // suffix.
            string idleSoundName = SOUND_PREFIX + ShootToBlowVFXLoader.CHARACTER_SOUND_NAMES[character] + IDLE_SOUND_SUFFIX;
            string shotSoundName = SOUND_PREFIX + ShootToBlowVFXLoader.CHARACTER_SOUND_NAMES[character] + SHOT_SOUND_SUFFIX;

            AudioClip idleSound = this.m_Loader.GetAsset<AudioClip>(idleSoundName);
            AudioClip shotSound = this.m_Loader.GetAsset<AudioClip>(shotSoundName);

            // Both clips must load before either is assigned. The idle clip goes into m_SFXLoop on
            // the idle sprite's AudioSFXPlayerComponent, and the shot clip into m_AudioSFX on the
            // shot sprite's.
            if (idleSound != null && shotSound != null)
            {
                this.m_Idle.GetComponent<AudioSFXPlayerComponent>().m_SFXLoop = idleSound;
                this.m_Shot.GetComponent<AudioSFXPlayerComponent>().m_AudioSFX = shotSound;
            }
        }
    }

}
