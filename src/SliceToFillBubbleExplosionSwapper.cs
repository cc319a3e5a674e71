/*
 * At Start, loads an explosion prefab named after the parent object plus a character suffix, adds
 * it under the parent at local origin, and gives its ParticleSystem to the parent's
 * SliceableObject as ExplosionFX.
 */
using UnityEngine;
using ResourceAssetLoader;
using SlicingMinigameEngine;

[RequireComponent(typeof(ResourceAssetLoader.Loader))]
public class SliceToFillBubbleExplosionSwapper : MonoBehaviour
{
    protected Loader m_Loader = null;

    private const string ETHEREAL = "EtherealExplosion";
    private const string WATER = "WaterExplosion";

	private void Awake()
    {
        // The loader is cached in Awake so Start can use it. RequireComponent makes sure one is
        // present.
        m_Loader = this.GetComponent<Loader>();
	}

	private void Start()
    {
        ParticleSystem particle = null;
        if (StepManager.Instance.GameFlow.Character == GameEnums.eCharacter.SPECTRA_VONDERGEIST)
        {
            // For a parent named "BubbleBad" this loads "BubbleBadEtherealExplosion".
            GameObject go = m_Loader.LoadAndAssignAssetAsChildren(this.gameObject.transform.parent.name + ETHEREAL, this.transform.parent, false, false, false);
            go.transform.localPosition = Vector3.zero;
            particle = go.GetComponent<ParticleSystem>();
	    }
        else if (StepManager.Instance.GameFlow.Character == GameEnums.eCharacter.LAGOONA_BLUE)
        {
            GameObject go = m_Loader.LoadAndAssignAssetAsChildren(this.gameObject.transform.parent.name + WATER, this.transform.parent, false, false, false);
            go.transform.localPosition = Vector3.zero;
            particle = go.GetComponent<ParticleSystem>();
        }
        // For any other character, particle stays null and ExplosionFX is set to null.
        this.gameObject.transform.parent.GetComponent<SliceableObject>().ExplosionFX = particle;
    }
}
