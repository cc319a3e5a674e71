/*
 * Loads challenge definitions from an XML resource into four dictionaries keyed by name: item
 * categories, rewards, activities and requests. It then answers lookups, generates requests,
 * checks accomplishment and resets entries over those dictionaries. Initialize must run first: it
 * hooks the store's purchase event, parses the XML, fills categories, rewards and activities in
 * that order, and then restores saved requests. GenerateRequest asks the named activity to build a
 * request from the previous one stored under the same composite name, and stores the result.
 * SaveRequests and LoadRequest move the request dictionary to and from the save system as one JSON
 * string, while per-character reward order lists come from configuration and are cached on first
 * use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using TelraTia.Extensions;

/// <summary>
/// A lazily created singleton: the constructor is private, so every caller shares the one instance
/// reached through Instance.
/// </summary>
public class RequestManager
{
    #region Fields
    #region Constants
    /// <summary>
    /// Resources path given without extension, as Resources.Load expects; if the asset is missing
    /// or not a TextAsset, Initialize logs an error and stops before loading anything.
    /// </summary>
    protected const string XML_PATH = "XML/Challenges/Challenges";
    /// <summary>
    /// SaveRequests writes the JSON of all requests under this key and LoadRequest reads it back,
    /// so saved progress depends on both using it.
    /// </summary>
    protected const string REQUEST_SAVE_KEY = "RequestsSave";
    // The names of the possible tags of the xml.

    private const string ITEM_CATEGORY_TAG = "ItemCategory";
    private const string ICON_PATH_ATTRIBUTE = "iconPath";
    private const string NAME_ATTRIBUTE = "name";
    private const string ACTIVITY_TAG = "Activity";
    private const string REWARDS_CATEGORY_TAG = "RewardCategory";
    private const string REWARD_TAG = "Reward";
	private const string ACTIVITY_CLASS_TYPE_ATTRIBUTE = "activityClass";
    /// <summary>
    /// Configuration keys for per-character reward order lists, picked by
    /// SetupDictionaryForCharacter.
    /// </summary>
    private const string FRANKIE_STEIN_GIFT_ORDER_KEY = "FrankieSteinRewardOrder";
    private const string DRACULAURA_GIFT_ORDER_KEY = "DraculauraRewardOrder";
    private const string LAGOONA_BLUE_GIFT_ORDER_KEY = "LagoonaBlueRewardOrder";
    private const string SPECTRA_VONDERGEIST_GIFT_ORDER_KEY = "SpectraVondergeistRewardOrder";
    private const string CLAWDEEN_WOLF_GIFT_ORDER_KEY = "ClawdeenWolfRewardOrder";
    private const string ABBEY_BOMINABLE_GIFT_ORDER_KEY = "AbbeyBominableRewardOrder";
    // The collection of the item categories the requests can demand.
    #endregion
    protected Dictionary<string, RequestItemCategory> m_ItemCategories;

    // The collection of activities the requests consist of.
    protected Dictionary<string, ActivityRequest> m_Activities;

    // The collection of the rewards obtained on request completion.
    protected Dictionary<string, RequestReward> m_Rewards;

    // The trajectory, collection of requests, the player will try to accomplish.
    protected Dictionary<string, Request> m_Requests;

    /// <summary>
    /// Passed as the default to the configuration lookup when a character's order list is built;
    /// each cached list is a fresh copy made by ToList, so changes to it do not reach this list.
    /// </summary>
    private readonly List<string> DEFAULT_REWARD_ORDER_LIST = new List<string>
    {
        "Hair4",
        "Top4",
        "Bottom4",
        "Shoe4",
        "Accessory4",
        "Hair5",
        "Top5",
        "Bottom5",
        "Shoe5",
        "Accessory5",
        "Hair7",
        "Top7",
        "Bottom7",
        "Shoe7",
        "Accessory7"
    };

    /// <summary>
    /// Filled lazily by GetRewardOrderListForCharacter; none of the Reset methods clear it.
    /// </summary>
    private Dictionary<GameEnums.eCharacter, List<string>> m_RewardOrderListDictionary = new Dictionary<GameEnums.eCharacter, List<string>>();
	#endregion

    #region Singleton
    private static RequestManager m_Instance = null;

    public static RequestManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new RequestManager();
            }
            return m_Instance;
        }
    }
    /// <summary>
    /// Lets callers check for the instance without creating it, which Instance would do.
    /// </summary>
    public static bool IsInstanceNull
    {
        get
        {
            return m_Instance == null;
        }
    }
    #endregion

	#region Properties
	/// <summary>
	/// Returns the live dictionary itself, so changes made by a caller change the manager's
	/// categories.
	/// </summary>
	public Dictionary<string, RequestItemCategory> ItemCategories
    {
        get
        {
            return m_ItemCategories;
        }
    }
	#endregion

    #region Methods
    #region Constructors
    /// <summary>
    /// Initializes the collections of the request manager.
    /// </summary>
    private RequestManager()
    {
        // All four start empty; they are filled by the XML loaders, LoadRequest and
        // GenerateRequest.
        m_ItemCategories = new Dictionary<string, RequestItemCategory>();
        m_Activities = new Dictionary<string, ActivityRequest>();
        m_Rewards = new Dictionary<string, RequestReward>();
        m_Requests = new Dictionary<string, Request>();
    }
    #endregion

    /// <summary>
    /// Clears the singleton slot and detaches OnPurchaseSucceeded; the store is checked through
    /// IsInstanceNull first so that unsubscribing never creates it.
    /// </summary>
    ~RequestManager()
    {
        m_Instance = null;
        if (!InAppStore.IsInstanceNull)
        {
            InAppStore.Instance.m_PurchaseSucceeded -= OnPurchaseSucceeded;
        }
    }

    /// <summary>
    /// This method loads the curresponding requests from the selected xml.
    /// </summary>
    public virtual void Initialize()
    {
        // Subscribed before the XML is read, so the handler stays attached even when the XML is
        // missing and the method returns early.
        InAppStore.Instance.m_PurchaseSucceeded += OnPurchaseSucceeded;

        TextAsset xmlFile = Resources.Load(XML_PATH) as TextAsset;

        if (xmlFile == null)
        {
            Debug.LogError("**** RequestManager, Initialize: The path of the requests XML doesn't exist.");
            return;
        }

        // Mono's SecurityParser turns the text into a SecurityElement tree, which every loader
        // below searches by tag name.
        Mono.Xml.SecurityParser xmlDoc = new Mono.Xml.SecurityParser();
        // Load an xml file into the xml parser.
        xmlDoc.LoadXml(xmlFile.text);
        SecurityElement root = xmlDoc.ToXml();

        // Categories and rewards are filled before activities, so each ActivityRequest.Initialize
        // runs with those dictionaries already loaded; saved requests are restored last. Every
        // loader uses Dictionary.Add, so calling Initialize a second time on the same instance
        // throws at the first key already present.
        LoadAttributes(root);
        LoadItemCategories(root);
        LoadRewards(root);
        LoadActivities(root);
        LoadRequest();
    }
    /// <summary>
    /// Updates the locked item information.
    /// </summary>
    public void UpdateLockedItemInfo()
    {
        // Activities are refreshed before item categories; OnPurchaseSucceeded runs this after
        // every successful purchase.
        foreach (ActivityRequest currentActivity in m_Activities.Values)
        {
            currentActivity.UpdateItemCategoryLockInfo();
        }

        foreach (RequestItemCategory itemCategory in m_ItemCategories.Values)
        {
            itemCategory.UpdateLockInfo();
        }
    }
    /// <summary>
    /// Gets the reward information.
    /// </summary>
    /// <returns>The reward information.</returns>
    /// <param name="rewardName">Reward name.</param>
    public RequestReward GetRewardInfo(string rewardName)
    {
        // An unknown name gives null instead of throwing; IsRewardUnlocked relies on this to treat
        // unknown rewards as locked.
        if (m_Rewards.ContainsKey(rewardName))
        {
            return m_Rewards[rewardName];
        }
        return null;
    }
    /// <summary>
    /// This function determines whether a clothing item is unlocked
    /// or not.
    /// </summary>
    /// <param name="rewardName">The name of the clothing item.</param>
    /// <returns>True if the clothing item is unlocked and false otherwise.</returns>
    public bool IsRewardUnlocked(string rewardName)
    {
        RequestReward gift = GetRewardInfo(rewardName);

        if (gift != null)
        {
            return gift.IsUnlocked;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Returns string.Empty for a category not loaded from the XML; GetItemCategoryItemPath below
    /// follows the same rule.
    /// </summary>
    public string GetItemCategoryType(string categoryName)
    {
        if (m_ItemCategories.ContainsKey(categoryName))
        {
            return m_ItemCategories[categoryName].Category;
        }
        return string.Empty;
    }
    public string GetItemCategoryItemPath(string categoryName)
    {
        if (m_ItemCategories.ContainsKey(categoryName))
        {
            return m_ItemCategories[categoryName].ItemPath;
        }
        return string.Empty;
    }
    /// <summary>
    /// Temporarily unlocks all the rewards.
    /// </summary>
    public void UnlockAllRewards()
    {
        // Calls TemporaryUnlock on every loaded reward; Reset and ResetRewards later call each
        // reward's own Reset.
        foreach (KeyValuePair<string, RequestReward> currentGift in m_Rewards)
        {			
            currentGift.Value.TemporaryUnlock();
        }
    }
    /// <summary>
    /// Returns -1 for an activity name not loaded from the XML; otherwise it returns the activity's
    /// own next level.
    /// </summary>
    public int GetNextChallengeLevel(string activity)
    {
        if (m_Activities.ContainsKey(activity))
        {
            return m_Activities[activity].NextChallengeLevel;
        }
        return -1;
    }
    /// <summary>
    /// Returns false for an unknown key; otherwise it returns the result of the check in
    /// UpdateAccomplishmentState.
    /// </summary>
    public bool UpdateAccomplishmentStatusOfRequest(string requestKey)
    {
        if (m_Requests != null && m_Requests.ContainsKey(requestKey))
        {
            return UpdateAccomplishmentState(m_Requests[requestKey]);
        }
        return false;
    }
    public bool UpdateAccomplishmentState(Request request)
    {
        // A new RequestBehaviour is built for every call, so each check runs on its own object.
        RequestBehaviour requestBehaviour = new RequestBehaviour();
        if (requestBehaviour != null)
        {
            return requestBehaviour.UpdateAccomplishStatus(request);
        }
        return false;
    }
    public List<RequestItem> RetrieveAccomplishableItems(string requestName, System.Object comparableObject)
    {
        RequestBehaviour requestBehaviour = new RequestBehaviour();

        // When the name is unknown, the null request is still passed with comparableObject to
        // RetrieveAccomplishableRequestItems.
        Request request = GetRequest(requestName);
        if (requestBehaviour != null)
        {
            return requestBehaviour.RetrieveAccomplishableRequestItems(request, comparableObject);
        }

        return null;
    }
    /// <summary>
    /// Only the items' IsAccomplished flags are cleared; the request's IsCompleted is left as it
    /// is, and SaveRequests must run to persist the change.
    /// </summary>
    public void SetRequestItemsUnaccomplished(Request request)
    {
        foreach (RequestItem requestItem in request.RequestItems)
        {
            requestItem.IsAccomplished = false;
        }
    }
    public bool UpdateAccomplishmentState(Request request, RequestItem requestItem)
    {
        return false;
    }
    /// <summary>
    /// An unknown key is ignored without a message; the flag lives only in memory until
    /// SaveRequests runs.
    /// </summary>
    public void SetRequestAsCompleted(string requestKey)
    {
        if (m_Requests != null && m_Requests.ContainsKey(requestKey))
        {
            m_Requests[requestKey].IsCompleted = true;
        }
    }
    /// <summary>
    /// The stored name joins both arguments, so requestKey "Daily" and activity "Cooking" give
    /// "Daily_Cooking". An existing request under that name is passed to the activity as the
    /// previous request. A non-null result replaces it or is added. For an unknown activity the
    /// result is null and the old entry stays untouched.
    /// </summary>
    public Request GenerateRequest(string requestKey, string activity)
    {
        string requestName = requestKey + "_" + activity;
        Request previousRequest = null;
        if (m_Requests != null && m_Requests.ContainsKey(requestName))
        {
            previousRequest = m_Requests[requestName];
        }

        Request request = GenerateRequest(previousRequest, requestName, activity);

        if (request != null)
        {
            if (m_Requests.ContainsKey(requestName))
            {
                m_Requests[requestName] = request;
            }
            else
            {
                m_Requests.Add(requestName, request);
            }
        }

        return request;
    }
    public void SaveRequests()
    {
        // Each request writes its own entries into this one shared Hashtable through RetrieveData,
        // and the whole table is saved as a single JSON string.
        Hashtable requestHash = new Hashtable();
        foreach (Request request in m_Requests.Values)
        {
            request.RetrieveData(ref requestHash);
        }
        SaveManager.Instance.Save(REQUEST_SAVE_KEY, MiniJSON.jsonEncode(requestHash, false, false));
    }
    public void LoadRequest()
    {
        // Nothing is restored when no save exists. Each top-level key of the JSON becomes a
        // Request built from its nested Hashtable. Add throws on a key already in m_Requests,
        // which is why Initialize calls this on the still empty dictionary.
        string requestHash = SaveManager.Instance.Load(REQUEST_SAVE_KEY, string.Empty);

        if (!string.IsNullOrEmpty(requestHash))
        {
            Hashtable hashtable = MiniJSON.jsonDecode(requestHash) as Hashtable;
            foreach (string key in hashtable.Keys)
            {
                m_Requests.Add(key, new Request(hashtable[key] as Hashtable));
            }
        }
    }
    /// <summary>
    /// Clears memory and then saves, so the stored requests are overwritten by the empty set as
    /// well.
    /// </summary>
    public void ClearAllRequests()
    {
        m_Requests.Clear();
        SaveRequests();
    }
    /// <summary>
    /// Writes every request and each of its items to the Unity console, indexed from zero.
    /// </summary>
    public void LogRequests()
    {
        Debug.Log("-------------- Requests ---------------");
        foreach (Request request in m_Requests.Values)
        {
            Debug.Log("Request name : " + request.RequestName);
            Debug.Log("Request activity : " + request.ActivityName);
            Debug.Log("----- Request Items -----");

            for (int i = 0; i < request.RequestItems.Count; ++i)
            {
                Debug.Log("Request index : " + i);
                Debug.Log("Request type : " + request.RequestItems[i].RequestType);
                Debug.Log("Request value : " + request.RequestItems[i].RequestValue);
                Debug.Log("Request icon path : " + request.RequestItems[i].ItemPath);
            }
        }
    }
    /// <summary>
    /// Returns null for an unknown name rather than throwing.
    /// </summary>
    public Request GetRequest(string requestName)
    {
        if (m_Requests != null && m_Requests.ContainsKey(requestName))
        {
            return m_Requests[requestName];
        }
        return null;
    }
    /// <summary>
    /// Resets every entry of all four collections in place; no entry is removed.
    /// </summary>
    public void Reset()
    {
        foreach (KeyValuePair<string, RequestItemCategory> requestItemCategory in m_ItemCategories)
        {
            requestItemCategory.Value.Reset();
        }

        foreach (KeyValuePair<string, ActivityRequest> activityRequest in m_Activities)
        {
            activityRequest.Value.Reset();
        }

        foreach (KeyValuePair<string, RequestReward> requestReward in m_Rewards)
        {
            requestReward.Value.Reset();
        }

        foreach (KeyValuePair<string, Request> request in m_Requests)
        {
            request.Value.Reset();
        }
    }

    /// <summary>
    /// Applies the same key to all four collections in turn. With isPartialKey false, each
    /// collection that lacks the exact key logs its own error, so a key found in only one
    /// collection produces three error logs.
    /// </summary>
    public void Reset(string key, bool isPartialKey = false)
    {
        ResetItemCategories(key, isPartialKey);
        ResetActivities(key, isPartialKey);
        ResetRewards(key, isPartialKey);
        ResetRequests(key, isPartialKey);
    }

    /// <summary>
    /// With isPartialKey, every category whose name contains key is reset, using a case-sensitive
    /// substring test: for example "Hair" matches "Hair4" and "LongHair". A missing exact key logs
    /// an error instead of throwing. ResetActivities, ResetRewards and ResetRequests follow the
    /// same rules on their own collections.
    /// </summary>
    public void ResetItemCategories(string key, bool isPartialKey = false)
    {
        if (isPartialKey)
        {
            // Matching names are gathered first and reset in a second pass, so no entry is acted
            // on while the dictionary is being enumerated.
            List<string> itemCategoriesToReset = new List<string>();
            foreach (KeyValuePair<string, RequestItemCategory> requestItemCategory in m_ItemCategories)
            {
                if (requestItemCategory.Key.Contains(key))
                {
                    itemCategoriesToReset.Add(requestItemCategory.Key);
                }
            }

            foreach (string itemCategoryToReset in itemCategoriesToReset)
            {
                m_ItemCategories[itemCategoryToReset].Reset();
            }
        }
        else
        {
            if (m_ItemCategories.ContainsKey(key))
            {
                m_ItemCategories[key].Reset();
            }
            else
            {
                Debug.LogError("Could not reset the item category containing the id " + key + " as it has not been defined");
            }
        }

    }
    public void ResetActivities(string key, bool isPartialKey = false)
    {

        if (isPartialKey)
        {
            List<string> activitiesToReset = new List<string>();
            foreach (KeyValuePair<string, ActivityRequest> activityRequest in m_Activities)
            {
                if (activityRequest.Key.Contains(key))
                {
                    activitiesToReset.Add(activityRequest.Key);
                }
            }

            foreach (string activityToReset in activitiesToReset)
            {
                m_Activities[activityToReset].Reset();
            }
        }
        else
        {
            if (m_Activities.ContainsKey(key))
            {
                m_Activities[key].Reset();
            }
            else
            {
                Debug.LogError("Could not reset the activity containing the id " + key + " as it has not been defined");
            }
        }
    }
    public void ResetRewards(string key, bool isPartialKey = false)
    {
        if (isPartialKey)
        {
            List <string> rewardsToReset = new List<string>();
            foreach (KeyValuePair<string, RequestReward> requestReward in m_Rewards)
            {
                if (requestReward.Key.Contains(key))
                {
                    rewardsToReset.Add(requestReward.Key);
                }
            }

            foreach (string rewardToReset in rewardsToReset)
            {
                m_Rewards[rewardToReset].Reset();
            }
        }
        else
        {
            if (m_Rewards.ContainsKey(key))
            {
                m_Rewards[key].Reset();
            }
            else
            {
                Debug.LogError("Could not reset the reward containing the id " + key + " as it has not been defined");
            }
        }
    }
    /// <summary>
    /// Request names have the form requestKey_activity, so a partial key equal to an activity name
    /// resets that activity's requests under every request key.
    /// </summary>
    public void ResetRequests(string key, bool isPartialKey = false)
    {
        if (isPartialKey)
        {
            List<string> requestsToReset = new List<string>();
            foreach (KeyValuePair<string, Request> request in m_Requests)
            {
                if (request.Key.Contains(key))
                {
                    requestsToReset.Add(request.Key);
                }
            }

            foreach (string requestToReset in requestsToReset)
            {
                m_Requests[requestToReset].Reset();
            }
        }
        else
        {
            if (m_Requests.ContainsKey(key))
            {
                m_Requests[key].Reset();
            }
            else
            {
                Debug.LogError("Could not reset the requests containing the id " + key + " as it has not been defined");
            }
        }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Delegates to the activity loaded under that name. An unknown activity logs a warning and
    /// returns null, which the public GenerateRequest treats as nothing to store.
    /// </summary>
    private Request GenerateRequest(Request previousRequest, string requestName, string activity)
    {
        if (m_Activities.ContainsKey(activity))
        {
            return m_Activities[activity].GenerateRequest(previousRequest, requestName);
        }
        else
        {
            Debug.LogWarning("could not generate the request of name " + requestName + " since the activity is not defined in the xml");
            return null;
        }
    }

    private void OnPurchaseSucceeded(string productName)
    {
        // Any successful purchase refreshes all lock information, whatever the product.
        UpdateLockedItemInfo();
    }

    #region XML Loading
    private void LoadAttributes(SecurityElement root)
    {

    }
    /// <summary>
    /// Writes all the item types that are available for the requests into
    /// the collection.
    /// </summary>
    /// <param name="root">Root.</param>
    private void LoadItemCategories(SecurityElement root)
    {
        // Retrieve the collection of elements in the xml that are titled "ITEM_CATEGORY_TAG".
        ArrayList itemCategories = root.GetElementsByTagName(ITEM_CATEGORY_TAG);

        if (itemCategories != null)
        {
            // Go through all item categories found in the xml of the request.
            foreach (SecurityElement itemCategory in itemCategories)
            {
                // Each category builds itself from its element and is keyed by its Name. Two
                // categories with the same name make Add throw, which stops the rest of
                // Initialize.
                RequestItemCategory itemCat = new RequestItemCategory(itemCategory);
                m_ItemCategories.Add(itemCat.Name, itemCat);
            }
        }
    }
    /// <summary>
    /// Writes all the possible activities into a collection.
    /// </summary>
    /// <param name="root">Root.</param>
    private void LoadActivities(SecurityElement root)
    {
        ArrayList activities = root.GetElementsByTagName(ACTIVITY_TAG);

        if (activities != null)
        {
            foreach (SecurityElement activity in activities)
            {
                // Activity elements without a name attribute are skipped without a message.
                if (activity.Attributes != null && activity.Attributes.ContainsKey(NAME_ATTRIBUTE))
                {
                    string typeName = "ActivityRequest";
                    // The optional activityClass attribute names the ActivityRequest subclass to
                    // create by reflection: activityClass="MyActivity" creates MyActivity, and
                    // without the attribute the base ActivityRequest is used. The name must be one
                    // Type.GetType can resolve.
                    if (activity.Attributes.ContainsKey(ACTIVITY_CLASS_TYPE_ATTRIBUTE))
                    {
                        typeName = (string)activity.Attributes[ACTIVITY_CLASS_TYPE_ATTRIBUTE];
                    }
                    ActivityRequest activityRequest = System.Activator.CreateInstance(System.Type.GetType(typeName)) as ActivityRequest;
                    // The name is set before Initialize, so the activity already has it while
                    // reading its element.
                    activityRequest.Name = (string)activity.Attributes[NAME_ATTRIBUTE];
                    activityRequest.Initialize(activity);
                    m_Activities.Add(activityRequest.Name, activityRequest);
                }
            }
        }
    }
    /// <summary>
    /// Writes all the rewards from the xml into a dictionary.
    /// </summary>
    /// <param name="root">Root.</param>
    private void LoadRewards(SecurityElement root)
    {
        ArrayList rewardCategories = root.GetElementsByTagName(REWARDS_CATEGORY_TAG);

        if (rewardCategories != null)
        {
            foreach (SecurityElement rewardCategory in rewardCategories)
            {

                // A RewardCategory element is used only when it has both name and iconPath; each
                // Reward child with a name becomes a RequestReward carrying the category's name
                // and icon path.
                if (rewardCategory.HasAttributes(NAME_ATTRIBUTE, ICON_PATH_ATTRIBUTE))
                {

                    string category = rewardCategory.Attribute(NAME_ATTRIBUTE);
                    string categoryPath = rewardCategory.Attribute(ICON_PATH_ATTRIBUTE);
                    ArrayList rewards = rewardCategory.GetElementsByTagName(REWARD_TAG);
                    if (rewards != null)
                    {
                        foreach (SecurityElement reward in rewards)
                        {
                            if (reward.HasAttributes(NAME_ATTRIBUTE))
                            {
                                string rewardName = reward.Attribute(NAME_ATTRIBUTE);
                                // Create a new dictionary object and pass the name of the reward, category and path.
                                RequestReward rewardDictionaryItem = new RequestReward(rewardName, category, categoryPath);

                                // Rewards are keyed by their own name across all categories, so
                                // the same reward name in two categories makes Add throw.
                                m_Rewards.Add(rewardName, rewardDictionaryItem);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Built on the first call for a character and served from the cache afterwards, so later
    /// configuration changes do not reach a list already cached.
    /// </summary>
    public List<string> GetRewardOrderListForCharacter(GameEnums.eCharacter character)
    {
        if (!m_RewardOrderListDictionary.ContainsKey(character))
        {
            SetupDictionaryForCharacter(character);
        }
        return m_RewardOrderListDictionary[character];
    }
	
    /// <summary>
    /// Completes exactly the level GetNextChallengeLevel reports; an unknown activity is ignored
    /// here, so -1 is never passed on.
    /// </summary>
    public void CompleteNextChallengeLevel(string activity)
    {
	if (m_Activities.ContainsKey(activity)) {
	    m_Activities[activity].CompleteChallenge(GetNextChallengeLevel(activity));
	}
    }

    private void SetupDictionaryForCharacter(GameEnums.eCharacter character)
    {
        string key = string.Empty;
        switch(character)
        {
            case GameEnums.eCharacter.FRANKIE_STEIN:
                key = FRANKIE_STEIN_GIFT_ORDER_KEY;
                break;
            case GameEnums.eCharacter.DRACULAURA:
                key = DRACULAURA_GIFT_ORDER_KEY;
                break;
            case GameEnums.eCharacter.SPECTRA_VONDERGEIST:
                key = SPECTRA_VONDERGEIST_GIFT_ORDER_KEY;
                break;
            case GameEnums.eCharacter.LAGOONA_BLUE:
                key = LAGOONA_BLUE_GIFT_ORDER_KEY;
                break;
            case GameEnums.eCharacter.CLAWDEEN_WOLF:
                key = CLAWDEEN_WOLF_GIFT_ORDER_KEY;
                break;
        }
        // The configuration gives an ArrayList, the default a List<string>; both are read alike.
        IEnumerable rawRewardOrderList = (ConfigurationManager.Instance.GetObjectValue(key, DEFAULT_REWARD_ORDER_LIST) as IEnumerable);
        // Cast<string> throws if the configured list holds a non-string value. ToList always
        // produces a new list, which is cached for the character.
        List<string> rewardOrderList = rawRewardOrderList.Cast<string>().ToList();
        if(rewardOrderList != null)
        {
            m_RewardOrderListDictionary.Add(character, rewardOrderList);
        }
    }
    #endregion
    #endregion
}
