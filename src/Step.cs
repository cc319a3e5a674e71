/*
 * Builds one step of a step activity from an XML element and keeps its runtime state. The XML
 * constructor names the step after the element's tag and runs LoadStep. LoadStep fills the step's
 * attributes, voice-over groups, trays, step objects, actions and multiple choices from the child
 * elements. It then passes the same element to Utilities.MethodInvoker with the name fragment
 * "Initialize", which StepLayout_Initialize contains. During play, AddItem and RemoveItem keep
 * quantities per component type in m_AddedItems, notify StepManager and set or clear requirements
 * on the current achievement. AreRequirementsMet checks the step's selection rule against a
 * parameter dictionary.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using TelraTia.Extensions;

/// <summary>
/// Step is the base class which can be inherted from to create new steps.
/// Those steps are responsible for controlling and loading up the step so it responds appropriately within the step activity.
/// </summary>
public class Step 
{
    #region FIELDS
    /// <summary>
    /// Tag and attribute names read from the step's XML. The prompt key, once and time attributes
    /// sit on the voiceovers element itself. Path, queue and force sit on each voiceover entry, and
    /// key sits on each customvoiceover group.
    /// </summary>
    protected const string VOICE_OVERS_TAG                      = "voiceovers";
        protected const string FIRST_CYCLE_INTRO_VOICE_OVER_TAG = "firstcycleintrovoiceover";
        protected const string INTRO_VOICE_OVER_TAG             = "introvoiceover";
        protected const string OUTRO_VOICE_OVER_TAG             = "outrovoiceover";
        protected const string CUSTOM_VOICE_OVER_TAG            = "customvoiceover";
        protected const string PROMO_VOICE_OVER_TAG             = "promovoiceover";
        protected const string VOICE_OVER_TAG                   = "voiceover";
            protected const string VOICE_OVER_PROMPT_KEY_ATTRIBUTE  = "promptKey";
            protected const string VOICE_OVER_PROMPT_ONCE_ATTRIBUTE = "promptOnce";
            protected const string VOICE_OVER_PROMPT_TIME_ATTRIBUTE = "promptTime";
            protected const string VOICE_OVER_PATH_ATTRIBUTE        = "path";
            protected const string VOICE_OVER_QUEUE_ATTRIBUTE       = "queue";
            protected const string VOICE_OVER_FORCE_ATTRIBUTE       = "force";
            protected const string VOICE_OVER_KEY_ATTRIBUTE         = "key";
    /// <summary>
    /// These attributes sit on the step element itself and are read by LoadAttributes;
    /// categoryTypes holds a comma-separated list.
    /// </summary>
    protected const string COMPONENT_TYPE_ATTRIBUTE             = "componentType";
    protected const string OPTIONAL_STEP_ATTRIBUTE              = "optionalStep";
    protected const string REQUIRES_SELECTION_ATTRIBUTE         = "requiresSelection";
    protected const string REQUIRED_SELECTION_KEY_ATTRIBUTE     = "requiredKey";
    protected const string REQUIRED_SELECTION_VALUE_ATTRIBUTE   = "requiredValue";
    protected const string CATEGORY_TYPE_ATTRIBUTE              = "categoryTypes";

    /// <summary>
    /// Only children whose tag is exactly Tray become TrayData; every child of StepObjects is read
    /// whatever its tag.
    /// </summary>
    protected const string TRAYS_TAG                            = "Trays";
        protected const string TRAY_TAG                         = "Tray";
    protected const string ACTIONS_TAG                          = "Actions";
        protected const string ACTION_TAG                       = "Action";

    protected const string STEP_OBJECTS_TAG                     = "StepObjects";
        protected const string STEP_OBJECT_TAG                  = "StepObject";

    protected const string MULTIPLE_CHOICE_POPUP_TAG            = "MultipleChoicePopup";
        protected const string MULTIPLE_CHOICE_TAG              = "MultipleChoice";

    /// <summary>
    /// Per-object attributes read from each child of the StepObjects element by LoadStepObjects.
    /// </summary>
    protected const string STEP_OBJECT_ACTIVATE_ON_START_ATTRIBUTE      = "activeOnStart";
    protected const string STEP_OBJECT_ACTIVATE_FROM_SELECTION_ATTRIBUTE= "activateFromSelection";
    protected const string STEP_OBJECT_ACTIVATION_KEY_ATTRIBUTE         = "activationKey";
    protected const string STEP_OBJECT_ACTIVATION_VALUE_ATTRIBUTE       = "activationValue";
    protected const string STEP_OBJECT_PRIMARY_COMPONENT_ATTRIBUTE      = "primaryComponent";
    protected const string ACHIEVEMENT_REQUIREMENT_TYPE_ATTRIBUTE       = "achievementRequirementType";

    /// <summary>
    /// Read only by the StepLayout_ methods, which run after LoadStep has filled m_StepItemDatas.
    /// </summary>
    private   const string SCENE_LAYOUT_ATTRIBUTE                       = "sceneLayout";
    private   const string STEP_OBJECT_ANCHOR_ATTRIBUTE                 = "anchorId";
    private   const string STEP_OBJECT_TRANSITION_TO_ANCHOR             = "transitionToAnchor";

    /// <summary>
    /// Read by LoadAdditionalAttributes, the last step of LoadAttributes.
    /// </summary>
    protected const string FEEDBACK_ANIMATION_ATTRIBUTE                 = "playFeedbackAnimation";

    protected string m_StepName;
    protected string m_StepSceneName;

    /// <summary>
    /// Stays 0 when the promptTime attribute is absent, and float.TryParse also writes 0 when the
    /// value fails to parse.
    /// </summary>
    protected float m_CustomVOPromptTime;

    protected bool m_IsStepOptional;
    protected bool m_RequiresSelection;
    /// <summary>
    /// First-cycle intro voice-overs are loaded only if this is true when LoadStepVOs runs; it
    /// defaults to false.
    /// </summary>
    protected bool m_IsFirstCycle;

    /// <summary>
    /// Keyed by TrayName; Dictionary.Add throws ArgumentException if two Tray elements give the
    /// same name.
    /// </summary>
    protected Dictionary<string, TrayData> m_TrayDatas  = new Dictionary<string, TrayData>();
    /// <summary>
    /// The outer key is the component type that was current when an item was added, and the inner
    /// map holds item to quantity. Adding "hat" twice while the type is "head" gives { "head": {
    /// "hat": 2 } }.
    /// </summary>
    protected Dictionary<string, Dictionary<string, float>> m_AddedItems = new Dictionary<string, Dictionary<string, float>>();
    /// <summary>
    /// Keyed by the StepObject's name attribute, or by the empty string when the attribute is
    /// absent, so a duplicate name or two unnamed objects throw on Add.
    /// </summary>
    protected Dictionary<string, StepItemData> m_StepItemDatas = new Dictionary<string, StepItemData>();

    /// <summary>
    /// Each inner list is one group element's voice-overs in element order; groups with no usable
    /// entry are not added, so indices count only non-empty groups.
    /// </summary>
    protected List<List<VOController.sVOInfo>> m_FirstCycleIntroVOS = new List<List<VOController.sVOInfo>>();
    protected List<List<VOController.sVOInfo>> m_IntroVOs           = new List<List<VOController.sVOInfo>>();
    protected List<List<VOController.sVOInfo>> m_OutroVOs           = new List<List<VOController.sVOInfo>>();
    protected List<List<VOController.sVOInfo>> m_PromoVOs           = new List<List<VOController.sVOInfo>>();
    /// <summary>
    /// Keyed by each customvoiceover group's key attribute; a repeated key throws ArgumentException
    /// on Add.
    /// </summary>
    protected Dictionary<string, List<VOController.sVOInfo>> m_CustomVOs = new Dictionary<string, List<VOController.sVOInfo>>();
    protected string m_CustomVOPromptKey = string.Empty;
    /// <summary>
    /// Starts true, but a promptOnce value that bool.TryParse rejects sets it to false, because
    /// TryParse writes false on failure.
    /// </summary>
    protected bool m_CustomVOPromptOnceOnly = true;
    
    /// <summary>
    /// The setter replaces the whole dictionary rather than merging into it.
    /// </summary>
    protected Dictionary<string, object> m_StepParameters = new Dictionary<string, object>();

    // Have list instead of map to guarantee that the actions happen in the order defined in the config XML.
    protected List<StepAction> m_Actions                = new List<StepAction>();

    // Have MultipleChoice entries for this step.
    protected List<MultipleChoice> m_MultipleChoices    = new List<MultipleChoice>();

    // Used to specify which tags of steps objects should react when this step gets activated.
    protected List<string> m_CategoryTypes = new List<string>();

    /// <summary>
    /// AddItem, RemoveItem and OnItemRemoved file items under whatever this holds at call time, so
    /// changing it switches which inner map of m_AddedItems they use.
    /// </summary>
    protected string m_CurrentComponentType = string.Empty;
    protected string m_RequiredSelectionKey = string.Empty;
    protected string m_RequiredSelectionValue = string.Empty;

    protected string m_AchievementRequirementType = string.Empty;

    /// <summary>
    /// Stays "default" unless the sceneLayout attribute is read by StepLayout_LoadAttributes.
    /// </summary>
    private string m_SceneLayout = "default";

    private bool m_TransitionToAnchor = true;

    /// <summary>
    /// Defaults to true; a playFeedbackAnimation value that fails Boolean.TryParse sets it to
    /// false.
    /// </summary>
    protected bool m_PlayFeedbackAnimation = true;
    #endregion //FIELDS

    #region PROPERTIES
    public string StepName
    {
        get
        {
            return m_StepName;
        } 
    }

    public string StepSceneName
    {
        get
        {
            return m_StepSceneName;
        }
    }

    /// <summary>
    /// Like the other collection properties, this returns the step's own list, so changes made by
    /// callers change the step.
    /// </summary>
    public List<List<VOController.sVOInfo>> FirstCycleIntroVOs
    {
        get
        {
            return m_FirstCycleIntroVOS;
        }
    }

    public List<List<VOController.sVOInfo>> IntroVOs
    {
        get
        {
            return m_IntroVOs;
        }
    }

    public List<List<VOController.sVOInfo>> OutroVOs
    {
        get
        {
            return m_OutroVOs;
        }
    }

    public List<List<VOController.sVOInfo>> PromoVOs
    {
        get
        {
            return m_PromoVOs;
        }
    }

    public Dictionary<string, List<VOController.sVOInfo>> CustomVOs
    {
        get
        {
            return m_CustomVOs;
        }
    }

    public string CustomVOPromptKey
    {
        get
        {
            return m_CustomVOPromptKey;
        }
    }

    public bool CustomVOPromptOnceOnly
    {
        get
        {
            return m_CustomVOPromptOnceOnly;
        }
    }

    public float CustomVOPromptTime
    {
        get
        {
            return m_CustomVOPromptTime;
        }
    }

    /// <summary>
    /// Assigning here replaces the dictionary reference; earlier holders of the old dictionary keep
    /// the old contents.
    /// </summary>
    public Dictionary<string, object> StepParameters
    {
        get
        {
            return m_StepParameters;
        }
        set
        {
            m_StepParameters = value;
        }
    }

    public Dictionary<string, Dictionary<string, float>> AddedItems
    {
        get
        {
            return m_AddedItems;
        }
    }

    public Dictionary<string, TrayData> TrayDatas
    {
        get
        {
            return m_TrayDatas;
        }
    }

    // Override this to keep the MoreApps button hidden permanently
    public virtual bool CanShowMoreApps
    {
        get
        {
            return true;
        }
    }

    public List<StepAction> Actions
    {
        get
        {
            return m_Actions;
        }
    }

    public List<MultipleChoice> MultipleChoices
    {
        get
        {
            return m_MultipleChoices;
        }
    }
    
    public Dictionary<string, StepItemData> StepItemDatas
    {
        get
        {
            return m_StepItemDatas;
        }
    }

    public string CurrentComponentType
    {
        get
        {
            return m_CurrentComponentType;
        }
        set
        {
            m_CurrentComponentType = value;
        }
    }

    public bool IsStepOptional
    {
        get
        {
            return m_IsStepOptional;
        }
        set
        {
            m_IsStepOptional = value;
        }
    }

    public bool RequiresSelection
    {
        get
        {
            return m_RequiresSelection;
        }
    }

    public string RequiredSelectionKey
    {
        get
        {
            return m_RequiredSelectionKey;
        }
    }

    public string RequiredSelectionValue
    {
        get
        {
            return m_RequiredSelectionValue;
        }
    }

    public string AchievementRequirementType
    {
        get
        {
            return m_AchievementRequirementType;
        }
    }

    /// <summary>
    /// Builds a fresh one-entry list on every call, and that entry may be the empty string when no
    /// componentType was loaded or set. Derived steps can override this to report more than one
    /// type.
    /// </summary>
    public virtual List<string> ComponentTypes
    {
        get
        {
            List<string> components = new List<string>();
            components.Add(m_CurrentComponentType);
            return components;
        }
    }

    public IList<string> CategoryTypes
    {
        get
        {
            // A read-only wrapper over the live list, so later additions to m_CategoryTypes show
            // through it, but callers cannot modify the list.
            return m_CategoryTypes.AsReadOnly();
        }
    }

    #endregion //PROPERTIES

    #region METHODS

    /// <summary>
    /// Initialize is the main construction of the step, we load up all of the data from the xml here. 
    /// We use reflection to use the derrived classes method, allowing us to call initialize even with the base class argument.
    /// </summary>
    public Step(SecurityElement child)
    {
        // The step name is the element's tag itself, for example "Default" for a <Default>
        // element, not the class name.
        m_StepName = child.Tag;
        // LoadStep runs before the Initialize lookup so that StepLayout_LoadStepObjects can find
        // the entries in m_StepItemDatas. LoadStep is virtual and called from the base
        // constructor, so a derived override runs before the derived constructor body.
        LoadStep(child);
        Utilities.MethodInvoker.CallMethodWithNameContaining(this, "Initialize", child);
    }

    /// <summary>
    /// All steps can also be constructed manually through code.
    /// </summary>
    public Step()
    {
        // Without XML, only the scene name is set: m_StepName stays null and every collection
        // stays empty.
        m_StepSceneName = "GO_TO_" + StepActivitiesEnums.AssetNameToEnum(this.GetType().Name);
    }
    
    public virtual bool ShowPausePanel()
    {
        return true;
    }

    /// <summary>
    /// Override if a derrived step needs to skip this step during the step back button processing.
    /// </summary>
    /// <returns></returns>
    public virtual bool ShouldSkipStepOnPrevious()
    {
        return false;
    }

    public virtual void AddItem(string item, float quantity = 1)
    {
        // The bucket for the current component type is created even when item is empty, so an
        // empty call still leaves an empty inner map.
        if (!m_AddedItems.ContainsKey(m_CurrentComponentType))
        {
            m_AddedItems.Add(m_CurrentComponentType, new Dictionary<string, float>());
        }

        // An empty or null item changes no quantity and sends no notification.
        if (!string.IsNullOrEmpty(item))
        {
            if (!m_AddedItems[m_CurrentComponentType].ContainsKey(item))
            {
                m_AddedItems[m_CurrentComponentType].Add(item, quantity);
            }
            else
            {
                // Quantities accumulate: two calls with "hat" and then AddItem("hat", 0.5f) give
                // 2.5.
                m_AddedItems[m_CurrentComponentType][item] += quantity;
            }

            // StepManager is told first, then OnItemAdded runs, which may mark an achievement
            // requirement complete.
            StepManager.Instance.OnItemAddedToCustomization(item);
            OnItemAdded(item);
        }
    }

    /// <summary>
    /// Called when unloading steps
    /// </summary>
    public virtual void ClearAddedItems()
    {
        m_AddedItems.Clear();
    }

    public virtual void RemoveItem(string item, float quantity = 1.0f)
    {
        // Nothing happens, and no notification is sent, unless the current type's bucket already
        // holds the item.
        if (m_AddedItems.ContainsKey(m_CurrentComponentType) && !string.IsNullOrEmpty(item) && m_AddedItems[m_CurrentComponentType].ContainsKey(item))
        {
            m_AddedItems[m_CurrentComponentType][item] -= quantity;
            // The entry is dropped once the quantity reaches zero or less. With "hat" at 1.5,
            // removing 1 leaves 0.5; removing 1 again gives -0.5, so "hat" is removed.
            if (m_AddedItems[m_CurrentComponentType][item] <= 0.0f)
            {
                m_AddedItems[m_CurrentComponentType].Remove(item);
            }

            // The notifications come after the removal, so OnItemRemoved sees whether the item is
            // now fully gone.
            StepManager.Instance.OnItemRemovedFromCustomization(item);
            OnItemRemoved(item);
        }
    }

    public virtual bool AreRequirementsMet(Dictionary<string, object> currentStepParameters)
    {
        // The check passes when no selection is required, when the key is empty, when the
        // dictionary is null, or when the key is missing. Otherwise the value under the key must
        // be a List<string>, or the cast throws InvalidCastException.
        if (m_RequiresSelection && !string.IsNullOrEmpty(m_RequiredSelectionKey) && currentStepParameters != null && currentStepParameters.ContainsKey(m_RequiredSelectionKey))
        {
            string requiredValue = m_RequiredSelectionValue;
            foreach (string actualValue in (List<string>)currentStepParameters[m_RequiredSelectionKey])
            {
                // Any matching entry passes. With no required value, a non-empty entry matches;
                // otherwise the entry must contain the required value as a substring, e.g.
                // "redHat" matches "red".
                if (string.IsNullOrEmpty(requiredValue) ? !string.IsNullOrEmpty(actualValue) : actualValue.Contains(requiredValue))
                {
                    return true;
                }
            }
            // Reached when the list under the key is empty or no entry matches.
            return false;
        }
        else
        {
            // Steps with no selection rule, or without the parameter to check against, are treated
            // as satisfied.
            return true;
        }
    }

    protected virtual void LoadStep(SecurityElement child)
    {
        // Repeated from the parameterless constructor because the XML constructor does not chain
        // to it.
        m_StepSceneName = "GO_TO_" + StepActivitiesEnums.AssetNameToEnum(this.GetType().Name);

        // Each loader gets the child that SearchForChildByTag finds, and every loader returns at
        // once when that child is null, so each section is optional in the XML.
        LoadAttributes(child);
        LoadStepVOs(child.SearchForChildByTag(VOICE_OVERS_TAG));        
        LoadTrayDatas(child.SearchForChildByTag(TRAYS_TAG));
        LoadStepObjects(child.SearchForChildByTag(STEP_OBJECTS_TAG));
        LoadStepActions(child.SearchForChildByTag(ACTIONS_TAG));
        LoadMultipleChoices(child.SearchForChildByTag(MULTIPLE_CHOICE_POPUP_TAG));
    }

    protected virtual void LoadAttributes(SecurityElement child)
    {
        // An element with no attributes leaves every default in place, including
        // m_PlayFeedbackAnimation, because LoadAdditionalAttributes is also skipped.
        if(child != null && child.Attributes != null)
        {
            if (child.Attributes.ContainsKey(COMPONENT_TYPE_ATTRIBUTE))
            {
                m_CurrentComponentType = child.Attribute(COMPONENT_TYPE_ATTRIBUTE);
            }

            if (child.Attributes.ContainsKey(OPTIONAL_STEP_ATTRIBUTE))
            {
                // Boolean.Parse accepts only true or false, ignoring case and surrounding white
                // space, and throws FormatException for anything else. The same holds for the
                // other Boolean.Parse calls in this class.
                m_IsStepOptional = Boolean.Parse(child.Attribute(OPTIONAL_STEP_ATTRIBUTE));
            }

            if(child.Attributes.ContainsKey(REQUIRES_SELECTION_ATTRIBUTE))
            {
                m_RequiresSelection = Boolean.Parse(child.Attribute(REQUIRES_SELECTION_ATTRIBUTE));
            }

            if(child.Attributes.ContainsKey(REQUIRED_SELECTION_KEY_ATTRIBUTE))
            {
                m_RequiredSelectionKey = child.Attribute(REQUIRED_SELECTION_KEY_ATTRIBUTE);
            }

            if(child.Attributes.ContainsKey(REQUIRED_SELECTION_VALUE_ATTRIBUTE))
            {
                m_RequiredSelectionValue = child.Attribute(REQUIRED_SELECTION_VALUE_ATTRIBUTE);
            }

            if(child.Attributes.ContainsKey(ACHIEVEMENT_REQUIREMENT_TYPE_ATTRIBUTE))
            {
                m_AchievementRequirementType = child.Attribute(ACHIEVEMENT_REQUIREMENT_TYPE_ATTRIBUTE);
            }

            if (child.Attributes.ContainsKey(CATEGORY_TYPE_ATTRIBUTE))
            {
                // Empty pieces are skipped but white-space-only ones are not. "a, ,b,," yields
                // "a", "" and "b", because " " passes the empty check and is then trimmed.
                string[] categories = child.Attribute(CATEGORY_TYPE_ATTRIBUTE).Split(',');
                for (int i = 0; i < categories.Length; ++i)
                {
                    if (!string.IsNullOrEmpty(categories[i]))
                    {
                        m_CategoryTypes.Add(categories[i].Trim());
                    }
                }
            }

            // Runs last, so derived-independent extra attributes are read after the core ones.
            LoadAdditionalAttributes(child);
        }
    }

    protected virtual void LoadStepVOs(SecurityElement voiceOverElement)
    {
        if (voiceOverElement != null)
        {
            if (voiceOverElement.Attributes != null)
            {
                //Pull out the custom vo parameters
                if (voiceOverElement.Attributes.Contains(VOICE_OVER_PROMPT_KEY_ATTRIBUTE))
                {
                    m_CustomVOPromptKey = voiceOverElement.Attribute(VOICE_OVER_PROMPT_KEY_ATTRIBUTE);
                }

                if (voiceOverElement.Attributes.Contains(VOICE_OVER_PROMPT_ONCE_ATTRIBUTE))
                {
                    // A value TryParse rejects overwrites the default true with false.
                    bool.TryParse(voiceOverElement.Attribute(VOICE_OVER_PROMPT_ONCE_ATTRIBUTE), out m_CustomVOPromptOnceOnly);
                }

                if (voiceOverElement.Attributes.Contains(VOICE_OVER_PROMPT_TIME_ATTRIBUTE))
                {
                    float.TryParse(voiceOverElement.Attribute(VOICE_OVER_PROMPT_TIME_ATTRIBUTE), out m_CustomVOPromptTime);
                }
            }

            // Whether first-cycle intro voice-overs load depends on m_IsFirstCycle at this moment,
            // not on anything in the XML.
            if (m_IsFirstCycle)
            {
                ArrayList firstCycleIntroVOs = voiceOverElement.GetElementsByTagName(FIRST_CYCLE_INTRO_VOICE_OVER_TAG);
                if (firstCycleIntroVOs != null)
                {
                    LoadSpecificVoiceOvers(firstCycleIntroVOs, m_FirstCycleIntroVOS);
                }
            }

            ArrayList introVOs = voiceOverElement.GetElementsByTagName(INTRO_VOICE_OVER_TAG);
            if (introVOs != null)
            {
                LoadSpecificVoiceOvers(introVOs, m_IntroVOs);
            }

            ArrayList outroVOs = voiceOverElement.GetElementsByTagName(OUTRO_VOICE_OVER_TAG);
            if (outroVOs != null)
            {
                LoadSpecificVoiceOvers(outroVOs, m_OutroVOs);
            }

            // Custom groups go through the dictionary overload, so they are looked up by key
            // rather than by position.
            ArrayList customVOs = voiceOverElement.GetElementsByTagName(CUSTOM_VOICE_OVER_TAG);
            if (customVOs != null)
            {
                LoadSpecificVoiceOvers(customVOs, m_CustomVOs);
            }

            ArrayList promoVOs = voiceOverElement.GetElementsByTagName(PROMO_VOICE_OVER_TAG);
            if (promoVOs != null)
            {
                LoadSpecificVoiceOvers(promoVOs, m_PromoVOs);
            }
        }
    }

    protected virtual void LoadTrayDatas(SecurityElement traysElement)
    {
        if(traysElement != null)
        {
	        // Children with any other tag are ignored without error.
	        foreach (SecurityElement element in traysElement.Children)
	        {
                TrayData td = null;
                if (element.Tag == TRAY_TAG)
                {
                    td = new TrayData(element); 
                }
                if (td != null)
                {
                    // TrayData computes the dictionary key; if two trays report the same TrayName,
                    // Add throws.
                    m_TrayDatas.Add(td.TrayName, td);
                }
	        }
        }
    }

    protected virtual void LoadStepObjects(SecurityElement stepObjectsElement)
    {
        if(stepObjectsElement != null)
        {
			foreach (SecurityElement element in stepObjectsElement.Children) 
			{
				string name = String.Empty;
				bool activeOnStart = false;
				bool activateFromSelection = false;
                bool primary = false;
                string activationKey = string.Empty;
                string activationValue = string.Empty;

				// Every child must carry at least one attribute: Attributes is null on an
				// attribute-less SecurityElement, so ContainsKey would throw
				// NullReferenceException.
				if (element.Attributes.ContainsKey("name"))
				{
					name = element.Attribute("name");
				}
				if (element.Attributes.ContainsKey(STEP_OBJECT_ACTIVATE_ON_START_ATTRIBUTE))
				{
					activeOnStart = Boolean.Parse(element.Attribute(STEP_OBJECT_ACTIVATE_ON_START_ATTRIBUTE));
				}
				if (element.Attributes.ContainsKey(STEP_OBJECT_ACTIVATE_FROM_SELECTION_ATTRIBUTE))
				{
					activateFromSelection = Boolean.Parse(element.Attribute(STEP_OBJECT_ACTIVATE_FROM_SELECTION_ATTRIBUTE));
				}
                if (element.Attributes.ContainsKey(STEP_OBJECT_ACTIVATION_KEY_ATTRIBUTE))
                {
                    activationKey = element.Attribute(STEP_OBJECT_ACTIVATION_KEY_ATTRIBUTE);
                }
                if (element.Attributes.ContainsKey(STEP_OBJECT_ACTIVATION_VALUE_ATTRIBUTE))
                {
                    activationValue = element.Attribute(STEP_OBJECT_ACTIVATION_VALUE_ATTRIBUTE);
                }
                if (element.Attributes.ContainsKey(STEP_OBJECT_PRIMARY_COMPONENT_ATTRIBUTE))
                {
                    primary = Boolean.Parse(element.Attribute(STEP_OBJECT_PRIMARY_COMPONENT_ATTRIBUTE));
                }

                // StepLayout_LoadStepObjects later indexes this dictionary by the same name
                // attribute, so it relies on this entry being present.
                m_StepItemDatas.Add(name, new StepItemData(name, primary, activeOnStart, activateFromSelection, activationKey, activationValue));
			}

        }
    }

    protected virtual void LoadStepActions(SecurityElement parent)
    {
        if(parent != null)
        {
            // Actions are appended in the order GetElementsByTagName returns them, which keeps the
            // list order described at m_Actions.
            ArrayList actions = parent.GetElementsByTagName(ACTION_TAG);
	        if(actions != null)
	        {
	            foreach(SecurityElement actionElement in actions)
        	    {
	                // An Action element whose actionType or actionTime names no enum member makes
	                // the StepAction constructor throw, which aborts the whole step load.
	                m_Actions.Add(new StepAction(actionElement));
                }
	        }
        }
    }

    protected virtual void LoadMultipleChoices(SecurityElement parent)
    {
        if(parent != null)
        {
            ArrayList multipleChoices = parent.GetElementsByTagName(MULTIPLE_CHOICE_TAG);
	        if(multipleChoices != null)
	        {
	            foreach(SecurityElement element in multipleChoices)
        	    {
	                m_MultipleChoices.Add(new MultipleChoice(element));
                }
	        }
        }
    }

    protected virtual void OnItemAdded(string item)
    {
        // This looks up the achievement that is current when the item is added, not the one that
        // was current when the step was loaded.
        Achievement currentAchivement = StepManager.Instance.GameFlow.CurrentAchievement;
        // An empty m_AchievementRequirementType is still passed through as the requirement type.
        if (currentAchivement != null && currentAchivement.ContainsRequirement(item, m_AchievementRequirementType))
        {
            currentAchivement.SetRequirementCompleted(item, m_AchievementRequirementType, true);
        }
    }

    protected virtual void OnItemRemoved(string item)
    {
        // The requirement is cleared only when the item has left the current bucket entirely. With
        // "hat" at 2, removing 1 leaves it set; a second removal clears it.
        if (m_AddedItems.ContainsKey(m_CurrentComponentType) && !m_AddedItems[m_CurrentComponentType].ContainsKey(item))
        {
            Achievement currentAchivement = StepManager.Instance.GameFlow.CurrentAchievement;
            if (currentAchivement != null && currentAchivement.ContainsRequirement(item, m_AchievementRequirementType))
            {
                currentAchivement.SetRequirementCompleted(item, m_AchievementRequirementType, false);
            }
        }
    }

    private void LoadSpecificVoiceOvers(ArrayList voiceOvers, List<List<VOController.sVOInfo>> voList)
    {
        foreach (SecurityElement voiceOverElement in voiceOvers)
        {
            List<VOController.sVOInfo> voiceOverList = LoadVoiceOvers(voiceOverElement);
            // Groups whose voiceover entries all lack a path yield an empty list and are left out.
            if (voiceOverList.Count > 0)
            {
                voList.Add(voiceOverList);
            }
        }
    }

    private void LoadSpecificVoiceOvers(ArrayList voiceOvers , Dictionary<string, List<VOController.sVOInfo>> voList)
    {
        foreach (SecurityElement voiceOverElement in voiceOvers)
        {
            // A customvoiceover group without a key attribute is skipped entirely, whatever
            // entries it holds.
            if (voiceOverElement.Attributes != null && voiceOverElement.Attributes.Contains(VOICE_OVER_KEY_ATTRIBUTE))
            {
                string key = voiceOverElement.Attribute(VOICE_OVER_KEY_ATTRIBUTE);
                List<VOController.sVOInfo> voiceOverList = LoadVoiceOvers(voiceOverElement);
                if (voiceOverList.Count > 0)
                {
                    voList.Add(key, voiceOverList);
                }
            }
        }
    }

    private List<VOController.sVOInfo> LoadVoiceOvers(SecurityElement voiceOverParent)
    {
        List<VOController.sVOInfo> voiceOvers = new List<VOController.sVOInfo>();
        
        ArrayList elements = voiceOverParent.GetElementsByTagName(VOICE_OVER_TAG);

        foreach (SecurityElement element in elements)
        {
            // Entries without a path attribute are skipped.
            if (element.Attributes != null && element.Attributes.Contains(VOICE_OVER_PATH_ATTRIBUTE))
            {
                string assetName = element.Attribute(VOICE_OVER_PATH_ATTRIBUTE);
                // SecurityElement.Attribute returns null for a missing attribute, and the
                // IsNullOrEmpty checks below then keep the defaults.
                string queue = element.Attribute(VOICE_OVER_QUEUE_ATTRIBUTE);
                string force = element.Attribute(VOICE_OVER_FORCE_ATTRIBUTE);

                // queue defaults to true when absent, but a present value that TryParse rejects,
                // such as "yes", sets it to false.
                bool canQueue = true;
                if (!string.IsNullOrEmpty(queue))
                {
                    bool.TryParse(queue, out canQueue);
                }

                // force defaults to false and also falls back to false on an unparsable value.
                bool forceVO = false;
                if (!string.IsNullOrEmpty(force))
                {
                    bool.TryParse(force, out forceVO);
                }

                // The last three constructor arguments are always passed as 0, null and 0 here.
                VOController.sVOInfo vo = new VOController.sVOInfo(assetName, canQueue, forceVO, 0.0f, null, 0.0f);

                voiceOvers.Add(vo);
            }
        }

        return voiceOvers;
    }

    #region StepLayout
    public string SceneLayout
    {
        get
        {
            return m_SceneLayout;
        }
    }

    // If false, this will transition straight to the anchor pose and scale
    // Otherwise, this will animate from current position and scale to respective anchor
    public bool TransitionToAnchor
    {
        get
        {
            return m_TransitionToAnchor;
        }
    }

    /// <summary>
    /// Its name contains "Initialize", the fragment the XML constructor passes to MethodInvoker
    /// after LoadStep.
    /// </summary>
    protected void StepLayout_Initialize(SecurityElement child)
    {
        StepLayout_LoadStep(child);
    }

    protected virtual void StepLayout_LoadStep(SecurityElement child)
    {  
        StepLayout_LoadAttributes(child);
        // Reads the same StepObjects child that LoadStepObjects used, so both passes see the same
        // names.
        StepLayout_LoadStepObjects(child.SearchForChildByTag(STEP_OBJECTS_TAG));
    }

    protected virtual void StepLayout_LoadAttributes(SecurityElement child)
    {
        if(child != null && child.Attributes != null)
        {
            if (child.Attributes.ContainsKey(SCENE_LAYOUT_ATTRIBUTE))
            {
                m_SceneLayout = child.Attribute(SCENE_LAYOUT_ATTRIBUTE);
            }
        }
    }
    
    protected virtual void StepLayout_LoadStepObjects(SecurityElement stepObjectsElement)
    {
        if(stepObjectsElement != null)
        {
            foreach (SecurityElement element in stepObjectsElement.Children) 
            {
                string name = String.Empty;

                // Each child needs attributes here too, for the same null reason as in
                // LoadStepObjects.
                if (element.Attributes.ContainsKey("name"))
                {
                    name = element.Attribute("name");
                }
                if (element.Attributes.ContainsKey(STEP_OBJECT_ANCHOR_ATTRIBUTE))
                {
				    // The indexer throws KeyNotFoundException if no StepItemData exists under this
				    // name, so LoadStepObjects must have run first.
				    m_StepItemDatas[name].AnchorId = element.Attribute(STEP_OBJECT_ANCHOR_ATTRIBUTE);
    			}
                if (element.Attributes.ContainsKey(STEP_OBJECT_TRANSITION_TO_ANCHOR))
				{
                    // Boolean.Parse throws on any value other than true or false.
                    m_StepItemDatas[name].TransitionToAnchor = Boolean.Parse(element.Attribute(STEP_OBJECT_TRANSITION_TO_ANCHOR));
                }
            }
        }
    }
#endregion // StepLayout

    public bool PlayFeedbackAnimation
    {
        get
        {
            return m_PlayFeedbackAnimation;
        }
    }

    private void LoadAdditionalAttributes(SecurityElement child)
    {
        if (child != null && child.Attributes != null)
        {
            if (child.Attributes.ContainsKey(FEEDBACK_ANIMATION_ATTRIBUTE))
            {
                // Boolean.TryParse writes false when parsing fails, so an invalid value turns the
                // default true off.
                Boolean.TryParse(child.Attribute(FEEDBACK_ANIMATION_ATTRIBUTE), out m_PlayFeedbackAnimation);
            }
        }
    }
    #endregion //METHODS
}
