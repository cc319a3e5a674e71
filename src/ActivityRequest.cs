/*
 * Builds requests for one activity from a SecurityElement definition: Initialize reads the
 * activity's name and type, links its item categories from RequestManager.Instance.ItemCategories,
 * and loads its challenges in document order. GenerateRequest picks the first incomplete challenge
 * and fills a new Request with that many items, locked ones first, each drawn from a random
 * category still left in m_UsableItemCategories. Categories that are unique or that supplied a
 * locked item drop out of that list for the rest of the request. CompleteChallenge and Reset
 * change the completion flags that decide which challenge comes next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using TelraTia.Extensions;
using UnityEngine;

public class ActivityRequest
{
    private const string NAME_ATTRIBUTE = "name";
    private const string ITEM_PARENT_TAG = "Items";
    private const string ITEM_CATEGORY_TAG = "ItemCategory";
    private const string CHALLENGE_TAG = "Challenge";
    private const string CHALLENGE_LEVEL_ATTRIBUTE = "level";
    private const string CHALLENGE_ITEMS_ATTRIBUTE = "items";
    private const string CHALLENGE_LOCKED_ITEMS_ATTRIBUTE = "lockedItems";
    private const string CHALLENGE_REWARD_ATTRIBUTE = "reward";
    private const string ACTIVITY_TYPE_ATTRIBUTE = "activityType";

    /// <summary>
    /// Keyed by category name; filled from RequestManager's shared categories during Initialize or
    /// through AddCategory.
    /// </summary>
    protected Dictionary<string, RequestItemCategory> m_ItemCategories = new Dictionary<string, RequestItemCategory>();
    /// <summary>
    /// Names of the categories still available to the request being built; GenerateRequest rebuilds
    /// it and GetNewRequestItem removes names from it.
    /// </summary>
    protected List<string> m_UsableItemCategories = new List<string>();
    /// <summary>
    /// Kept in load order, which is the order GetNextChallenge walks and the index
    /// CompleteChallenge uses.
    /// </summary>
    protected List<RequestChallenge> m_Challenges = new List<RequestChallenge>();
    protected string m_Name = string.Empty;
    protected string m_ActivityType = string.Empty;

    public string Name
    {
        get { return m_Name; }
        set { m_Name = value; }
    }

    /// <summary>
    /// Level of the first incomplete challenge, or of the last challenge once every one is
    /// complete.
    /// </summary>
    public int NextChallengeLevel
    {
        get { return GetNextChallenge().Level; }
    }

    public string ActivityType
    {
        get { return m_ActivityType; }
    }

    public ActivityRequest()
    {
    }

    /// <summary>
    /// Attributes load first so m_Name is already set when each challenge is built with it.
    /// </summary>
    public void Initialize(SecurityElement activity)
    {
        LoadActivityAttributes(activity);
        LoadActivityItems(activity);
        LoadActivityChallenges(activity);
    }

    public void UpdateItemCategoryLockInfo()
    {
        foreach (RequestItemCategory itemCategory in m_ItemCategories.Values)
        {
            itemCategory.UpdateLockInfo();
        }
    }

    /// <summary>
    /// A category whose name is already present is ignored, so the first one added stays.
    /// </summary>
    public void AddCategory(RequestItemCategory category)
    {
        if (!m_ItemCategories.ContainsKey(category.Name))
        {
            m_ItemCategories.Add(category.Name, category);
        }
    }

    /// <summary>
    /// The argument is a list position, not the challenge's Level attribute; with three challenges,
    /// 0 to 2 mark one and 3 or more do nothing.
    /// </summary>
    public void CompleteChallenge(int challengeLevel)
    {
        if (challengeLevel < m_Challenges.Count)
        {
            m_Challenges[challengeLevel].IsComplete = true;
        }
    }

    /// <summary>
    /// Appends after any loaded challenges and stamps it with the current activity name.
    /// </summary>
    public void AddChallenge(int challengeLevel, int numberOfItems, int numberOfLockedItems, string reward)
    {
        m_Challenges.Add(new RequestChallenge(m_Name, challengeLevel, numberOfItems, numberOfLockedItems, reward));
    }

    /// <summary>
    /// Every category is re-prepared first, so each request starts from fresh per-request category
    /// state.
    /// </summary>
    public virtual Request GenerateRequest(Request previousRequest, string requestName)
    {
        foreach (RequestItemCategory itemCategory in m_ItemCategories.Values)
        {
            itemCategory.InitializeForRequest();
        }

        // A separate copy, so removing used categories during generation leaves m_ItemCategories
        // intact.
        m_UsableItemCategories = new List<string>(m_ItemCategories.Keys.ToList());

        RequestChallenge challenge = GetNextChallenge();
        Request request = new Request(requestName, m_Name, challenge.Reward);

        AddRequests(ref request, challenge.ItemCount, challenge.LockedItemCount);

        return request;
    }

    public void Reset()
    {
        foreach (RequestChallenge challenge in m_Challenges)
        {
            challenge.IsComplete = false;
        }
    }

    /// <summary>
    /// Locked items are added before the rest; with 3 items and 1 locked this gives 1 locked plus 2
    /// unlocked, and if the locked count exceeds the item count only the locked items are added.
    /// </summary>
    protected void AddRequests(ref Request request, int numberOfItems, int numberOfLockedItems)
    {
        int lockedItems = 0;

        // first get locked items
        for (int i = 0; i < numberOfLockedItems; ++i)
        {
            request.AddRequestItem(GetNewRequestItem(true));
            ++lockedItems;
        }

        //then get any other items
        for (int i = lockedItems; i < numberOfItems; ++i)
        {
            request.AddRequestItem(GetNewRequestItem(false));
        }
    }

    /// <summary>
    /// The category chosen here comes from the usable list, so earlier removals within this request
    /// are respected.
    /// </summary>
    protected virtual RequestItem GetNewRequestItem(bool lockedItem)
    {
        RequestItemCategory itemCategory = GetRandomCategory(lockedItem);

        // Removing unique categories and those that gave a locked item stops a later item in the
        // same request from drawing from them again.
        if (itemCategory.IsUnique || lockedItem)
        {
            m_UsableItemCategories.Remove(itemCategory.Name);
        }

        RequestItemData item = itemCategory.GetRandomItem(lockedItem);

        return new RequestItem(itemCategory.Name, item.ItemName, itemCategory.ItemPath, itemCategory.UsesPrefabs, 1);
    }

    /// <summary>
    /// Candidates come only from categories still usable in this request.
    /// </summary>
    protected virtual RequestItemCategory GetRandomCategory(bool needLockedItem)
    {
        if (needLockedItem)
        {
            List<RequestItemCategory> categoriesWithLocked = new List<RequestItemCategory>();

            foreach (string categoryName in m_UsableItemCategories)
            {
                if (m_ItemCategories[categoryName].LockedItemCount > 0)
                {
                    categoriesWithLocked.Add(m_ItemCategories[categoryName]);
                }
            }

            // With no usable category holding locked items, an unlocked item's category is chosen
            // instead, although GetNewRequestItem still asks that category for a locked item.
            if (categoriesWithLocked.Count == 0)
            {
                return GetRandomCategory(false);
            }

            // UnityEngine.Random.Range with int arguments excludes the upper bound, giving an
            // index from 0 to Count - 1.
            return categoriesWithLocked[UnityEngine.Random.Range(0, categoriesWithLocked.Count)];
        }

        List<RequestItemCategory> unlockedCategories = new List<RequestItemCategory>();

        foreach (string categoryName in m_UsableItemCategories)
        {
            if (m_ItemCategories[categoryName].UnlockedItemCount > 0)
            {
                unlockedCategories.Add(m_ItemCategories[categoryName]);
            }
        }

        return unlockedCategories[UnityEngine.Random.Range(0, unlockedCategories.Count)];
    }

    /// <summary>
    /// Once all challenges are complete, the last one is repeated.
    /// </summary>
    protected RequestChallenge GetNextChallenge()
    {
        foreach (RequestChallenge challenge in m_Challenges)
        {
            if (!challenge.IsComplete)
            {
                return challenge;
            }
        }

        return m_Challenges[m_Challenges.Count - 1];
    }

    /// <summary>
    /// Elements without a name attribute are skipped silently; names unknown to RequestManager are
    /// logged and skipped.
    /// </summary>
    private void LoadActivityItems(SecurityElement activityElement)
    {
        ArrayList itemCategories = activityElement.GetElementsByTagName(ITEM_CATEGORY_TAG);

        if (itemCategories != null)
        {
            foreach (SecurityElement itemCategory in itemCategories)
            {
                if (itemCategory.Attributes != null)
                {
                    if (itemCategory.Attributes.ContainsKey(NAME_ATTRIBUTE))
                    {
                        string categoryName = itemCategory.Attribute(NAME_ATTRIBUTE);

                        if (RequestManager.Instance.ItemCategories.ContainsKey(categoryName))
                        {
                            // The dictionary key is the category object's own Name, not the
                            // attribute text.
                            m_ItemCategories.Add(RequestManager.Instance.ItemCategories[categoryName].Name, RequestManager.Instance.ItemCategories[categoryName]);
                        }
                        else
                        {
                            Debug.LogError("**** ActivityRequest, LoadActivityItem: ItemCategory " + categoryName + " not defined.");
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each Challenge element with attributes adds one challenge; missing attributes default to
    /// level 1, one item, no locked items and an empty reward.
    /// </summary>
    private void LoadActivityChallenges(SecurityElement activityElement)
    {
        ArrayList challenges = activityElement.GetElementsByTagName(CHALLENGE_TAG);

        if (challenges != null)
        {
            foreach (SecurityElement challenge in challenges)
            {
                if (challenge.Attributes != null)
                {
                    int challengeLevel = 1;
                    int itemCount = 1;
                    int lockedItemCount = 0;
                    string reward = string.Empty;

                    if (challenge.Attributes.ContainsKey(CHALLENGE_LEVEL_ATTRIBUTE))
                    {
                        // int.Parse throws on text that is not an integer, which stops the rest of
                        // the loading.
                        challengeLevel = int.Parse(challenge.Attribute(CHALLENGE_LEVEL_ATTRIBUTE));
                    }

                    if (challenge.Attributes.ContainsKey(CHALLENGE_ITEMS_ATTRIBUTE))
                    {
                        itemCount = int.Parse(challenge.Attribute(CHALLENGE_ITEMS_ATTRIBUTE));
                    }

                    if (challenge.Attributes.ContainsKey(CHALLENGE_LOCKED_ITEMS_ATTRIBUTE))
                    {
                        lockedItemCount = int.Parse(challenge.Attribute(CHALLENGE_LOCKED_ITEMS_ATTRIBUTE));
                    }

                    if (challenge.Attributes.ContainsKey(CHALLENGE_REWARD_ATTRIBUTE))
                    {
                        reward = challenge.Attribute(CHALLENGE_REWARD_ATTRIBUTE);
                    }

                    m_Challenges.Add(new RequestChallenge(m_Name, challengeLevel, itemCount, lockedItemCount, reward));
                }
            }
        }
    }

    /// <summary>
    /// The name is read unconditionally, while activityType stays empty unless the attribute is
    /// present.
    /// </summary>
    private void LoadActivityAttributes(SecurityElement activityElement)
    {
        m_Name = activityElement.Attribute(NAME_ATTRIBUTE);

        if (activityElement.HasAttributes(new string[] { ACTIVITY_TYPE_ATTRIBUTE }))
        {
            m_ActivityType = activityElement.Attribute(ACTIVITY_TYPE_ATTRIBUTE);
        }
    }
}
