/*
 * In Awake, builds the current character's burst sound name, gets that AudioClip from the loader
 * on this object and sets it as the SliceableObject's m_SlicingSFX. Running in Awake means the
 * clip is in place before this object's Start.
 */
using UnityEngine;
using System.Collections.Generic;
using SlicingMinigameEngine;

[RequireComponent(typeof(ResourceAssetLoader.Loader))]
public class BubbleSoundLoader : MonoBehaviour
{
    private ResourceAssetLoader.Loader m_Loader = null;
    private SliceableObject m_SliceableObject = null;

    private static readonly Dictionary<GameEnums.eCharacter, string> CHARACTER_SOUND_NAMES = new Dictionary<GameEnums.eCharacter, string>()
    {
        {GameEnums.eCharacter.SPECTRA_VONDERGEIST, "Spectra"},
        {GameEnums.eCharacter.LAGOONA_BLUE, "Lagoona"}
    };

    private const string SOUND_PREFIX = "MHFF_STF_";
    private const string BURST_SUFFIX = "BlobBursts";

    private void Awake()
    {
        m_Loader = this.GetComponent<ResourceAssetLoader.Loader>();
        m_SliceableObject = this.GetComponent<SliceableObject>();
        LoadAndAssignSound();
    }

    private void LoadAndAssignSound()
    {
        GameEnums.eCharacter currentCharacter = StepManager.Instance.GameFlow.Character;
        // For Spectra this gives "MHFF_STF_SpectraBlobBursts".
        string name = SOUND_PREFIX + CHARACTER_SOUND_NAMES[currentCharacter] + BURST_SUFFIX;

        AudioClip audioClip = m_Loader.GetAsset<AudioClip>(name);
        // The clip is assigned exactly as returned, so a failed load leaves m_SlicingSFX set to
        // whatever GetAsset returned.
        m_SliceableObject.m_SlicingSFX = audioClip;
    }
}
