/*
 * Runs the photoshoot payoff from a single shared object. Awake builds a hidden fade-to-white
 * overlay, StartPhotoSequence loads the anchor container and starts its reveals, and when they
 * finish the photos slide to center and the owner's delegate is called. From there, either
 * PlayGhoulleryPayoffSequence removes the photos and fades the overlay out, or
 * PlayMainMenuPayoffSequence shrinks them into place and calls its delegate once voice-over
 * allows. PayoffSequenceIsPlaying turns true at the start and false only through
 * FinishPhotoShootPayoff.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TelraTia.Extensions;

public class PhotoshootPayoffManager : MonoBehaviour
{
    public delegate void OnPhotoRevealComplete();
    public delegate void OnGhoulleryPayoffComplete();

    public const int PHOTO_WIDTH = 1366;
    public const int PHOTO_HEIGHT = 768;
    public const int PHOTO_THUMBNAIL_WIDTH = 185;
    public const int PHOTO_THUMBNAIL_HEIGHT = 211;
    private const float TIME_TO_FADE_OUT_PHOTOS = 1f;

    private const string PHOTO_SHOOT_CONTAINER_PATH = "Prefabs/PhotoshootPayoff/PhotoAnchorContainer";
    private const string FADE_TO_WHITE_PREFAB_PATH = "Prefabs/PhotoshootPayoff/FadeToWhite";

    private const string GAMEOBJECT_NAME = "PhotoshootPayoff";

    private readonly Vector3 FADE_TO_WHITE_POSITION = new Vector3(0, 0, -30);
    private readonly Vector3 FADE_TO_WHITE_TO_GHOULLERY_POSITION = new Vector3(0, 0, -60);

    private OnPhotoRevealComplete m_OnPhotoRevealComplete;
    private OnGhoulleryPayoffComplete m_OnGhoulleryPayoffComplete;

    private Flash m_FadeToWhite;

    private PhotoShootAnchorContainer m_PhotoShootContainer;

    private bool m_PayoffSequenceIsPlaying = false;

    private static PhotoshootPayoffManager m_Instance = null;
    public static PhotoshootPayoffManager Instance
    {
        // Looks up the named object, creating it and the component if either is missing; adding
        // the component runs Awake, which builds the overlay.
        get
        {
			if( m_Instance == null )
			{
                GameObject gameObject = GameObject.Find( GAMEOBJECT_NAME );

                if( gameObject == null )
				{
                    gameObject = new GameObject( GAMEOBJECT_NAME );
				}

                m_Instance = gameObject.GetComponent<PhotoshootPayoffManager>();

				if( m_Instance == null )
				{
                    m_Instance = gameObject.AddComponent<PhotoshootPayoffManager>();
				}
			}

			return m_Instance;
        }
    }

    /// <summary>
    /// Reads the field directly, so callers can check without the getter creating an instance.
    /// </summary>
    public static bool IsInstanceNull
    {
        get
		{
            return m_Instance == null;
		}
    }

    public OnPhotoRevealComplete OnPhotoRevealCompleteDelegate
    {
        get { return m_OnPhotoRevealComplete; }
        set { m_OnPhotoRevealComplete = value; }
    }

    public bool PayoffSequenceIsPlaying
    {
        get { return m_PayoffSequenceIsPlaying; }
    }

    void Awake()
    {
        // A later copy keeps the first instance as Instance but still builds its own overlay.
        if (m_Instance == null)
        {
            m_Instance = this;
        }

        Initialize();
    }

    private void OnDestroy()
    {
        m_Instance = null;
    }

    public void StartPhotoSequence()
    {
        m_PayoffSequenceIsPlaying = true;

        // If the loaded object lacks the component, the container is null and no reveal starts,
        // while the playing flag is already true.
        m_PhotoShootContainer = (Instantiate(Resources.Load(PHOTO_SHOOT_CONTAINER_PATH)) as GameObject).GetComponent<PhotoShootAnchorContainer>();

        if (m_PhotoShootContainer != null)
        {
            m_PhotoShootContainer.transform.parent = this.transform;
            m_PhotoShootContainer.OnPhotoRevealDoneDelegate = OnPhotoRevealCompleteCallback;

            m_PhotoShootContainer.Initialize();
            m_PhotoShootContainer.StartPhotoRevealSequence();
        }
    }

    public void FadeFlashIn(Flash.OnStateCompleted onFadeInCompleted, bool isForGhoulleryPayoff = false)
    {
        if( m_FadeToWhite != null )
        {
            if( !m_FadeToWhite.gameObject.activeSelf )
            {
                m_FadeToWhite.gameObject.SetActive( true );
            }

            // These are world positions, unlike the local one set at creation, so they ignore this
            // object's placement.
            if( isForGhoulleryPayoff )
            {
                m_FadeToWhite.transform.position = FADE_TO_WHITE_TO_GHOULLERY_POSITION;
            }
            else
            {
                m_FadeToWhite.transform.position = FADE_TO_WHITE_POSITION;
            }

            // Fades in over one second, the same duration as the fade out.
            m_FadeToWhite.FadeIn( TIME_TO_FADE_OUT_PHOTOS, onFadeInCompleted );
        }
    }

    public void FadeFlashOut(Flash.OnStateCompleted onFadeOutCompleted)
    {
        if (m_FadeToWhite != null)
        {
            m_FadeToWhite.FadeOut(TIME_TO_FADE_OUT_PHOTOS, onFadeOutCompleted);
        }
    }

    public void PlayGhoulleryPayoffSequence(Flash.OnStateCompleted onFlashFadeOut)
    {
        if( m_PhotoShootContainer != null )
        {
            // Deactivated first because Destroy only takes effect at the end of the frame; this
            // hides it at once.
            m_PhotoShootContainer.gameObject.SetActive( false );
            Destroy( m_PhotoShootContainer.gameObject );
            m_PhotoShootContainer = null;
        }

        FadeFlashOut( onFlashFadeOut );
    }

    public void PlayMainMenuPayoffSequence( OnGhoulleryPayoffComplete onSequenceFinishedDelegate )
    {
        m_OnGhoulleryPayoffComplete = onSequenceFinishedDelegate;

        // Needs StartPhotoSequence to have left a container here; the callback comes when the
        // first photo finishes shrinking.
        m_PhotoShootContainer.FitPhotosToGhoullery( StartGhoulleryPayoffCompleteCallback );
    }

    public void FinishPhotoShootPayoff()
    {
        m_PayoffSequenceIsPlaying = false;
    }

    private void Initialize()
    {
		CreateFadeToWhite();
    }

    private void CreateFadeToWhite()
    {
        // Built once; if the prefab or its Flash component is missing, the field stays null and
        // the fade methods do nothing.
        if( m_FadeToWhite == null )
        {
            GameObject fadeToWhiteResource = Resources.Load(FADE_TO_WHITE_PREFAB_PATH) as GameObject;

            if (fadeToWhiteResource != null)
            {
                m_FadeToWhite = Instantiate(fadeToWhiteResource).GetComponent<Flash>();

                if (m_FadeToWhite != null)
                {
                    m_FadeToWhite.transform.parent = this.transform;
                    m_FadeToWhite.transform.localPosition = FADE_TO_WHITE_POSITION;
                    // Hidden until FadeFlashIn activates it.
                    m_FadeToWhite.gameObject.SetActive(false);
                }
            }
        }
    }

    private void OnPhotoRevealCompleteCallback()
    {
        // The photos start sliding before the owner is told, so the delegate runs while the slide
        // is underway.
        m_PhotoShootContainer.SlidePhotosToCenter();

        if (m_OnPhotoRevealComplete != null)
        {
            m_OnPhotoRevealComplete();
        }
    }

    private void StartGhoulleryPayoffCompleteCallback()
    {
        Destroy(m_PhotoShootContainer.gameObject);
        m_PhotoShootContainer = null;

        this.StartStoppableCoroutine( GhoulleryPayoffCompleted(), true );
    }

    private IEnumerator GhoulleryPayoffCompleted()
    {
        // Waits only while voice-over is both blocked and playing; either becoming false ends the
        // wait, e.g. once the line finishes, the delegate fires even if CanPlayVO is still false.
        while(!VOController.Instance.CanPlayVO && VOController.Instance.IsVOPlaying )
        {
            yield return null;
        }

        if (m_OnGhoulleryPayoffComplete != null)
        {
            m_OnGhoulleryPayoffComplete();
        }
    }

}
