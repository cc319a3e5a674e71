using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The parents' gate: a popup asking for the product of two numbers, typed on a keypad of digit
/// buttons. Once as many digits as the answer has are typed, a right answer closes the popup
/// handing AGE_GATE_PASSED = true to the view under it, which then opens its parents' screen; a
/// wrong one clears the input and asks a new multiplication. The close button closes the popup
/// with AGE_GATE_PASSED = false.
/// </summary>
public class MultiplicationAgeGateView : View
{
	#region Constants
	public const string AGE_GATE_PASSED_KEY = "AGE_GATE_PASSED";
	protected const string CLOSE_ACTION = "CLOSE";
	protected const int MIN_FACTOR = 2;
	/// <summary>
	/// Exclusive upper bound of a factor.
	/// </summary>
	protected const int MAX_FACTOR = 10;
	#endregion

	#region Inspector Members
	/// <summary>
	/// Shows the multiplication to answer.
	/// </summary>
	[SerializeField]
	protected TextMesh m_CodeText;

	/// <summary>
	/// Shows the digits typed so far.
	/// </summary>
	[SerializeField]
	protected TextMesh m_InputText;

	/// <summary>
	/// The keypad: the button at index d types the digit d.
	/// </summary>
	[SerializeField]
	protected List<UIButton> m_DigitButtons = new List<UIButton>();

	[SerializeField]
	protected UIButton m_CloseButton;
	#endregion

	#region Members
	protected int m_Answer;
	protected int m_WrongAnswerCount = 0;
	#endregion

	#region Properties
	/// <summary>
	/// The product expected for the multiplication shown.
	/// </summary>
	public int Answer { get { return m_Answer; } }
	public int WrongAnswerCount { get { return m_WrongAnswerCount; } }
	#endregion

	#region View
	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);

		foreach (UIButton button in m_DigitButtons)
		{
			if (button != null)
			{
				button.RegisterObserver(this);
			}
		}
		if (m_CloseButton != null)
		{
			m_CloseButton.RegisterObserver(this);
		}

		Reset();
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		UIButton button = subject as UIButton;
		if (button == null || !button.IsFired(subject, args))
		{
			return;
		}

		if (button == m_CloseButton)
		{
			Close(false);
			return;
		}

		int digit = m_DigitButtons.IndexOf(button);
		if (digit >= 0 && digit <= 9)
		{
			TypeDigit(digit);
		}
	}
	#endregion

	#region Gate
	/// <summary>
	/// Asks a new multiplication and clears the input.
	/// </summary>
	protected virtual void Reset()
	{
		int first = Random.Range(MIN_FACTOR, MAX_FACTOR);
		int second = Random.Range(MIN_FACTOR, MAX_FACTOR);
		m_Answer = first * second;

		m_CodeText.text = first + " x " + second;
		m_InputText.text = string.Empty;
	}

	/// <summary>
	/// Adds a digit to the input; once it is as long as the answer, checks it.
	/// </summary>
	public void TypeDigit(int digit)
	{
		m_InputText.text += digit.ToString();

		string answer = m_Answer.ToString();
		if (m_InputText.text.Length < answer.Length)
		{
			return;
		}

		if (m_InputText.text == answer)
		{
			Close(true);
		}
		else
		{
			m_WrongAnswerCount++;
			Reset();
		}
	}

	protected void Close(bool passed)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add(AGE_GATE_PASSED_KEY, passed);
		FlowManager.Instance.TriggerAction(CLOSE_ACTION, parameters);
	}

	/// <summary>
	/// True when these parameters, handed back by a closing gate, say the gate was passed.
	/// </summary>
	public static bool IsPassed(Dictionary<string, object> parameters)
	{
		object passed;
		return parameters != null && parameters.TryGetValue(AGE_GATE_PASSED_KEY, out passed) && passed is bool && (bool)passed;
	}
	#endregion
}
