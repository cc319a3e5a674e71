using System.Collections.Generic;

/// <summary>
/// How a request's items are matched against what the player did, and when the request counts as
/// completed.
/// </summary>
public class RequestBehaviour
{
	#region Public Methods
	/// <summary>
	/// The items of the request not yet accomplished whose value is the compared object (an item
	/// id, compared by its text). A missing request or object gives an empty list.
	/// </summary>
	public virtual List<RequestItem> RetrieveAccomplishableRequestItems(Request request, object comparableObject)
	{
		List<RequestItem> accomplishableItems = new List<RequestItem>();

		if (request == null || comparableObject == null)
		{
			return accomplishableItems;
		}

		string comparableValue = comparableObject.ToString();
		foreach (RequestItem requestItem in request.RequestItems)
		{
			if (!requestItem.IsAccomplished && requestItem.RequestValue == comparableValue)
			{
				accomplishableItems.Add(requestItem);
			}
		}

		return accomplishableItems;
	}

	/// <summary>
	/// Marks the request completed once every one of its items is accomplished, and tells whether
	/// it is completed. A completed request stays completed; one with no items never completes
	/// here.
	/// </summary>
	public virtual bool UpdateAccomplishStatus(Request request)
	{
		if (!request.IsCompleted && request.RequestItems.Count > 0)
		{
			bool allAccomplished = true;
			foreach (RequestItem requestItem in request.RequestItems)
			{
				if (!requestItem.IsAccomplished)
				{
					allAccomplished = false;
					break;
				}
			}

			request.IsCompleted = allAccomplished;
		}

		return request.IsCompleted;
	}
	#endregion
}
