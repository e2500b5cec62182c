using System.Collections;


namespace STUTablet.DataObject
{
	/// <summary>
	/// Containj PoitList to Point for Pen coordinate
	/// No reference to any form
	/// </summary>
	public class PenPointList: CollectionBase
	{
		public void Add( PenPoint value)
		{
			InnerList.Add(value);
		}
		public void Remove( PenPoint value)
		{
			// Removes only the first match; an absent point is silently ignored.
			InnerList.Remove(value);
		}
		/// <summary>
		/// An out-of-range index throws ArgumentOutOfRangeException.
		/// </summary>
		public PenPoint this[ int index ]
		{
			get
			{
				return (PenPoint)InnerList[index];
			}
			set
			{
				InnerList[index] = value;
			}
		}
	}
}
