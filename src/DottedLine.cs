/*
 * Reveals a list of sprites one at a time as a dotted line, then calls a completion callback.
 * StartPayoff shows the sprite at the current index and gives ShowSingleLine to the shared timer
 * as its m_OnDone callback, so each timer run reveals the next sprite. Update advances that timer
 * only while the game is not paused. Initialize resets the index to 0 and should come before a
 * payoff so the reveal starts from the first sprite.
 */
using System.Collections.Generic;
using UnityEngine;

public class DottedLine : MonoBehaviour
{
    public delegate void OnLineCompleted();
    
    private const float TIME_FOR_PAYOFF = 1f;
    private const float TIME_BETWEEN_LINES = 0.1f;

    private OnLineCompleted m_OnLineCompleted;

    [SerializeField][Header("Assets")]
    private List<BudgeSprite> m_DottedLine;
    
    private int m_CurrentLineIndex;

    private Timer m_BetweenLinesTimer = new Timer(0f);


    public OnLineCompleted OnLineCompletedDelegate
    {
        set { m_OnLineCompleted = value; }
    }


    #region Loop
    public void Update()
    {
        // The null check on the timer is kept even though the field is built at declaration.
        if (!PauseManager.Instance.IsPaused && m_BetweenLinesTimer != null)
        {
            m_BetweenLinesTimer.Update();
        }
    }
    #endregion


    #region Initialize
    public void Initialize()
    {
        m_CurrentLineIndex = 0;
    }
    #endregion

    #region Turn On/Off
    public void Show()
    {
        foreach(BudgeSprite line in m_DottedLine)
        {
            line.gameObject.SetActive(true);
        }
    }

    public void Hide()
    {
        foreach (BudgeSprite line in m_DottedLine)
        {
            line.gameObject.SetActive(false);
        }
    }
    #endregion

    #region Trigger Payoff Sequence
    public void StartPayoff()
    {
        ShowSingleLine();
    }
    #endregion
    
    #region Payoff Sequence
    /// <summary>
    /// Each call shows one sprite, re-arms the timer and advances the index. With 4 sprites, four
    /// calls show indices 0 to 3; the fifth finds index 4 equal to Count and fires the completion
    /// callback instead of starting the timer again.
    /// </summary>
    private void ShowSingleLine()
    {
        if (m_CurrentLineIndex < m_DottedLine.Count)
        {
            m_DottedLine[m_CurrentLineIndex].gameObject.SetActive(true);           

            m_BetweenLinesTimer.m_OnDone = ShowSingleLine;
            m_BetweenLinesTimer.Start(TIME_BETWEEN_LINES);

            ++m_CurrentLineIndex;
        }
        else if (m_OnLineCompleted != null)
        {
            m_OnLineCompleted();
        }
    }
    #endregion
}
