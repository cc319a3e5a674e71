// Stands in for ChartboostSDK.CBLocation, the ads SDK's named ad placement.
namespace ChartboostSDK
{
	/// <summary>
	/// A named place in the game where an ad may show.
	/// </summary>
	public class CBLocation
	{
		#region Fields
		private readonly string m_Name;
		#endregion

		#region Public Methods
		private CBLocation(string name)
		{
			m_Name = name;
		}

		/// <summary>
		/// The location with that name.
		/// </summary>
		public static CBLocation locationFromName(string name)
		{
			return new CBLocation(name);
		}

		public override string ToString()
		{
			return m_Name;
		}
		#endregion
	}
}
