/*
 * Reads one Action element into an action description: the action type, item id, timing, copy
 * source, copy target and copy type. The enum values are passed through
 * StepActivitiesEnums.AssetNameToEnum before Enum.Parse, which throws if the result names no
 * member. Absent attributes keep the defaults: COPY_FROM, START and empty strings. The copy
 * constructor duplicates every field of another action.
 */
using UnityEngine;
using System;
using System.Security;

/// <summary>
/// An action which will be performed specified by the ItemID and the ActionType.
/// </summary>
public class StepAction
{
    #region FIELDS
    public const string ACTION_COPY_KEY     = "Copy";
    public const string ACTION_COPY_TO_KEY  = "CopyTo";
    public const string ACTION_UNLOAD_KEY   = "Unload";

    protected const string ACTION_TYPE_ATTRIBUTE    = "actionType";
    protected const string ACTION_ITEM_ID_ATTRIBUTE = "itemID";
    protected const string ACTION_COPY_FROM_ATTRIBUTE= "copyFrom";
    protected const string ACTION_COPY_TO_ATTRIBUTE = "copyTo";
    protected const string ACTION_COPY_TYPE_ATTRIBUTE = "copyType";
    /// <summary>
    /// COPY_FROM is the zero member, so it is the action type whenever actionType is absent.
    /// </summary>
    public enum eActionType { COPY_FROM, COPY_TO, UNLOAD };
    protected eActionType m_ActionType;

    protected const string ACTION_TIME = "actionTime";
    /// <summary>
    /// START is the zero member and the timing whenever actionTime is absent.
    /// </summary>
    public enum eActionTime { START, END };
    protected eActionTime m_ActionTime;

    protected string m_ItemId = string.Empty;
    protected string m_CopyFrom = string.Empty;
    protected string m_CopyTo = string.Empty;
    protected string m_CopyType = string.Empty;
    #endregion //FIELDS

    #region PROPERTIES
    public eActionType ActionType
    {
        get
        {
            return m_ActionType;
        }
    }

    public string ItemID
    {
        get
        {
            return m_ItemId;
        }
    }

    public eActionTime ActionTime
    {
        get
        {
            return m_ActionTime;
        }
    }

    public string CopyFrom
    {
        get
        {
            return m_CopyFrom;
        }
    }

    public string CopyTo
    {
        get
        {
            return m_CopyTo;
        }
    }

    public string CopyType
    {
        get
        {
            return m_CopyType;
        }
    }
    #endregion //PROPERTIES

    #region METHODS
    public StepAction(SecurityElement actionAttributes)
    {
        // A null element leaves every default. A non-null element must have attributes, since
        // Attributes is null otherwise and ContainsKey would throw.
        if(actionAttributes != null)
        {
            if (actionAttributes.Attributes.ContainsKey(ACTION_TYPE_ATTRIBUTE))
            {
                // Enum.Parse here is case-sensitive and throws ArgumentException for a converted
                // name that matches no eActionType member.
                m_ActionType = (eActionType) Enum.Parse(typeof(eActionType), StepActivitiesEnums.AssetNameToEnum(actionAttributes.Attribute(ACTION_TYPE_ATTRIBUTE)));
            }

            if (actionAttributes.Attributes.ContainsKey(ACTION_ITEM_ID_ATTRIBUTE))
            {
                m_ItemId = actionAttributes.Attribute(ACTION_ITEM_ID_ATTRIBUTE);
            }

            if (actionAttributes.Attributes.ContainsKey(ACTION_TIME))
            {
                m_ActionTime = (eActionTime) Enum.Parse(typeof(eActionTime), StepActivitiesEnums.AssetNameToEnum(actionAttributes.Attribute(ACTION_TIME)));
            }

            if (actionAttributes.Attributes.ContainsKey(ACTION_COPY_FROM_ATTRIBUTE))
            {
                m_CopyFrom = actionAttributes.Attribute(ACTION_COPY_FROM_ATTRIBUTE);
            }

            if (actionAttributes.Attributes.ContainsKey(ACTION_COPY_TO_ATTRIBUTE))
            {
                m_CopyTo = actionAttributes.Attribute(ACTION_COPY_TO_ATTRIBUTE);
            }

            if (actionAttributes.Attributes.ContainsKey(ACTION_COPY_TYPE_ATTRIBUTE))
            {
                m_CopyType = actionAttributes.Attribute(ACTION_COPY_TYPE_ATTRIBUTE);
            }
        }
    }

    public StepAction (StepAction stepAction)
    {
        // Every field is an enum or an immutable string, so the copy shares no mutable state with
        // the source; a null source throws NullReferenceException.
        m_ActionType = stepAction.ActionType;
        m_ItemId = stepAction.ItemID;
        m_ActionTime = stepAction.ActionTime;
        m_CopyFrom = stepAction.CopyFrom;
        m_CopyTo = stepAction.CopyTo;
        m_CopyType = stepAction. CopyType;
    }
    #endregion //METHODS
}
