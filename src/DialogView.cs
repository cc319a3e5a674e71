using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A message popup with a yes button and, when asked for, a no button. OnViewLoaded fills the
/// labels from the parameters: with a TITLE the title and MESSAGE show, without one the message
/// shows alone in m_SingleMessage; YES and NO name the buttons, and without NO only the yes button
/// shows. A button closes the popup, handing DIALOG_RESULT (true for yes) to the view under it.
/// </summary>
public class DialogView : View
{
	#region Constants
	public const string TITLE_KEY = "TITLE";
	public const string MESSAGE_KEY = "MESSAGE";
	public const string YES_KEY = "YES";
	public const string NO_KEY = "NO";
	public const string RESULT_KEY = "DIALOG_RESULT";
	protected const string CLOSE_ACTION = "CLOSE";
	#endregion

	#region Inspector Members
	[SerializeField]
	protected TextMesh m_Title;

	[SerializeField]
	protected TextMesh m_Message;

	/// <summary>
	/// The message label used when the dialog has no title.
	/// </summary>
	[SerializeField]
	protected TextMesh m_SingleMessage;

	/// <summary>
	/// Label of the yes button.
	/// </summary>
	[SerializeField]
	protected TextMesh m_YesButton;

	/// <summary>
	/// Label of the no button.
	/// </summary>
	[SerializeField]
	protected TextMesh m_NoButton;

	[SerializeField]
	protected UIButton m_YesUIButton;

	[SerializeField]
	protected UIButton m_NoUIButton;
	#endregion

	#region View
	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);

		string title = GetText(TITLE_KEY);
		string message = GetText(MESSAGE_KEY);
		bool hasTitle = !string.IsNullOrEmpty(title);

		SetLabel(m_Title, title, hasTitle);
		SetLabel(m_Message, message, hasTitle);
		SetLabel(m_SingleMessage, message, !hasTitle);

		string yes = GetText(YES_KEY);
		string no = GetText(NO_KEY);
		if (m_YesButton != null && !string.IsNullOrEmpty(yes))
		{
			m_YesButton.text = yes;
		}
		if (m_NoButton != null)
		{
			m_NoButton.text = no;
		}
		if (m_NoUIButton != null)
		{
			m_NoUIButton.gameObject.SetActive(!string.IsNullOrEmpty(no));
		}

		if (m_YesUIButton != null)
		{
			m_YesUIButton.RegisterObserver(this);
		}
		if (m_NoUIButton != null)
		{
			m_NoUIButton.RegisterObserver(this);
		}
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		if (m_YesUIButton != null && m_YesUIButton.IsFired(subject, args))
		{
			Answer(true);
		}
		else if (m_NoUIButton != null && m_NoUIButton.IsFired(subject, args))
		{
			Answer(false);
		}
	}
	#endregion

	#region Helpers
	protected void Answer(bool yes)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add(RESULT_KEY, yes);
		FlowManager.Instance.TriggerAction(CLOSE_ACTION, parameters);
	}

	protected string GetText(string key)
	{
		object value;
		if (m_Parameters != null && m_Parameters.TryGetValue(key, out value) && value != null)
		{
			return value.ToString();
		}
		return string.Empty;
	}

	protected static void SetLabel(TextMesh label, string text, bool visible)
	{
		if (label == null)
		{
			return;
		}
		label.text = visible ? text : string.Empty;
		label.gameObject.SetActive(visible);
	}
	#endregion
}
