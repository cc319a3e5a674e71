/*
 * Picks start, loop and end slice sounds for the current game character and gives them to the
 * TrailObject on the same GameObject. Start fetches the Loader and TrailObject components, then
 * builds each asset name from the character's entry in a fixed table and loads the clips through
 * the Loader.
 */
using UnityEngine;
using System.Collections.Generic;

//Audio loader adapter.
[RequireComponent(typeof(ResourceAssetLoader.Loader))]
public class TrailObjectSoundLoader : MonoBehaviour
{
    private const string SOUND_PREFIX = "MHFF_STF_";
    private const string START_SUFFIX = "Slices_START";
    private const string LOOPING_SUFFIX = "Slices_LOOP";
    private const string END_SUFFIX = "Slices_END";

    /// <summary>
    /// The loader.
    /// </summary>
    private ResourceAssetLoader.Loader m_Loader;
    private TrailObject m_TrailObject;

    /// <summary>
    /// Only these two characters have entries, and for any other character the indexer throws
    /// KeyNotFoundException before any clip is assigned.
    /// </summary>
    private static readonly Dictionary<GameEnums.eCharacter, string> CHARACTER_SOUND_NAMES = new Dictionary<GameEnums.eCharacter, string>(){
        { GameEnums.eCharacter.SPECTRA_VONDERGEIST, "Spectra"},
        { GameEnums.eCharacter.LAGOONA_BLUE, "Lagoona" }
    };

    private void Start()
    {
        m_Loader = GetComponent<ResourceAssetLoader.Loader>();
        m_TrailObject = GetComponent<TrailObject>();
        LoadAndAssignSound();
    }

    private void LoadAndAssignSound()
    {
        // For Lagoona this gives "MHFF_STF_" + "Lagoona" + "Slices_START", which is
        // "MHFF_STF_LagoonaSlices_START".
        string startString = SOUND_PREFIX + CHARACTER_SOUND_NAMES[StepManager.Instance.GameFlow.Character] + START_SUFFIX;
        string loopingSoundString = SOUND_PREFIX + CHARACTER_SOUND_NAMES[StepManager.Instance.GameFlow.Character] + LOOPING_SUFFIX;
        string endString = SOUND_PREFIX + CHARACTER_SOUND_NAMES[StepManager.Instance.GameFlow.Character] + END_SUFFIX;
       
        AudioClip loopingStart = m_Loader.GetAsset<AudioClip>(startString);
        AudioClip loopingSound = m_Loader.GetAsset<AudioClip>(loopingSoundString);
        AudioClip loopingEnd = m_Loader.GetAsset<AudioClip>(endString);

        m_TrailObject.LoopingStart = loopingStart;
        m_TrailObject.LoopingSound = loopingSound;
        m_TrailObject.LoopingEnd = loopingEnd;
    }
}
