using System.Collections.Generic;
using ZedGraph; //IPointList --- to turn either class into a usable class for ZedGraph

namespace ramen
{
	class PointPairCVList : List<PointPairCV>, IPointList, System.ICloneable
	{
		public object Clone()
		{
			// The list is new but the point objects are shared, so changing a point in one list
			// changes it in both.
			PointPairCVList copy = new PointPairCVList(); //shallow copy of the points.
			copy.AddRange(this);
			return copy;
		}

		/// <summary>
		/// IPointList needs an indexer that returns PointPair, which hides the List indexer that
		/// returns PointPairCV.
		/// </summary>
		public PointPair this[int index]
		{
			get { return base[index]; }
		}//Like PointPairList, but with PointPairCV objects.

		public int Count //not sure why needed, but needed.
		{
			get { return base.Count; }
		}

	}
}
