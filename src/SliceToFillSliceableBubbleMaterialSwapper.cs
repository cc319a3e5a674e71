/*
 * At Start, gives this renderer a material named by a character prefix plus the parent's name, and
 * sets a fixed square scale for that character. A parent named "BubbleBad" then gets scale 230 for
 * either character.
 */
using UnityEngine;
using ResourceAssetLoader;
using SlicingMinigameEngine;

[RequireComponent(typeof(ResourceAssetLoader.Loader))]
public class SliceToFillSliceableBubbleMaterialSwapper : MonoBehaviour
{
    protected Loader m_Loader = null;

    private const string ETHEREAL = "Ethereal";
    private const string WATER = "Water";

    private const float WATER_BUBBLE_SIZE = 180.0f;
    private const float ETHEREAL_BUBBLE_SIZE = 275.0f;
    private const float BAD_BUBBLE_SIZE = 230.0f;

	private void Awake()
    {
        m_Loader = this.GetComponent<Loader>();
	}

	private void Start()
    {
        if(StepManager.Instance.GameFlow.Character == GameEnums.eCharacter.SPECTRA_VONDERGEIST)
        {
            // For Spectra under "BubbleBad", this loads the material "EtherealBubbleBad".
            Material mat = m_Loader.GetAsset<Material>(ETHEREAL + this.gameObject.transform.parent.name);
            this.GetComponent<Renderer>().material = mat;
            // Z scale stays 1, so only the x and y size changes.
            this.transform.localScale = new Vector3(ETHEREAL_BUBBLE_SIZE, ETHEREAL_BUBBLE_SIZE, 1);
	    }
        else if(StepManager.Instance.GameFlow.Character == GameEnums.eCharacter.LAGOONA_BLUE)
        {
            Material mat = m_Loader.GetAsset<Material>(WATER + this.gameObject.transform.parent.name);
            this.GetComponent<Renderer>().material = mat;
            this.transform.localScale = new Vector3(WATER_BUBBLE_SIZE, WATER_BUBBLE_SIZE, 1);
        }
        // This check runs after the character branch, so the bad bubble's size replaces the
        // character size. It applies even when neither character matched.
        if(this.transform.parent.name == "BubbleBad")
        {
            this.transform.localScale = new Vector3(BAD_BUBBLE_SIZE, BAD_BUBBLE_SIZE, 1);
        }
    }
}
