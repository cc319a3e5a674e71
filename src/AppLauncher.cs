using UnityEngine;
using PersistentData;

/// <summary>
/// The game's launcher, held by the "Scenes/AppLauncher" scene that the start-up gate loads: it
/// creates the managers the game needs, loads the saved data into them, and takes the app flow's
/// first action from its start node (APP_LAUNCHER, which has no view).
/// </summary>
public class AppLauncher : MonoBehaviour
{
    #region Constants
    /// <summary>
    /// The action taken from the app flow's start node: the studio's splash movie.
    /// </summary>
    private const string FIRST_ACTION = "GO_TO_SPLASH";
    #endregion

    #region Unity Calls
    private void Start()
    {
        FlowManager.Init();
        StepManager.Init();
        AchievementManager.Init();

        // The saved data: the characters' customizations, the requests, each character's progress
        // through the locations and the gallery's last used character and photo.
        DataManager.Instance.Initialize();
        RequestManager.Instance.Initialize();
        CharacterProgressionManager.Instance.Initialize();
        GalleryItemManager.Instance.Initialize();

        FlowManager.Instance.TriggerAction(FIRST_ACTION);
    }
    #endregion
}
