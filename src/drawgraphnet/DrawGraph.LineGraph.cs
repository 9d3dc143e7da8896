/*
 * Renders a line graph and its legend onto the shared bitmap canvas, and builds the HTML image-map
 * areas and axis label strings used alongside it. DrawLineGraph paints the background and plot
 * area, calls DrawYAxis and DrawXAxis to set the scale, then draws one polyline per run of equal
 * colours from the parallel XList, YList and LColourList, followed by point markers through
 * DrawPoint. The legend and data-point drawing append <area> elements to FImageMapText through the
 * AddRectIMArea and AddPointIMArea helpers; AddPieIMArea is the counterpart for pie slices. The
 * label, prefix/suffix and date helpers turn raw axis values into display text.
 */
using System;
using System.Drawing;
using System.Web;
using Borland.Vcl;
using Borland.Delphi;
using NetUtilities = csNetUtilities.Units.csNetUtilities;
using DelphiSystem = Borland.Delphi.Units.System;
using SysUtils = Borland.Vcl.Units.SysUtils;
using Types = Borland.Vcl.Units.Types;

namespace drawgraphnet
{

public partial class DrawGraph: IDisposable
{
	/// <summary>
	/// Draws the legend box at FLegendX/FLegendY, with one coloured square and name per legend
	/// entry, stacked vertically or laid out in a single row. It first collapses the colour/name
	/// lists into entries, then measures text to size the box, shifts it by the chosen alignment,
	/// draws the frame and finally each entry, adding optional image-map areas.
	/// </summary>
	internal void DrawLineLegend()
	{
		int i;
		TCanvas LineCanvas;
		TStringList Names;
		TStringList Colours;
		int LX, LY, LW, LH, LegendHeight, YPos, MaxWidth, TotalWidth;
		string LastColour;

		//Variable Initialisation
		LX = 0;
		LY = 0;
		TotalWidth = 0;

		if (this.FShowLegend)
		{
			Names = new TStringList();
			Colours = new TStringList();

			LastColour = @"nil";
			// One legend entry per run of equal colours, using the first point's name in each run.
			// LastColour holds the last colour added, so a run whose name is hidden does not block
			// the next run of the same colour.
			for (i = 0; i <= (this.LColourList.Count - 1); i++)
			{
				// A new entry starts only where the colour differs from the last one added, so
				// consecutive points sharing a colour yield a single legend entry.
				if (DelphiSystem.CompareString(LastColour, this.LColourList.get_Strings(i)) != 0)
				{
					// With FLegendHideEmptyNames set, a run whose first name is empty is skipped
					// entirely and LastColour is not advanced.
					if (! this.FLegendHideEmptyNames || DelphiSystem.CompareString(this.LNameList.get_Strings(i), "") != 0)
					{
						Colours.Add(this.LColourList.get_Strings(i));
						Names.Add(this.LNameList.get_Strings(i));

						LastColour = this.LColourList.get_Strings(i);
					}
				}
			}

			try
			{
				MaxWidth = 0;

				LineCanvas = this.FBitmap.Canvas;

				//Get Legend font
				NetUtilities.NetFontToDelphiFont(LineCanvas.Font, this.FLegendFont);
				LineCanvas.Font.Color = NetUtilities.NetColourToDelphiColour(this.FLegendTextColour);
				LineCanvas.Brush.Color = NetUtilities.NetColourToDelphiColour(this.FLegendBGColour);

				// MaxWidth becomes the widest name, which sets the box width for the vertical
				// layout.
				for (i = 0; i <= (Names.Count - 1); i++)
				{
					if (LineCanvas.TextWidth(Names.get_Strings(i)) > MaxWidth)
					{
						MaxWidth = LineCanvas.TextWidth(Names.get_Strings(i));
					}
				}

				// Vertical width holds padding, square, padding, the widest text, padding; e.g.
				// MaxWidth 60, padding 4, square 10 gives 60 + 12 + 10 = 82.
				LW = MaxWidth + 3 * this.FPadding + this.FSquare;
				// Each row height is the larger of the font height and the square, plus padding.
				// Multiplying both sides by Names.Count means an empty legend always takes the
				// square branch.
				if ((Names.Count * Math.Abs(LineCanvas.Font.Height)) > (Names.Count * this.FSquare))
				{
					LH = Math.Abs(LineCanvas.Font.Height) + this.FPadding;
				}
				else
				{
					LH = this.FSquare + this.FPadding;
				}

				LegendHeight = LH * Names.Count + this.FPadding;

				// With the box turned off the frame is drawn in the background colour, so it
				// blends into the fill rather than being omitted.
				if (this.FShowLegendBox)
				{
					LineCanvas.Pen.Color = NetUtilities.NetColourToDelphiColour(this.FLegendTextColour);
				}
				else
				{
					LineCanvas.Pen.Color = NetUtilities.NetColourToDelphiColour(this.FLegendBGColour);
				}

				// Horizontal layout replaces the width with the sum of all name widths plus, per
				// entry, two paddings and a square, plus one leading padding. The height becomes a
				// single row.
				if (! this.FLegendVertical)
				{
					MaxWidth = 0;
					for (i = 0; i <= (Names.Count - 1); i++)
					{
						MaxWidth = MaxWidth + LineCanvas.TextWidth(Names.get_Strings(i));
					}
					LW = MaxWidth + this.FPadding * (2 * Names.Count + 1) + Names.Count * this.FSquare;
					LegendHeight = LH + this.FPadding;

				}

				// LX and LY are offsets subtracted from the anchor, so the anchor point lands on
				// the chosen corner, edge centre or middle of the box. For example, taBottomRight
				// puts FLegendX/FLegendY at the box's bottom-right corner.
				switch (this.FLegendAlign)
				{
					case TTextAlign.taTopLeft:
					{
						LX = 0;
						LY = 0;
						break;
					}
					case TTextAlign.taTopCentre:
					{
						LX = LW / 2;
						LY = 0;
						break;
					}
					case TTextAlign.taTopRight:
					{
						LX = LW;
						LY = 0;
						break;
					}
					case TTextAlign.taBaselineLeft:
					{
						LX = 0;
						LY = LegendHeight / 2;
						break;
					}
					case TTextAlign.taBaselineCentre:
					{
						LX = LW / 2;
						LY = LegendHeight / 2;
						break;
					}
					case TTextAlign.taBaselineRight:
					{
						LX = LW;
						LY = LegendHeight / 2;
						break;
					}
					case TTextAlign.taBottomLeft:
					{
						LX = 0;
						LY = LegendHeight;
						break;
					}
					case TTextAlign.taBottomCentre:
					{
						LX = LW / 2;
						LY = LegendHeight;
						break;
					}
					case TTextAlign.taBottomRight:
					{
						LX = LW;
						LY = LegendHeight;
						break;
					}
				}

				// The frame uses the current pen and the legend background brush, so this also
				// fills the box behind the entries.
				LineCanvas.Rectangle(this.FLegendX - LX, this.FLegendY - LY, this.FLegendX + LW - LX, this.FLegendY + LegendHeight - LY);

				// YPos is the vertical centre of the first row; e.g. LH 14 and padding 4 give
				// FLegendY + Round(9.0) = FLegendY + 9. Note that Math.Round rounds halves to
				// even, so 4.5 becomes 4.
				YPos = ((int) (this.FLegendY + System.Math.Round((LH + this.FPadding) / 2d)));
				if (this.FLegendVertical)
				{
					for (i = 0; i <= (Names.Count - 1); i++)
					{
						// The pen and brush are set per entry because the square takes the entry's
						// colour, while the text that follows needs the background brush.
						LineCanvas.Pen.Color = NetUtilities.NetColourToDelphiColour(this.FLegendTextColour);
						LineCanvas.Brush.Color = NetUtilities.StringToDelphiColour(Colours.get_Strings(i));
						LineCanvas.Rectangle(this.FLegendX + this.FPadding - LX, ((int) (YPos - System.Math.Round(this.FSquare / 2d) - LY)), this.FLegendX + this.FPadding + this.FSquare - LX, ((int) (YPos - System.Math.Round(this.FSquare / 2d) + this.FSquare - LY)));
						LineCanvas.Brush.Color = NetUtilities.NetColourToDelphiColour(this.FLegendBGColour);
						LineCanvas.TextOut(this.FLegendX + 2 * this.FPadding + this.FSquare - LX, ((int) (YPos - System.Math.Round(Math.Abs(LineCanvas.Font.Height) / 2d) - LY)), Names.get_Strings(i));
						// Two areas are added per entry, one over the square and one over the
						// text, both keyed by the legend entry index i.
						if (this.FUseImageMap && this.FIMLegend)
						{
							this.AddRectIMArea(this.FLegendX + this.FPadding - LX, ((int) (YPos - System.Math.Round(this.FSquare / 2d) - LY)), this.FLegendX + this.FPadding + this.FSquare - LX, ((int) (YPos - System.Math.Round(this.FSquare / 2d) + this.FSquare - LY)), i);
							this.AddRectIMArea(this.FLegendX + 2 * this.FPadding + this.FSquare - LX, ((int) (YPos - System.Math.Round(Math.Abs(LineCanvas.Font.Height) / 2d) - LY)), this.FLegendX + 2 * this.FPadding + this.FSquare + LineCanvas.TextWidth(Names.get_Strings(i)) - LX, ((int) (YPos + System.Math.Round(Math.Abs(LineCanvas.Font.Height) / 2d) - LY)), i);
						}
						YPos = YPos + LH;
					}
				}
				else
				{
					for (i = 0; i <= (Names.Count - 1); i++)
					{
						LineCanvas.Pen.Color = NetUtilities.NetColourToDelphiColour(this.FLegendTextColour);
						LineCanvas.Brush.Color = NetUtilities.StringToDelphiColour(Colours.get_Strings(i));
						// The x position of entry i is FLegendX + padding*(2i+1) + square*i + the
						// widths of the earlier names. For example, i=1, padding 4, square 10 and
						// a 30-pixel first name give 12 + 10 + 30 = 52 past FLegendX, before
						// subtracting LX.
						LineCanvas.Rectangle(this.FLegendX + this.FPadding * (2 * i + 1) + this.FSquare * i + TotalWidth - LX, this.FLegendY + (LegendHeight - this.FSquare) / 2 - LY, this.FLegendX + this.FPadding * (2 * i + 1) + this.FSquare * i + TotalWidth + this.FSquare - LX, this.FLegendY + (LegendHeight - this.FSquare) / 2 + this.FSquare - LY);

						LineCanvas.Brush.Color = NetUtilities.NetColourToDelphiColour(this.FLegendBGColour);
						LineCanvas.TextOut(this.FLegendX + this.FPadding * (2 * i + 2) + this.FSquare * (i + 1) + TotalWidth - LX, ((int) (YPos - System.Math.Round(Math.Abs(LineCanvas.Font.Height) / 2d) - LY)), Names.get_Strings(i));
						if (this.FUseImageMap && this.FIMLegend)
						{
							this.AddRectIMArea(this.FLegendX + this.FPadding * (2 * i + 1) + this.FSquare * i + TotalWidth - LX, this.FLegendY + (LegendHeight - this.FSquare) / 2 - LY, this.FLegendX + this.FPadding * (2 * i + 1) + this.FSquare * i + TotalWidth + this.FSquare - LX, this.FLegendY + (LegendHeight - this.FSquare) / 2 + this.FSquare - LY, i);
							this.AddRectIMArea(this.FLegendX + this.FPadding * (2 * i + 2) + this.FSquare * (i + 1) + TotalWidth - LX, ((int) (YPos - System.Math.Round(Math.Abs(LineCanvas.Font.Height) / 2d) - LY)), this.FLegendX + this.FPadding * (2 * i + 2) + this.FSquare * (i + 1) + TotalWidth + LineCanvas.TextWidth(Names.get_Strings(i)) - LX, ((int) (YPos + System.Math.Round(Math.Abs(LineCanvas.Font.Height) / 2d) - LY)), i);
						}
						// TotalWidth accumulates only the text widths; the padding and square
						// spacing are added by the index terms above.
						TotalWidth = TotalWidth + LineCanvas.TextWidth(Names.get_Strings(i));
					}
				}

			}
			finally
			{
                // Both temporary lists are freed even if measuring or drawing raises.
                Names.Free();
                Colours.Free();
			}
		}

	}

	/// <summary>
	/// Draws the full line graph onto FBitmap. The axis-scale fields are saved first and restored
	/// at the end, because DrawYAxis and DrawXAxis rebuild them while drawing. The values they
	/// compute are copied to the FRead* fields before being overwritten.
	/// </summary>
	internal void DrawLineGraph()
	{
		int i;
		TCanvas LineCanvas;
		string LastColour;
		int YAxLeftLim;
		int YAxBaseLim;
		int YAxRightLim;
		int YAxTopLim;
		TFont AFont;
		double SavedXGrad, SavedXTop, SavedYGrad, SavedYTop;

		//Store these temporarily originals as they are rebuilt in the Draw?Axis procedures
		SavedXGrad = this.FXGrad;
		SavedXTop = this.FXTop;
		SavedYGrad = this.FYGrad;
		SavedYTop = this.FYTop;

		LineCanvas = this.FBitmap.Canvas;
		LineCanvas.Brush.Color = NetUtilities.NetColourToDelphiColour(this.FBGColour);
		LineCanvas.Pen.Color = NetUtilities.NetColourToDelphiColour(this.FBGColour);
		// Fills the whole bitmap with the background colour before anything else is drawn.
		LineCanvas.Rectangle(0, 0, this.FWidth, this.FHeight);

		AFont = new TFont();
		try
		{
			NetUtilities.NetFontToDelphiFont(AFont, this.FLabelFont);

			AFont.Color = NetUtilities.NetColourToDelphiColour(this.FLabelColour);

			LineCanvas.Brush.Color = NetUtilities.NetColourToDelphiColour(this.FPlotAreaColour);
			LineCanvas.Pen.Color = NetUtilities.NetColourToDelphiColour(this.FPlotAreaColour);

			// When the graph has negative ranges and numbers are shown, the plot area is widened
			// by the label font size so the axis numbers on that side sit inside it. AFont is used
			// only to read that size.
			if ((this.FXAxisNegative > 0) && (this.FShowNumbers))
			{
				YAxBaseLim = this.FOriginY - (this.FMaxY - this.FYAxisNegative) - Math.Abs(AFont.Size);
			}
			else
			{
				YAxBaseLim = this.FOriginY - (this.FMaxY - this.FYAxisNegative);
			}

			if ((this.FYAxisNegative > 0) && (this.FShowNumbers))
			{
				YAxRightLim = this.FOriginX + this.FMaxX - this.FXAxisNegative + Math.Abs(AFont.Size);
			}
			else
			{
				YAxRightLim = this.FOriginX + this.FMaxX - this.FXAxisNegative;
			}

			if ((this.FYAxisNegative > 0) && (this.FXAxisNegative > 0) && (this.FShowNumbers))
			{
				YAxLeftLim = this.FOriginX - this.FXAxisNegative - Math.Abs(AFont.Size);
				YAxTopLim = this.FOriginY + this.FYAxisNegative + Math.Abs(AFont.Size);
			}
			else
			{
				YAxLeftLim = this.FOriginX - this.FXAxisNegative;
				YAxTopLim = this.FOriginY + this.FYAxisNegative;
			}
		}
		finally
		{
            // AFont only supplies a size here and is freed before the canvas draws anything with
            // it.
            AFont.Free();
		}

		// The right and bottom limits get +1 because the canvas rectangle excludes its right and
		// bottom edges.
		LineCanvas.Rectangle(YAxLeftLim, YAxBaseLim, YAxRightLim + 1, YAxTopLim + 1);

		// The Y axis is drawn before the X axis; XLinePX and YLinePX are read only after both
		// calls.
		this.DrawYAxis(TGraphType.gtLine);
		this.DrawXAxis(TGraphType.gtLine);

		this.FXPixelsPerUnit = this.XLinePX;
		this.FYPixelsPerUnit = this.YLinePX;

		//Set leagacy graph properties
		this.FReadXGrad = this.FXGrad;
		this.FReadYGrad = this.FYGrad;
		this.FReadXTop = this.FXTop;
		this.FReadYTop = this.FYTop;

		if (this.FShowPlotBorder)
		{
			LineCanvas.Pen.Color = NetUtilities.NetColourToDelphiColour(this.FGraphPen);
			LineCanvas.Brush.Style = TBrushStyle.bsClear;
			// The clear brush draws the border as an outline without repainting the plot area.
			LineCanvas.Rectangle(YAxLeftLim, YAxBaseLim, YAxRightLim + 1, YAxTopLim + 1);
		}

		LastColour = @"nil";
		LineCanvas.Pen.Width = this.FLineWidth;
		// One pass draws the lines. Wherever the colour changes, the pen moves to the point
		// without drawing, which starts a new series. Otherwise, when ShowLine is set, a segment
		// is drawn from the previous point.
		for (i = 0; i <= (this.XList.Count - 1); i++)
		{
			if (DelphiSystem.CompareString(this.LColourList.get_Strings(i), LastColour) != 0)
			{
				LastColour = this.LColourList.get_Strings(i);
				LineCanvas.Pen.Color = NetUtilities.StringToDelphiColour(LastColour);
				// Data is mapped to pixels as origin + Round(pixelsPerUnit * (value - offset)),
				// with Y subtracted because screen y grows downward. For example, FOriginX 50,
				// XLinePX 2, x 10 and offset 0 give 70.
				LineCanvas.PenPos = Types.Point(this.FOriginX + (int) System.Math.Round(this.XLinePX * ((SysUtils.StrToFloat(this.XList.get_Strings(i))) - this.FXOffset)), this.FOriginY - (int) System.Math.Round(this.YLinePX * ((SysUtils.StrToFloat(this.YList.get_Strings(i))) - this.FYOffset)));
			}
			else if (this.ShowLine)
			{
				LineCanvas.LineTo(this.FOriginX + (int) System.Math.Round(this.XLinePX * ((SysUtils.StrToFloat(this.XList.get_Strings(i))) - this.FXOffset)), this.FOriginY - (int) System.Math.Round(this.YLinePX * ((SysUtils.StrToFloat(this.YList.get_Strings(i))) - this.FYOffset)));
			}
		}
		// Markers are drawn in a second pass with a 1-pixel pen, so they sit on top of every line
		// and are not thickened by FLineWidth.
		LineCanvas.Pen.Width = 1;

		for (i = 0; i <= (this.XList.Count - 1); i++)
		{
			if (this.FPointStyle != TPointStyle.ptNone)
			{
				LineCanvas.Pen.Color = NetUtilities.StringToDelphiColour(this.LColourList.get_Strings(i));
				this.DrawPoint(this.FOriginX + (int) System.Math.Round(this.XLinePX * ((SysUtils.StrToFloat(this.XList.get_Strings(i))) - this.FXOffset)), this.FOriginY - (int) System.Math.Round(this.YLinePX * ((SysUtils.StrToFloat(this.YList.get_Strings(i))) - this.FYOffset)));
			}

			// Each data point gets an image-map circle keyed by its list index i, whether or not a
			// marker is drawn.
			if (this.FUseImageMap && this.FIMDataArea)
			{
				this.AddPointIMArea(this.FOriginX + (int) System.Math.Round(this.XLinePX * ((SysUtils.StrToFloat(this.XList.get_Strings(i))) - this.FXOffset)), this.FOriginY - (int) System.Math.Round(this.YLinePX * ((SysUtils.StrToFloat(this.YList.get_Strings(i))) - this.FYOffset)), i);
			}
		}

		// Restores the scale fields saved at entry; the values computed during the axis drawing
		// stay available through the FRead* fields.
		this.FXGrad = SavedXGrad;
		this.FXTop = SavedXTop;
		this.FYGrad = SavedYGrad;
		this.FYTop = SavedYTop;

	}

	/// <summary>
	/// Draws one marker centred on X,Y in the current pen colour, which the caller sets beforehand;
	/// FPointSize acts as the half-size. The brush style is reset to solid on exit.
	/// </summary>
	internal void DrawPoint(int X, int Y)
	{

		int Radius;
		TCanvas PointCanvas;

		PointCanvas = this.FBitmap.Canvas;
		PointCanvas.Brush.Style = TBrushStyle.bsClear;
		if (this.FPointStyle == TPointStyle.ptDot)
		{
			// For a dot, the brush takes the pen colour so the circle interior matches the
			// outline. The brush colour is then set back to the background colour.
			PointCanvas.Brush.Color = PointCanvas.Pen.Color;
			Radius = this.FPointSize;
			PointCanvas.Ellipse(X - Radius, Y - Radius, X + Radius, Y + Radius);
			PointCanvas.Brush.Color = NetUtilities.NetColourToDelphiColour(this.FBGColour);
		}

		if (this.FPointStyle == TPointStyle.ptCircle)
		{
			Radius = this.FPointSize;
			PointCanvas.Ellipse(X - Radius, Y - Radius, X + Radius, Y + Radius);
		}
		if (this.FPointStyle == TPointStyle.ptDCross)
		{
			Radius = this.FPointSize;
			PointCanvas.PenPos = Types.Point(X - Radius, Y - Radius);
			// The +1 and -1 on the end points extend each line one pixel, because LineTo stops
			// short of its end point. This makes both arms of the cross reach X±Radius.
			PointCanvas.LineTo(X + Radius + 1, Y + Radius + 1);
			PointCanvas.PenPos = Types.Point(X - Radius, Y + Radius);
			PointCanvas.LineTo(X + Radius + 1, Y - Radius - 1);
		}
		if (this.FPointStyle == TPointStyle.ptVCross)
		{
			Radius = this.FPointSize;
			PointCanvas.PenPos = Types.Point(X, Y - Radius);
			PointCanvas.LineTo(X, Y + Radius + 1);
			PointCanvas.PenPos = Types.Point(X - Radius, Y);
			PointCanvas.LineTo(X + Radius + 1, Y);
		}
		PointCanvas.Brush.Style = TBrushStyle.bsSolid;
	}

	/// <summary>
	/// Returns the largest value in ValueList after RoundUpDown with true, starting from 0. With
	/// FShowPercent set and a non-zero Total, the result is rescaled to a percentage of Total and
	/// rounded again.
	/// </summary>
	internal long GetMaxBValue()
	{
		int i;
		long MaxValue;

		MaxValue = 0;
		for (i = 0; i <= (ValueList.Count - 1); i++)
		{
			if (NetUtilities.RoundUpDown(SysUtils.StrToFloat(this.ValueList.get_Strings(i)), true) > MaxValue)
			{
				//Round the result up
				MaxValue = NetUtilities.RoundUpDown(SysUtils.StrToFloat(this.ValueList.get_Strings(i)), true);
			}
		}

        if (this.FShowPercent && !this.Total.Equals(0f))
			{
				MaxValue = NetUtilities.RoundUpDown(MaxValue * (100 / this.Total), true);
			}

		// If nothing exceeded 0, meaning every value is zero or negative or the list is empty, a
		// second pass returns the lowest rounded value instead. An empty list still yields 0.
		if (MaxValue == 0)
		{
			for (i = 0; i <= (this.ValueList.Count - 1); i++)
			{
				if (NetUtilities.RoundUpDown(SysUtils.StrToFloat(this.ValueList.get_Strings(i)), true) < MaxValue)
				{
					MaxValue = NetUtilities.RoundUpDown(SysUtils.StrToFloat(this.ValueList.get_Strings(i)), true);
				}
			}
		}
		return MaxValue;
	}

	/// <summary>
	/// Largest rounded X value, floored at 0: an empty or all-negative XList returns 0. Each entry
	/// must parse with StrToFloat.
	/// </summary>
	internal long GetMaxXValue()
	{
		int i;
		long MaxValue;

		MaxValue = 0;
		for (i = 0; i <= (this.XList.Count - 1); i++)
		{
			if (NetUtilities.RoundUpDown(SysUtils.StrToFloat(this.XList.get_Strings(i)), true) > MaxValue)
			{
				//Round the result up
				MaxValue = NetUtilities.RoundUpDown(SysUtils.StrToFloat(this.XList.get_Strings(i)), true);
			}
		}
		return MaxValue;
	}

	/// <summary>
	/// Same as GetMaxXValue over YList, but the running maximum is an int and each rounded value is
	/// cast down to it.
	/// </summary>
	internal long GetMaxYValue()
	{
		int i;
		int MaxValue;

		MaxValue = 0;
		for (i = 0; i <= (this.YList.Count - 1); i++)
		{
			if (NetUtilities.RoundUpDown(SysUtils.StrToFloat(this.YList.get_Strings(i)), true) > MaxValue)
			{
				//Round the result up
				MaxValue = (int) NetUtilities.RoundUpDown(SysUtils.StrToFloat(this.YList.get_Strings(i)), true);
			}
		}
		return MaxValue;
	}

	/// <summary>
	/// Looks up a custom label for an X axis value in the name=value list XAxisValues, returning ""
	/// when there is none. The value is normalised first: thousand separators are stripped, and it
	/// is reparsed and reformatted with 15 significant digits in general format. With a comma
	/// separator, "1,000.50" and "1000.5" therefore both search for "1000.5".
	/// </summary>
	internal string GetXLabel(string ALabel)
	{
		int LabelIndex;
		double LabelFloat;
		string LabelOut, LabelToFind;

		ALabel = SysUtils.StringReplace(ALabel, SysUtils.ThousandSeparator, "", TReplaceFlags.rfReplaceAll);

		LabelFloat = SysUtils.StrToFloat(ALabel);
		LabelToFind = SysUtils.FloatToStrF(LabelFloat, TFloatFormat.ffGeneral, 15, 0);

		LabelIndex = this.XAxisValues.IndexOfName(LabelToFind);
		if (LabelIndex != -1)
		{
			LabelOut = this.XAxisValues.get_Values(LabelToFind);
		}
		else
		{
			LabelOut = "";
		}


		return LabelOut;
	}

	/// <summary>
	/// Y axis counterpart of GetXLabel, with the same normalisation, looked up in YAxisValues.
	/// </summary>
	internal string GetYLabel(string ALabel)
	{
		int LabelIndex;
		double LabelFloat;
		string LabelOut, LabelToFind;

		ALabel = SysUtils.StringReplace(ALabel, SysUtils.ThousandSeparator, "", TReplaceFlags.rfReplaceAll);

		LabelFloat = SysUtils.StrToFloat(ALabel);
		LabelToFind = SysUtils.FloatToStrF(LabelFloat, TFloatFormat.ffGeneral, 15, 0);

		LabelIndex = this.YAxisValues.IndexOfName(LabelToFind);
		if (LabelIndex != -1)
		{
			LabelOut = this.YAxisValues.get_Values(LabelToFind);
		}
		else
		{
			LabelOut = "";
		}

		return LabelOut;
	}

	/// <summary>
	/// Wraps an X value in its prefix and suffix. A non-empty shared FPrefix or FSuffix overrides
	/// the X-specific one. Value must be non-empty because its first character is read.
	/// </summary>
	internal string OutXStr(string Value)
	{
		string OutputValue, LPrefix, LSuffix;

		if (DelphiSystem.CompareString(this.FPrefix, "") == 0)
		{
			LPrefix = this.FPrefixX;
		}
		else
		{
			LPrefix = this.FPrefix;
		}

		if (DelphiSystem.CompareString(this.FSuffix, "") == 0)
		{
			LSuffix = this.FSuffixX;
		}
		else
		{
			LSuffix = this.FSuffix;
		}

		// A leading minus is moved in front of the prefix: "-5" with prefix "$" becomes "-$5".
		// Copy is 1-based here, so starting at 2 drops the sign.
		if (Value[0] == '-')
		{
            OutputValue = "-" + LPrefix + DelphiSystem.Copy(Value, 2, (Value?.Length ?? 0) - 1) + LSuffix;
		}
		else
		{
            OutputValue = LPrefix + Value + LSuffix;
		}

		return OutputValue;
	}

	/// <summary>
	/// Y axis counterpart of OutXStr, falling back to FPrefixY and FSuffixY, with the same minus
	/// handling.
	/// </summary>
	internal string OutYStr(string Value)
	{
		string OutputValue, LPrefix, LSuffix;

		if (DelphiSystem.CompareString(this.FPrefix, "") == 0)
		{
			LPrefix = this.FPrefixY;
		}
		else
		{
			LPrefix = this.FPrefix;
		}

		if (DelphiSystem.CompareString(this.FSuffix, "") == 0)
		{
			LSuffix = this.FSuffixY;
		}
		else
		{
			LSuffix = this.FSuffix;
		}

		if (Value[0] == '-')
		{
            OutputValue = "-" + LPrefix + DelphiSystem.Copy(Value, 2, (Value?.Length ?? 0) - 1) + LSuffix;
		}
		else
		{
            OutputValue = LPrefix + Value + LSuffix;
		}

		return OutputValue;
	}

	/// <summary>
	/// Appends a rectangular &lt;area&gt; for image-map entry Index to FImageMapText. Nothing is
	/// added when IMURLList has no entry at Index. IMTitleList and IMAreaExtra are read at the same
	/// index. The title is encoded and used for both title and alt, while IMAreaExtra is inserted
	/// as is.
	/// </summary>
	internal void AddRectIMArea(int X1, int Y1, int X2, int Y2, int Index)
	{
		string OnPart;
		//OnPart contains either 'href="<something" or ''
		//If these is a supplied URL then build the href part of the <area> element else do not

		if (this.IMURLList.Count > Index)
		{
			if (DelphiSystem.CompareString(this.IMURLList.get_Strings(Index), "") == 0)
			{
				OnPart = "";
			}
			else
			{
				// OnPart begins with a quote that closes the coords attribute and opens href; the
				// quote that follows it closes whichever attribute came last.
				OnPart = "\" href=\"" + HttpUtility.HtmlAttributeEncode(this.IMURLList.get_Strings(Index));
			}
			this.FImageMapText = this.FImageMapText + "<area shape=\"rect\" coords=\"" + Convert.ToString(X1) + "," + Convert.ToString(Y1) + "," + Convert.ToString(X2) + "," + Convert.ToString(Y2) + OnPart + "\" title=\"" + HttpUtility.HtmlAttributeEncode(this.IMTitleList.get_Strings(Index)) + "\" " + this.IMAreaExtra.get_Strings(Index) + " alt=\"" + HttpUtility.HtmlAttributeEncode(this.IMTitleList.get_Strings(Index)) + "\"" + " />";
		}
	}

	/// <summary>
	/// Appends a polygon &lt;area&gt; approximating a pie slice. The points run from X1,Y1 to the
	/// centre, to X2,Y2, then through three points on the arc at the quarter angles between theta
	/// and phi.
	/// </summary>
	internal void AddPieIMArea(int X1, int Y1, int X2, int Y2, int Index, double theta, double phi)
	{
		double SubA;
		double p1, p2, p3;
		string OnPart;
		int Arc1X, Arc1Y, Arc2X, Arc2Y, Arc3X, Arc3Y;
		//OnPart contains either 'href="<something" or ''
		//If these is a supplied URL then build the href part of the <area> element else do not

		if (this.IMURLList.Count > Index)
		{
			// For example, theta 0 and phi π give SubA π/4 and arc angles π/4, π/2 and 3π/4. At
			// π/2, Sin 1 and Cos 0 place the point at (CentreX + FPieDia/2, CentreY).
			SubA = (phi - theta) / 4;
			p1 = theta + SubA;
			p2 = theta + 2 * SubA;
			p3 = theta + 3 * SubA;

			Arc1X = (int) System.Math.Round(this.FCentreX + System.Math.Sin(p1) * (this.FPieDia / 2d));
			Arc1Y = (int) System.Math.Round(this.FCentreY + System.Math.Cos(p1) * (this.FPieDia / 2d));
			Arc2X = (int) System.Math.Round(this.FCentreX + System.Math.Sin(p2) * (this.FPieDia / 2d));
			Arc2Y = (int) System.Math.Round(this.FCentreY + System.Math.Cos(p2) * (this.FPieDia / 2d));
			Arc3X = (int) System.Math.Round(this.FCentreX + System.Math.Sin(p3) * (this.FPieDia / 2d));
			Arc3Y = (int) System.Math.Round(this.FCentreY + System.Math.Cos(p3) * (this.FPieDia / 2d));

			if (DelphiSystem.CompareString(this.IMURLList.get_Strings(Index), "") == 0)
			{
				OnPart = "";
			}
			else
			{
				OnPart = "\" href=\"" + HttpUtility.HtmlAttributeEncode(this.IMURLList.get_Strings(Index));
			}
			this.FImageMapText = this.FImageMapText + "<area shape=\"poly\" coords=\"" + Convert.ToString(X1) + "," + Convert.ToString(Y1) + "," + Convert.ToString(this.FCentreX) + "," + Convert.ToString(this.FCentreY) + "," + Convert.ToString(X2) + "," + Convert.ToString(Y2) + "," + Convert.ToString(Arc1X) + "," + Convert.ToString(Arc1Y) + "," + Convert.ToString(Arc2X) + "," + Convert.ToString(Arc2Y) + "," + Convert.ToString(Arc3X) + "," + Convert.ToString(Arc3Y) + OnPart + "\" title=\"" + HttpUtility.HtmlAttributeEncode(this.IMTitleList.get_Strings(Index)) + "\" " + this.IMAreaExtra.get_Strings(Index) + " alt=\"" + HttpUtility.HtmlAttributeEncode(this.IMTitleList.get_Strings(Index)) + "\"" + " />";
		}
	}

	/// <summary>
	/// Appends a circular &lt;area&gt; centred on a plotted point. Its radius is twice FPointSize
	/// (3 gives 6), making the clickable region larger than the marker.
	/// </summary>
	internal void AddPointIMArea(int X, int Y, int Index)
	{
		int AreaRadius;
		string PointSize;
		string OnPart;
		//OnPart contains either 'href="<something" or ''
		//If these is a supplied URL then build the href part of the <area> element else do not

		if (this.IMURLList.Count > Index)
		{
			if (DelphiSystem.CompareString(this.IMURLList.get_Strings(Index), "") == 0)
			{
				OnPart = "";
			}
			else
			{
				OnPart = "\" href=\"" + HttpUtility.HtmlAttributeEncode(this.IMURLList.get_Strings(Index));
			}
			AreaRadius = this.FPointSize * 2;
			PointSize = Convert.ToString(AreaRadius);
			this.FImageMapText = this.FImageMapText + "<area shape=\"circle\" coords=\"" + Convert.ToString(X) + "," + Convert.ToString(Y) + "," + PointSize + OnPart + "\" title=\"" + HttpUtility.HtmlAttributeEncode(this.IMTitleList.get_Strings(Index)) + "\" " + this.IMAreaExtra.get_Strings(Index) + " alt=\"" + HttpUtility.HtmlAttributeEncode(this.IMTitleList.get_Strings(Index)) + "\"" + " />";
		}
	}

	/// <summary>
	/// Formats a date/time according to FDateTimeFormat. The global SysUtils short date and long
	/// time formats are temporarily replaced by FDateFormat and FTimeFormat when set, because
	/// DateTimeToStr reads those globals. They are put back before returning.
	/// </summary>
	internal string GetDateTimeString(TDateTime DateTime)
	{
		string OutValue;
		string Temp = null;
		string OutDateTime = null;

		// The current global formats are saved into fields on each call, so the restore below
		// returns exactly what was in place on entry.
		this.DefaultShortDate = SysUtils.ShortDateFormat;
		this.DefaultLongTime = SysUtils.LongTimeFormat;

		if (DelphiSystem.CompareString(this.FDateFormat, "") == 0)
		{
			SysUtils.ShortDateFormat = this.DefaultShortDate;
		}
		else
		{
			SysUtils.ShortDateFormat = this.FDateFormat;
		}

		if (DelphiSystem.CompareString(this.FTimeFormat, "") == 0)
		{
			SysUtils.LongTimeFormat = this.DefaultLongTime;
		}
		else
		{
			SysUtils.LongTimeFormat = this.FTimeFormat;
		}

		switch (this.FDateTimeFormat)
		{
			case TDateTimeFormat.dtDateTime:
			{
				OutDateTime = SysUtils.DateTimeToStr(DateTime);
				break;
			}
			case TDateTimeFormat.dtDate:
			{
				SysUtils.DateTimeToString(ref Temp, SysUtils.ShortDateFormat, DateTime);
				OutDateTime = Temp;
				break;
			}
			case TDateTimeFormat.dtTime:
			{
				SysUtils.DateTimeToString(ref Temp, SysUtils.LongTimeFormat, DateTime);
				OutDateTime = Temp;
				break;
			}
		}

		SysUtils.ShortDateFormat = this.DefaultShortDate;
		SysUtils.LongTimeFormat = this.DefaultLongTime;


		OutValue = OutDateTime;
		// An empty result becomes a single space.
		if (DelphiSystem.CompareString(OutValue, "") == 0)
		{
			OutValue = " ";
		}

		return OutValue;
	}

}

}
