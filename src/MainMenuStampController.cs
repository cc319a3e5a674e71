/*
 * Drives a main-menu nameplate panel that shows a character's backplate text and sprite, a set of
 * stamps, a lock icon and a play button, using a four-state cycle of hiding, hidden, showing and
 * shown. ShowStamps records the requested character: from hidden it plays the "in" animation at
 * once, and from shown it starts the "out" animation. Update polls whether the animation is still
 * playing and then moves HIDING to HIDDEN, calling ShowStamps again for the pending character, or
 * moves SHOWING to SHOWN. Touch handling is switched off while a payoff stamp waits and switched
 * back on in OnPanelVisibleDone.
 */
using TelraTia.Extensions;
using System;
using System.Xml.Serialization;
using UnityEngine;

public class MainMenuStampController : MonoBehaviour
{
  private const string BOX_SPRITE_NAME_SUFFIX = "Box";
  private const string PARENT_TRANSFORM_NAME = "Null 1_child";
  private const string PLAY_PRESS_NAME = "PlayPress";
  private const string PLAY_NAME = "Play";

  private const string ANIMATION_IN_NAME = "in";
  private const string ANIMATION_OUT_NAME = "quit";

  /// <summary>
  /// Applied while an animation is already running and a different character is requested, so the
  /// out-and-in sequence reaches the new request faster.
  /// </summary>
  private const float ANIMATION_IN_NAME_SKIP_SPEED_FACTOR = 1.5f;
  private const float ANIMATION_OUT_NAME_SKIP_SPEED_FACTOR = 3f;

  private enum eState
  {
    HIDING,
    HIDDEN,
    SHOWING,
    SHOWN
  };

  [Serializable]
  public class LockableCharacterPair : Utilities.SerializableKeyValuePair<GameEnums.eCharacter, MainMenuLockableItem>
  {

  };

  [Serializable]
  public class DictionaryOfLockableCharacters : Utilities.EditableSerializableDictionary<GameEnums.eCharacter, MainMenuLockableItem, LockableCharacterPair>
  {
    /// <summary>
    /// Rebuilds the dictionary from the serialized pair list, repairing duplicates in place: with
    /// keys [A, A] and an enum {A, B, C}, the second entry is rewritten to B. Duplicates at an
    /// index of enumLen or more are only warned about.
    /// </summary>
    public override void OnAfterDeserialize()
    {
      // Clear the dictionary before adding items.
      Clear();

      // Ensure the number of keys matches Enum.GetNames(typeof(eCharacter)).Length.
      int enumLen = Enum.GetNames(typeof(GameEnums.eCharacter)).Length;
      for (int i = 0; i < m_KeyValuePairList.Count; ++i)
      {
        // Check for duplicate keys.
        if (!ContainsKey(m_KeyValuePairList[i].Key))
        {
          Add(m_KeyValuePairList[i].Key, m_KeyValuePairList[i].Value);
        } // Check that we have not hit the end of the Enum.
        else if (i < enumLen)
        {
          bool duplicateKeyAdded = false;

          // Found a duplicate key, find a valid enum and assigned it to the key.
          for (int enumIndex = 0; enumIndex < enumLen; ++enumIndex)
          {
            // Treats the enum's values as running from 0 to enumLen - 1, taking the first unused
            // one.
            GameEnums.eCharacter eCharacterKey = (GameEnums.eCharacter)enumIndex;
            if (!ContainsKey(eCharacterKey))
            {
              m_KeyValuePairList[i].Key = eCharacterKey;
              Add(m_KeyValuePairList[i].Key, m_KeyValuePairList[i].Value);
              duplicateKeyAdded = true;
              break;
            }
          }

          if (!duplicateKeyAdded)
          {
            Debug.LogError("Could not add " + m_KeyValuePairList[i] + ", entry already exists in DictionaryOfLockableCharacters.");
          }
        }
        else
        {
          Debug.LogWarning("DictionaryOfLockableCharacters is full. It can only contain " + enumLen + " entries.");
        }
      }
    }
  }

  // The stamp whose payoff is started once the panel is visible.
  private MainMenuStamp m_PayoffStamp;

  /// <summary>
  /// Advanced only by Update, ShowStamps, HideStamps and the Initialize overloads; the transient
  /// states end when m_Animation stops playing.
  /// </summary>
  private eState m_CurrentState = eState.HIDDEN;

  // Current and next character to display.
  private GameEnums.eCharacter? m_CurrentCharacter;
  /// <summary>
  /// The most recent request, checked against m_CurrentCharacter when the in animation ends to
  /// decide whether to go out again.
  /// </summary>
  private GameEnums.eCharacter? m_NextCharacter;

  private string m_NextCharacterNameForBackplate = string.Empty;

  [SerializeField]
  [Header("Container")]
  private GameObject m_Container;

  [SerializeField]
  [Header("Backplate")]
  private BudgeSprite m_Backplate;

  [SerializeField]
  private TextMesh m_BackplateText;

  [SerializeField]
  private TextMesh m_ShadowBackplateText;

  [SerializeField]
  private BudgeSprite m_PlayButton;

  [Header("Stamps")]
  [SerializeField]
  private MainMenuStamp[] m_Stamps;

  [Header("Animation")]
  [SerializeField]
  private Animation m_Animation;

  [SerializeField]
  [Header("Lock")]
  private GameObject m_LockIcon;

  [SerializeField]
  private DictionaryOfLockableCharacters m_LockableCharacters = new DictionaryOfLockableCharacters();

  [SerializeField]
  [Header("SFX")]
  private AudioClip m_ShowNameplateSFX;

  [SerializeField]
  private AudioClip m_LockedNameplateSFX;

  public void Update()
  {
    // While paused, no state transition happens, so a finished animation is only noticed after
    // unpausing.
    if (PauseManager.Instance.IsPaused)
    {
      return;
    }

    if (m_CurrentState == eState.HIDING || m_CurrentState == eState.SHOWING)
    {
      if (!m_Animation.isPlaying)
      {
        if (m_CurrentState == eState.HIDING)
        {
          m_CurrentState = eState.HIDDEN;

          // State is now HIDDEN, so ShowStamps takes its immediate branch and animates the pending
          // character in.
          ShowStamps(m_NextCharacter, m_NextCharacterNameForBackplate);
        }
        else if (m_CurrentState == eState.SHOWING)
        {
          m_CurrentState = eState.SHOWN;

          // A different character was requested during the in animation, so the panel goes
          // straight out again without starting the payoff.
          if (m_NextCharacter != m_CurrentCharacter)
          {
            HideStamps();
          }
          else
          {
            OnPanelVisibleDone();
          }
        }
      }
    }
  }

  // Starts in the hidden state, with the out animation at its end.
  public void Initialize()
  {
    SetContainerParent();

    m_CurrentState = eState.HIDDEN;

    m_Animation.Play(ANIMATION_OUT_NAME);
    // Jumping to the clip's length puts the panel in the out animation's final pose, so it starts
    // hidden without visibly animating.
    m_Animation[ANIMATION_OUT_NAME].time = m_Animation[ANIMATION_OUT_NAME].length;
  }

  // This method is more of a constructor that simply calls a Show() immediately.
  public void Initialize(GameEnums.eCharacter character, string nameForBackplate)
  {
    SetContainerParent();

    // Setting SHOWN first means the ShowStamps call below only records the pending character and
    // plays no animation.
    m_CurrentState = eState.SHOWN;
    m_CurrentCharacter = character;

    UpdateVisuals(character, nameForBackplate);

    UpdateLockIcon();

    ShowStamps(character, nameForBackplate);

    OnPanelVisibleDone();
  }

  // Show the stamps for the specified character with the specified backplate name.
  public void ShowStamps(GameEnums.eCharacter? character, string nameForBackplate)
  {
    // Works out to true exactly when the new request differs from the pending one, including null
    // against non-null.
    bool skipToMoveInAnimation = (character != m_NextCharacter) ? true : m_NextCharacter == null ? false : character.Value != m_NextCharacter.Value;

    m_NextCharacter = character;
    m_NextCharacterNameForBackplate = nameForBackplate;

    // We can animate in instantly.
    if (m_CurrentState == eState.HIDDEN)
    {
      // A null request leaves the panel hidden with no current character.
      m_CurrentCharacter = m_NextCharacter;

      if (m_CurrentCharacter != null)
      {
        m_CurrentState = eState.SHOWING;

        if (m_LockableCharacters[m_CurrentCharacter.Value].IsLocked)
        {
          AudioManager.Instance.PlaySFX(m_LockedNameplateSFX);
        }
        else
        {
          AudioManager.Instance.PlaySFX(m_ShowNameplateSFX);
        }

        UpdateVisuals(m_NextCharacter.Value, m_NextCharacterNameForBackplate);

        if (m_PayoffStamp != null)
        {
          // Touches stay off until OnPanelVisibleDone starts the payoff.
          TouchManager.Instance.IsHandlingTouches = false;
        }

        // Reset the speeds.
        m_Animation[ANIMATION_IN_NAME].speed = 1.0f;
        // Undoes any earlier skip speed-up so a normal show plays at normal speed.
        m_Animation[ANIMATION_OUT_NAME].speed = 1.0f;
        m_Animation.Play(ANIMATION_IN_NAME);

        UpdateLockIcon();
      }
    }
    else if (character != m_CurrentCharacter)// We need to animate out first.
    {
      if (m_CurrentState == eState.SHOWN)
      {
        // Going out first; Update then brings the pending character in.
        HideStamps();
      }
      else if (skipToMoveInAnimation)
      {
        // Speed up
        m_Animation[ANIMATION_IN_NAME].speed = ANIMATION_IN_NAME_SKIP_SPEED_FACTOR;
        // Example: the out clip then plays three times as fast, and the in clip 1.5 times as fast
        // until the next normal show resets them.
        m_Animation[ANIMATION_OUT_NAME].speed = ANIMATION_OUT_NAME_SKIP_SPEED_FACTOR;
      }
    }
  }

  public void PressButton()
  {
    m_PlayButton.SwitchSprite(PLAY_PRESS_NAME);
  }

  public void UnpressButton()
  {
    m_PlayButton.SwitchSprite(PLAY_NAME);
  }

  public void UpdateLockIcon()
  {
    if (m_LockIcon != null)
    {
      if (m_CurrentCharacter != null)
      {
        // A character missing from the dictionary counts as unlocked.
        bool isLocked = m_LockableCharacters.ContainsKey(m_CurrentCharacter.Value) && m_LockableCharacters[m_CurrentCharacter.Value].IsLocked;

        m_LockIcon.SetActive(isLocked);
        // The lock icon and play button are shown as alternatives.
        m_PlayButton.gameObject.SetActive(!isLocked);
      }
    }
  }

  // Hide all the currently visible stamps.
  private void HideStamps()
  {
    // Calls in any other state are ignored.
    if (m_CurrentState == eState.SHOWN)
    {
      m_CurrentState = eState.HIDING;

      m_Animation.Play(ANIMATION_OUT_NAME);
    }
  }

  // Updates the backplate text and sprite and initializes the stamps for the character.
  private void UpdateVisuals(GameEnums.eCharacter character, string nameForBackplate)
  {
    // This is updated everytime a new payoff is shown.
    m_BackplateText.text = nameForBackplate;

    if (m_ShadowBackplateText != null)
    {
      m_ShadowBackplateText.text = nameForBackplate;
    }

    // The sprite name is the character name converted by EnumToAssetName, followed by "Box".
    m_Backplate.SwitchSprite(character.ToString().EnumToAssetName() + BOX_SPRITE_NAME_SUFFIX);

    for (int i = 0; i < m_Stamps.Length; i++)
    {
      // The first stamp whose Initialize returns non-null becomes the payoff stamp. Stamp i uses
      // GameConstants.LOCATION_ORDER[i], so that array needs at least as many entries as m_Stamps.
      if (m_PayoffStamp == null)
      {
        m_PayoffStamp = m_Stamps[i].Initialize(character, GameConstants.LOCATION_ORDER[i]);
      }
      else
      {
        m_Stamps[i].Initialize(character, GameConstants.LOCATION_ORDER[i]);
      }
    }
  }

  private void SetContainerParent()
  {
    Transform parent = null;

    // Searches under the animation's transform for a name containing PARENT_TRANSFORM_NAME; if
    // nothing matches, the container keeps its parent.
    GenericFunctions.FindTransformContainingName(PARENT_TRANSFORM_NAME, m_Animation.transform, ref parent);

    if (parent != null)
    {
      m_Container.transform.parent = parent;
    }
  }

  // Starts the pending payoff stamp and re-enables touch handling.
  private void OnPanelVisibleDone()
  {
    if (m_PayoffStamp != null)
    {
      // Cleared after starting so each payoff runs once per show.
      m_PayoffStamp.StartPayoff(this.transform.parent);
      m_PayoffStamp = null;
    }

    // Re-enabled even when there was no payoff stamp.
    TouchManager.Instance.IsHandlingTouches = true;
  }
}
