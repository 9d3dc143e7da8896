/*
 * Holds a text value with X and Y coordinates and an angle; its static constructor first runs the
 * drawgraphnet unit's class constructor.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace drawgraphnet
{
	[StructLayout(LayoutKind.Auto)]
	public struct TTextItem
	{
		public string Value;

		public double X;

		public double Y;

		public float Angle;

		static TTextItem()
		{
			RuntimeHelpers.RunClassConstructor(typeof(global::drawgraphnet.Units.drawgraphnet).TypeHandle);
		}
	}
}
