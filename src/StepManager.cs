using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Manager that takes care of triggering the Steps from the Flow.
/// Is responsible with the persistent elements and with the communication with the Flow manager
/// </summary>
public class StepManager : MonoBehaviour
{
    #region Consts

    /// <summary>
    /// Flow names passed to LoadGameFlow are appended to this folder, e.g. "Intro" becomes
    /// "XML/InGameFlow/Intro".
    /// </summary>
    private const string PATH = "XML/InGameFlow/";
    /// <summary>
    /// Used as the end action unless the home button or a completed loop picked another one.
    /// </summary>
    private const string DEFAULT_END_ACTION = "GO_TO_MAIN_MENU";

    #endregion Consts

    #region Fields

    private static StepManager m_Instance;
    private GameFlow m_GameFlow;
    /// <summary>
    /// -1 means no flow is loaded yet, so GetCurrentStep returns null until LoadGameFlow finds at
    /// least one step.
    /// </summary>
    private int m_CurrentStepIndex = -1;
    private bool m_IsLastAchievementCompleted = false;
    private bool m_HomeButtonClicked = false;
    private bool m_LoopCompleted = false;
    protected static string m_InGameMusic = null;

    // Dictionary of all the persistent step items that were loaded.
    Dictionary<string, StepItem> m_PersistentObjects = new Dictionary<string, StepItem>();

    #endregion Fields

    #region Events
    /// <summary>
    /// Event fired when data for a new step is loaded.
    /// </summary>
    public event EventHandler OnStepStartedEvent;
    /// <summary>
    /// Event fired when the current step is about to unload and change for the new one.
    /// </summary>
    public event EventHandler OnStepClosingEvent;
    /// <summary>
    /// Event fired when there is a change in the added items for the customization.
    /// </summary>
    public event EventHandler OnAddedItemsChangedEvent;
    #endregion Events

    #region Properties

    public static bool IsInstanceNull
    {
        get { return m_Instance == null; }
    }

    public static StepManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                Init();
            }

            return m_Instance;
        }
    }

    public GameFlow GameFlow
    {
        get { return m_GameFlow; }
    }

    public Dictionary<string, StepItem> PersistentObjects
    {
        get
        {
            return m_PersistentObjects;
        }
    }

    /// <summary>
    /// The customization could have been done, and also triggered the
    /// ItemAdded function, but if the last item was not set
    /// and completed we don't want to show the goal achieved.
    /// So this flag should be set, after the customization was done.
    /// </summary>
    public bool IsLastAchievementCompleted
    {
        get
        {
            return m_IsLastAchievementCompleted;
        }
        set
        {
            m_IsLastAchievementCompleted = value;
        }
    }

    public int CurrentStepIndex
    {
        get
        {
            return m_CurrentStepIndex;
        }
    }
    public static string InGameMusic
    {
        get
        {
            // Falls back to a fixed track name while no music was assigned; setting null restores
            // the fallback.
            return m_InGameMusic != null ? m_InGameMusic : "Music_IG_Music";
        }
        set
        {
            m_InGameMusic = value;
        }
    }
    #endregion Properties

    protected void Awake()
    {
        // Only the first StepManager becomes the instance; later ones destroy their own GameObject
        // so a single manager owns the persistent objects.
        if (IsInstanceNull)
        {
            m_Instance = this;
        }
        else
        {
            Debug.Log("There is already an instance of StepManager in your scene, you might want to clean it up!");

            GameObject.Destroy(gameObject);
        }
    }
    /// <summary>
    /// Method to instantiate the class manually from code
    /// </summary>
    public static void Init()
    {
        if (m_Instance == null)
        {
            // Adding the component runs Awake, which assigns m_Instance, so the Instance getter
            // can return it right after Init.
            var stepManager = new GameObject("StepManager", typeof(StepManager));
            stepManager.transform.position = UnityEngine.Vector3.zero;
        }
    }

    /// <summary>
    /// Loads the game flow information from Xml.
    /// </summary>
    /// <param name="flowName">The game flow name that will be loaded</param>
    public void LoadGameFlow(string flowName, Dictionary<string, object> gameFlowParameters = null)
    {
        var flowPath = PATH + flowName;
        m_GameFlow = new GameFlow(flowName, flowPath, gameFlowParameters);
        // A flow with no steps leaves the index at -1 and navigates nowhere.
        if (m_GameFlow.NbSteps > 0)
        {
            m_CurrentStepIndex = 0;
            GoToStep(m_CurrentStepIndex);
        }
    }

    /// <summary>
    /// Gets the persistent object of that name, loading it from the flow the first time.
    /// </summary>
    /// <param name="name">Name.</param>
    public StepItem LoadPersistentObject(string name)
    {
        // Objects already loaded are reused, so each name is instantiated at most once per flow.
        if (m_PersistentObjects.ContainsKey(name))
        {
            return m_PersistentObjects[name];
        }
        else if (m_GameFlow.PersistentObjects.ContainsKey(name))
        {
            var prefabPath = m_GameFlow.PersistentObjects[name].PrefabPath;
            StepItem newStepItem = GameAssetLoader.LoadAssetItem<StepItem>(prefabPath, String.Empty);

            if (newStepItem != null)
            {
                m_PersistentObjects.Add(name, newStepItem);
                // Parenting under the manager keeps the object alive together with it between
                // steps.
                newStepItem.transform.parent = transform;
                newStepItem.SetCustomization(m_GameFlow.FlowCustomizations);
                return newStepItem;
            }
        }

        // Also returned when the name is unknown to the flow or the prefab failed to load.
        return null;
    }

    /// <summary>
    /// Gets the persistent object of the current step's primary view item.
    /// </summary>
    public StepItem GetMainActivePersistentObject()
    {
        // If no step item is marked as primary view, the empty name matches nothing and null is
        // returned.
        string firstActiveName = string.Empty;

        // Throws if no step is current, since GetCurrentStep can return null.
        foreach (StepItemData stepItemData in GetCurrentStep().StepItemDatas.Values)
        {
            if (stepItemData.IsPrimaryView)
            {
                firstActiveName = stepItemData.Name;
                break;
            }
        }

        return LoadPersistentObject(firstActiveName);
    }

    /// <summary>
    /// Gets the list of active persistent objects.
    /// </summary>
    /// <returns>The active persistent objects.</returns>
    public List<StepItem> GetActivePersistentObjects()
    {
        var activePersistentObjects = new List<StepItem>();

        foreach (var item in m_PersistentObjects)
        {
            if (item.Value.gameObject.activeSelf)
            {
                activePersistentObjects.Add(item.Value);
            }
        }

        return activePersistentObjects;
    }

    /// <summary>
    /// Unloads the stepItem from the list of persistent objects 
    /// and destroys it. 
    /// </summary>
    /// <param name="stepItem">Step item.</param>
    public void UnloadStepItem(StepItem stepItem)
    {
        // Items are keyed by ItemID here but by the flow name in LoadPersistentObject, so removal
        // only works when both are the same.
        if (stepItem != null && m_PersistentObjects.ContainsKey(stepItem.ItemID))
        {
            m_PersistentObjects.Remove(stepItem.ItemID);
            GameObject.Destroy(stepItem.gameObject);
        }
        else
        {
            Debug.LogError("Could not unload stepItem");
        }
    }

    /// <summary>
    /// Called when the step finish loading and the transition is done.
    /// </summary>
    public void StepLoaded()
    {
        bool audioRule = true;
        // The helper always clears the flag, so the music block below never runs as written.
        ShouldUseDefaultAudioRules(ref audioRule);
        if (!AudioManager.IsInstanceNull && audioRule)
        {
            AudioManager.Instance.StopMusic();
            AudioManager.Instance.PlayMusic(InGameMusic);
            AudioManager.Instance.SetMusicAsLooping(true);
            AudioManager.Instance.StopVOSFX();
        }
    }

    /// <summary>
    /// Gets the current step.
    /// </summary>
    /// <returns>The current step.</returns>
    public Step GetCurrentStep()
    {
        if (m_GameFlow != null && m_CurrentStepIndex >= 0)
        {
            return m_GameFlow.GetStep(m_CurrentStepIndex);
        }

        return null;
    }

    public Step GetPreviousStep()
    {
        if (m_CurrentStepIndex >= 1)
        {
            return m_GameFlow.GetStep(m_CurrentStepIndex - 1);
        }

        return null;
    }

    public Step GetNextStep()
    {
        // Both this and GetPreviousStep expect a loaded flow; GetNextStep throws when m_GameFlow
        // is null.
        if (m_CurrentStepIndex + 1 < m_GameFlow.NbSteps)
        {
            return m_GameFlow.GetStep(m_CurrentStepIndex + 1);
        }

        return null;
    }
    
    public Step GetStep(int index)
    {
        if (index >= 0 && index < m_GameFlow.NbSteps)
        {
            return m_GameFlow.Steps[index];
        }
        return null;
    }

    /// <summary>
    /// Goes to next step.
    /// </summary>
    public void GoToNextStep(Dictionary<string, object> parametersStep = null)
    {
        int stepIndex = FindNextStepIndex(parametersStep);
        // The same parameters that chose the next step are stored on it.
        GoToStep(stepIndex, true, parametersStep);
    }

    /// <summary>
    /// Goes to previous step.
    /// </summary>
    public void GoToPreviousStep()
    {
        // Index 0 goes to -1; GetStep then decides, and a null step leads to the end view.
        GoToStep(m_CurrentStepIndex - 1, false);
    }

    /// <summary>
    /// Exits the customization.
    /// </summary>
    public void ExitCustomization()
    {
        LoadEndView(false);
    }

    /// <summary>
    /// Ends the customization.
    /// </summary>
    public void EndCustomization()
    {  
        UnloadPersistentObjects();

        if(!PausePanelController.IsInstanceNull)
        {
            GameObject.DestroyImmediate(PausePanelController.Instance.gameObject);
        }
    }

    /// <summary>
    /// Determines whether this instance is last step.
    /// </summary>
    public virtual bool IsLastStep()
    {
        // With no flow loaded, every position counts as the last step.
        return m_GameFlow == null || !((m_CurrentStepIndex + 1) < m_GameFlow.NbSteps);
    }

    /// <summary>
    /// Called by the Step when it is fully loaded and available.
    /// This will also send the Step to all the subscribers of this event.
    /// </summary>
    public void OnStepStarted()
    {
        if (OnStepStartedEvent != null)
        {
            OnStepStartedEvent(GetCurrentStep(), null);
        }
    }

    /// <summary>
    /// Called when the current step is about to close, and before the next step is loaded.
    /// </summary>
    public void OnStepClosing()
    {
        if (OnStepClosingEvent != null)
        {
            OnStepClosingEvent(GetCurrentStep(), null);
        }
    }

    /// <summary>
    /// Called when an item is added to customization
    /// </summary>
    /// <param name="item"></param>
    public void OnItemAddedToCustomization(string item)
    {
        if(OnAddedItemsChangedEvent != null)
        {
            OnAddedItemsChangedEvent(GetCurrentStep(), null);
        }
    }
        
    /// <summary>
    /// Called when an item is removed from customization
    /// </summary>
    /// <param name="item"></param>
    public void OnItemRemovedFromCustomization(string item)
    {
        if (OnAddedItemsChangedEvent != null)
        {
            OnAddedItemsChangedEvent(GetCurrentStep(), null);
        }
    }
    #region Private Functions

    /// <summary>
    /// Goes to the step with index
    /// </summary>
    private void GoToStep(int index, bool isGoToNext = true, Dictionary<string, object> parameters = null)
    {
        var newParameters = new Dictionary<string, object>();
        var step = m_GameFlow.GetStep(index);

        // Only backward navigation skips steps flagged for it, walking down but never below index
        // 0.
        if (!isGoToNext && step != null)
        {
            // If index 0 is itself skippable, the loop stops there and that step is still shown.
            while (step.ShouldSkipStepOnPrevious() && index > 0)
            {
                step = m_GameFlow.GetStep(--index);
            }
        }

        if (step != null)
        {
            string sceneName = step.StepSceneName;
            // The index is updated before TriggerAction so listeners reading CurrentStepIndex see
            // the new step.
            m_CurrentStepIndex = index;


            newParameters.Add("STEP", step);

            if (isGoToNext)
            {
                newParameters.Add("STEP_NAVIGATION_KEY", "NEXT_STEP");
                // Backward navigation keeps the step's earlier parameters instead of overwriting
                // them.
                step.StepParameters = parameters;
            }
            else
            {
                newParameters.Add("STEP_NAVIGATION_KEY", "PREVIOUS_STEP");
            }
            FlowManager.Instance.TriggerAction(sceneName, newParameters);
        }
        else
        {
            // Running past either end of the sequence finishes the flow through the end view.
            LoadEndView();
        }
    }

    /// <summary>
    /// Unloads the persistent objects from the step 
    /// </summary>
    private void UnloadPersistentObjects()
    {
        // DestroyImmediate removes the objects within this call, so the dictionary can be cleared
        // right after without leaving dangling entries.
        foreach (var item in m_PersistentObjects.Values)
        {
            GameObject.DestroyImmediate(item.gameObject);
        }

        m_PersistentObjects.Clear();
    }

    /// <summary>
    /// Loads the end view.
    /// </summary>
    private void LoadEndView(bool activitySuccess = true)
    {
        // Only a successful end marks the last achievement; exiting early never sets it, though it
        // also never clears it.
        if (activitySuccess && m_GameFlow.CurrentAchievement != null &&
         m_GameFlow.CurrentAchievement.IsCompleted)
        {
            IsLastAchievementCompleted = true;
        }

        var endViewAction = DEFAULT_END_ACTION;
        GetEndViewAction(ref endViewAction);

        var parameters = new Dictionary<string, object>();
        // Listeners read success or failure as the enum name string under this key.
        parameters.Add(STEP_ACTIVITIES_END_FLOW_EVENT_KEY, activitySuccess ? eEndFlowEvents.SUCCESS.ToString() : eEndFlowEvents.FAIL.ToString());

        bool shouldTriggerAction = true;

        if (shouldTriggerAction)
        {
            FlowManager.Instance.TriggerAction(endViewAction, parameters);
        }
    }
    
    /// <summary>
    /// Finds the next step index, based on the step requirements.
    /// </summary>
    private int FindNextStepIndex(Dictionary<string, object> stepParameters)
    {
        // Without parameters no requirements are checked and the very next index is used, even
        // past the end.
        if (stepParameters == null || (m_CurrentStepIndex + 1) >= m_GameFlow.NbSteps)
        {
            return m_CurrentStepIndex + 1;
        }

        int nextStepIndex = m_CurrentStepIndex + 1;

        // Steps whose requirements fail are skipped; if none qualifies the index reaches NbSteps
        // and GoToStep shows the end view.
        while (m_GameFlow.GetStep(nextStepIndex) != null &&  !m_GameFlow.GetStep(nextStepIndex).AreRequirementsMet(stepParameters))
        {
            nextStepIndex++;

            if(nextStepIndex >= m_GameFlow.NbSteps)
            {
                break;
            }
        }

        return nextStepIndex;
    }
    #endregion Private Functions

    public void HomeButtonClicked()
    {
        m_HomeButtonClicked = true;
    }

    public void LoopCompleted()
    {
        m_LoopCompleted = true;
    }

    private void GetEndViewAction(ref string endViewAction) 
    {   
        // The home button takes priority over a completed loop; each flag is cleared once used so
        // it affects only one end view.
        if (m_HomeButtonClicked)
        {
            endViewAction = GameConstants.HOME_BUTTON_ACTION;
            m_HomeButtonClicked = false;
        }
        else if (m_LoopCompleted)
        {
            // A character with all rewards, or with exactly one reward, goes to the loop-completed
            // gallery action; other counts return to the main menu.
            if (CharacterProgressionManager.Instance.AreAllRewardsEarned(m_GameFlow.Character) || CharacterProgressionManager.Instance.NumberOfRewardsEarnedForCharacter(m_GameFlow.Character) == 1)
            {
                endViewAction = GameConstants.LOOP_COMPLETED_GHOULLERY;
            }
            else
            {
                endViewAction = GameConstants.LOOP_COMPLETED_MAIN_MENU;
            }

            m_LoopCompleted = false;
        }
    }

    public const string STEP_ACTIVITIES_END_FLOW_EVENT_KEY = "StepActivitiesEndFlowSuccessStatus";
    public enum eEndFlowEvents
    {
        SUCCESS,
        FAIL
    }

    private void ShouldUseDefaultAudioRules(ref bool audioRule) 
    {   
        // Always false, overriding the true the caller passes in.
        audioRule = false;
    }
}
