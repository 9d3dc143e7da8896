namespace drawgraphnet
{
	/// <summary>
	/// The chart kinds, in the order GraphClass numbers them: 0 pie to 5 horizontal stacked bar.
	/// </summary>
	public enum TGraphType
	{
		gtPie,
		gtVBar,
		gtHBar,
		gtLine,
		gtVStackedBar,
		gtHStackedBar
	}

	/// <summary>
	/// Which point of a text or box sits on its anchor: top, baseline or bottom row, then left,
	/// centre or right.
	/// </summary>
	public enum TTextAlign
	{
		taTopLeft,
		taTopCentre,
		taTopRight,
		taBaselineLeft,
		taBaselineCentre,
		taBaselineRight,
		taBottomLeft,
		taBottomCentre,
		taBottomRight
	}

	public enum TPointStyle
	{
		ptNone,
		ptDot,
		ptCircle,
		ptDCross,
		ptVCross
	}

	public enum TDateTimeFormat
	{
		dtDateTime,
		dtDate,
		dtTime
	}

	/// <summary>
	/// Where a stacked value sits on its part, each place written horizontally (H) or rotated (V).
	/// </summary>
	public enum TStackedTextAlign
	{
		stCentreH,
		stCentreV,
		stLeftH,
		stLeftV,
		stRightH,
		stRightV
	}
}
