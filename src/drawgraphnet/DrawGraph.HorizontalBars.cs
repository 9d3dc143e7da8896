/*
 * Draws a horizontal bar chart, the axis titles and a vertical value axis onto the VCL canvas of
 * FBitmap. DrawBarHorizontal paints the background and plot area and calls DrawHBarAxis. It then
 * works out the bar sizes and pixel scale, and draws each bar with its value or percentage and its
 * name, optionally recording image-map rectangles through AddRectIMArea. As text is drawn left of
 * the axis, DrawBarHorizontal and DrawYAxis both lower TextLeft, and DrawAxisText reads it to
 * place the rotated side title. DrawYAxis picks a maximum for the graph type, may fill in the top
 * and gradation through CalcTop, then draws the axis line, the ticks above and below the origin,
 * and their labels.
 */
using System;
using System.Drawing;
using csNetUtilities.Units;
using Borland.Delphi;
using Borland.Vcl;
using SysUtils = Borland.Vcl.Units.SysUtils;

namespace drawgraphnet
{
	public partial class DrawGraph
	{
		internal void DrawBarHorizontal()
		{
			int i;
			double div;
			TCanvas Canvas;
			int Block, BarGap, BarWidth;
			double YGrad, YTop;

			// Keep the caller's bar width, gap, top and gradation so they can be put back at the
			// end; a zero width or gap means the value is computed below. They are put back only
			// when NameList has entries.
			BarGap = FBarGap;
			BarWidth = FBarWidth;
			YGrad = FYGrad; YTop = FYTop;

			Canvas = FBitmap.Canvas;
			// Total sums absolute values and is the divisor for percentage bars; values 3 and -1
			// give 4. The loop runs to NameList's count, and each matching ValueList entry must
			// parse with StrToFloat.
			Total = 0;
			for (i = 0; i <= NameList.Count - 1; i++)
				Total = Total + Math.Abs(SysUtils.StrToFloat(ValueList[i]));
			//Background Colour:

			Canvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FBGColour);
			Canvas.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FBGColour);
			// Pen and brush share one colour, so the background rectangle has no visible outline.
			Canvas.Rectangle(0, 0, FWidth, FHeight);

			Canvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FPlotAreaColour);
			Canvas.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FPlotAreaColour);
			// The layout is turned on its side: FMaxX is the vertical extent and FMaxY the
			// horizontal one, split around the origin by FYAxisNegative and FXAxisNegative. The +1
			// on the right and bottom reaches the last pixel, because GDI rectangles leave out
			// their right and bottom edges.
			Canvas.Rectangle(FOriginX - FYAxisNegative, FOriginY - (FMaxX - FXAxisNegative) + 1, FOriginX + FMaxY - FYAxisNegative + 1, FOriginY + FXAxisNegative + 1);

			// The axis is drawn after the fills and before the border and bars, so the bars paint
			// over it.
			DrawHBarAxis(TGraphType.gtHBar);

			if (FShowPlotBorder)
			{
				Canvas.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FGraphPen);
				// A clear brush makes the border rectangle draw only its outline and leave the
				// axis inside untouched.
				Canvas.Brush.Style = TBrushStyle.bsClear;
				Canvas.Rectangle(FOriginX - FYAxisNegative, FOriginY - (FMaxX - FXAxisNegative) + 1, FOriginX + FMaxY - FYAxisNegative + 1, FOriginY + FXAxisNegative + 1);
			}

			Canvas.PenPos = Borland.Vcl.Units.Types.Point(FOriginX, FOriginY);
			Canvas.LineTo(FOriginX, FOriginY - FMaxX);
			if (NameList.Count > 0)
			{
				if ((FBarWidth == 0) && (FBarGap == 0))
				{
					// Width and gap both zero: n bars and n gaps share the height equally, so
					// FMaxX 300 with 5 bars gives 30 each.
					FBarWidth = (int)Math.Round(FMaxX / Convert.ToDouble(2 * NameList.Count));
					FBarGap = FBarWidth;
				}
				// Only the gap is set: the width fills what the gaps leave, so 300 with 5 bars and
				// a gap of 10 gives a width of 50.
				if ((FBarWidth == 0) && (FBarGap != 0))
					FBarWidth = (int)Math.Round((FMaxX - (NameList.Count * FBarGap)) / Convert.ToDouble(NameList.Count));
				if ((FBarWidth != 0) && (FBarGap == 0))
					FBarGap = (int)Math.Round((FMaxX - (NameList.Count * FBarWidth)) / Convert.ToDouble(NameList.Count));

				// Block is the vertical space left after n bars and n-1 gaps, and half of it sits
				// below bar 1 to centre the group. For example, 300 - (5*30 + 4*30) = 30, so bar 1
				// starts 15 px above the origin and later bars stack upward.
				Block = FMaxX - ((FBarWidth * NameList.Count) + (FBarGap * (NameList.Count - 1)));

				// PositiveWidth is the number of pixels to the right of the origin that hold
				// non-negative values.
				int PositiveWidth = FMaxY - FYAxisNegative;

				csNetUtilities.Units.csNetUtilities.NetFontToDelphiFont(Canvas.Font, FLabelFont);
				Canvas.Font.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FLabelColour);
				Canvas.Pen.Width = 1;

				// TextLeft starts at the left edge of the plot and moves left whenever text is
				// drawn further out.
				TextLeft = FOriginX - FYAxisNegative;
				// div is the number of horizontal pixels per value unit. A zero range gives 0 and
				// flattens every bar onto the axis. A negative top scales over the span left of
				// the origin. PositiveWidth 200 with top 100 and offset 0 gives 2.
				if (Math.Abs(FYTop - FYOffset) == 0)
					div = 0;
				else
				   if (FYTop < 0)
					div = FYAxisNegative / Math.Abs(FYTop - FYOffset);
				else
				   div = PositiveWidth / Math.Abs(FYTop - FYOffset);

				FXPixelsPerUnit = div;
				// Vertically, one value unit is one bar slot, a bar plus a gap.
				FYPixelsPerUnit = FBarWidth + FBarGap;

				// These are the vertical centres of bar 1 and bar n: bar 1 centre minus (gap +
				// width) * (n - 1).
				FFirstBarPos = Convert.ToInt32(FOriginY - Math.Round(Block / 2.0) - (Math.Round(FBarWidth / 2.0)));
				FLastBarPos = Convert.ToInt32(FOriginY - Math.Round(Block / 2.0) - (Math.Round(FBarWidth / 2.0)) - (FBarGap * (NameList.Count - 1)) - (FBarWidth * (NameList.Count - 1)));
				// These copies keep the sizes actually used, since the fields themselves are put
				// back after the loop.
				FReadYTop = FYTop; FReadYGrad = FYGrad; FReadBarGap = FBarGap; FReadBarWidth = FBarWidth;
			   // i runs from 1, so every list access uses i - 1, which is also the image-map
			   // index.
			   for (i = 1; i <= NameList.Count; i++)
				{
					//Draw Bars:
					double percentage_bar;
					// Each bar's share of the absolute total: -1 out of 4 gives 25. A zero total
					// gives 0, so nothing is divided by zero.
					if (Total != 0)
						percentage_bar = Math.Abs(SysUtils.StrToFloat((ValueList[i - 1])) * 100 / Total);
					else
						percentage_bar = 0;


					Canvas.Brush.Color = csNetUtilities.Units.csNetUtilities.StringToDelphiColour(ColourList[i - 1]);

					int subtract;
					int add;
					// Values below FYOffset run leftward. For them add moves the origin-side x one
					// pixel right; for other values subtract adds one pixel at the far end
					// instead.
					if (SysUtils.StrToFloat(ValueList[i - 1]) < FYOffset)
					{
						subtract = 0;
						add = 1;
					}
					else
					{
						add = 0;
						subtract = 1;
					}



					// In percent mode the length comes from the absolute percentage, so a negative
					// value draws the same way as its magnitude. Each bar spans from (gap + width)
					// * (i - 1) above the base up by one width.
					if (FShowPercent)
					{
						Canvas.Rectangle(FOriginX,
							Convert.ToInt32(FOriginY - Math.Round(Block / 2.0) -
							(FBarGap * (i - 1)) - (FBarWidth * (i - 1))),
							Convert.ToInt32(FOriginX + 1 + Math.Round((percentage_bar - FYOffset) * div)),
							Convert.ToInt32(FOriginY - Math.Round(Block / 2.0) -
							(FBarGap * (i - 1)) - (FBarWidth * i)));

						// The image-map area repeats the bar's rectangle exactly.
						if (FUseImageMap && FIMDataArea)
							AddRectIMArea(FOriginX,
										Convert.ToInt32(FOriginY - Math.Round(Block / 2.0) -
										(FBarGap * (i - 1)) - (FBarWidth * (i - 1))),
										Convert.ToInt32(FOriginX + 1 + Math.Round((percentage_bar - FYOffset) * div)),
										Convert.ToInt32(FOriginY - Math.Round(Block / 2.0) -
										(FBarGap * (i - 1)) - (FBarWidth * i)), i - 1);
					}
					else
					{
						Canvas.Rectangle(FOriginX + add,
							Convert.ToInt32(FOriginY - Math.Round(Block / 2.0) -
							(FBarGap * (i - 1)) - (FBarWidth * (i - 1))),
							Convert.ToInt32(FOriginX + subtract + Math.Round((SysUtils.StrToFloat(ValueList[i - 1]) - FYOffset) * div)),
							Convert.ToInt32(FOriginY - Math.Round(Block / 2.0) -
							(FBarGap * (i - 1)) - (FBarWidth * i)));

						if (FUseImageMap && FIMDataArea)
							AddRectIMArea(FOriginX + add,
										Convert.ToInt32(FOriginY - Math.Round(Block / 2.0) -
										(FBarGap * (i - 1)) - (FBarWidth * (i - 1))),
										Convert.ToInt32(FOriginX + subtract + Math.Round((SysUtils.StrToFloat(ValueList[i - 1]) - FYOffset) * div)),
										Convert.ToInt32(FOriginY - Math.Round(Block / 2.0) -
										(FBarGap * (i - 1)) - (FBarWidth * i)), i - 1);
					}

					// Value text is drawn on the plot-area colour, so it blends with the plot
					// background.
					Canvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FPlotAreaColour);
					string format = GetFormatStr();
					if (FShowBarTotal)
					{
					// A value equal to FYOffset gets no text unless FShowTotalIfZero is set; the
					// test uses the raw value even in percent mode.
					if (FShowTotalIfZero || ((SysUtils.StrToFloat(ValueList[i - 1]) - FYOffset) != 0))
					{
						if (FShowPercent)
						{
							string OutBuf = SysUtils.FormatFloat(format, percentage_bar) + "%";
							// The text starts 3 px past the bar's end and is centred on the bar:
							// the bar centre minus half the text height.
							Canvas.TextOut(
						Convert.ToInt32(FOriginX + 1 + Math.Round((percentage_bar - FYOffset) * div) + 3),
						Convert.ToInt32(FOriginY - Math.Round(Block / 2.0 + FBarGap * (i - 1) + FBarWidth * (i - 1) + FBarWidth / 2.0 + Canvas.TextHeight(NameList[i - 1]) / 2.0)),
						OutBuf);
						}
						else
						{
						// For a leftward bar the text is right-aligned 3 px beyond the bar's end.
						// It can pass the plot edge, so TextLeft is lowered to match.
						if (SysUtils.StrToFloat(ValueList[i - 1]) < FYOffset)
						{
							string OutBuf = OutStr(SysUtils.FormatFloat(format, SysUtils.StrToFloat(ValueList[i - 1])));
							Canvas.TextOut(
							Convert.ToInt32(FOriginX + 1 + Math.Round((SysUtils.StrToFloat(ValueList[i - 1]) - FYOffset) * div) - (Canvas.TextWidth(OutBuf)) - 3),
							Convert.ToInt32(FOriginY - Math.Round(Block / 2.0 + FBarGap * (i - 1) + FBarWidth * (i - 1) + FBarWidth / 2.0 + Canvas.TextHeight(NameList[i - 1]) / 2.0)),
							OutBuf);

							if (TextLeft > FOriginX + 1 + Math.Round((SysUtils.StrToFloat(ValueList[i - 1]) - FYOffset) * div) - Canvas.TextWidth(OutBuf) - 3)
								TextLeft = Convert.ToInt32(FOriginX + 1 + Math.Round((SysUtils.StrToFloat(ValueList[i - 1]) - FYOffset) * div) - Canvas.TextWidth(OutBuf) - 3);
						}
						else
						{
							string OutBuf = OutStr(SysUtils.FormatFloat(format, SysUtils.StrToFloat(ValueList[i - 1])));

							Canvas.TextOut(
							Convert.ToInt32(FOriginX + 1 + Math.Round((SysUtils.StrToFloat(ValueList[i - 1]) - FYOffset) * div) + 3),
							Convert.ToInt32(FOriginY - Math.Round(Block / 2.0 + FBarGap * (i - 1) + FBarWidth * (i - 1) + FBarWidth / 2.0 + Canvas.TextHeight(NameList[i - 1]) / 2.0)),
							OutBuf);
						}
						}
					}
					}
					// The label style is saved here and restored after each bar, so a transparent
					// label setting does not leak into the next bar's fill.
					Canvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FLabelBGColour);
					TBrushStyle SaveStyle = Canvas.Brush.Style;
					if (FLabelTransparent)
						Canvas.Brush.Style = TBrushStyle.bsClear;
					if (FShowLabel)
					{
						// A name sits on the side of the axis away from its bar: 3 px right of the
						// axis for leftward bars, ending 3 px left of it otherwise.
						if (SysUtils.StrToFloat(ValueList[i - 1]) < FYOffset)
						{
							Canvas.TextOut(
							FOriginX + 3,
							Convert.ToInt32(FOriginY - Math.Round(Block / 2.0 + FBarGap * (i - 1) + FBarWidth * (i - 1) + FBarWidth / 2.0 + Canvas.TextHeight(NameList[i - 1]) / 2.0)),
							NameList[i - 1]);

							// The image-map area is the label's box: its text width, reaching half
							// a text height each side of the bar centre.
							if (FUseImageMap && FIMLabel)
								AddRectIMArea(
							FOriginX + 3,
							Convert.ToInt32(FOriginY - Math.Round(Block / 2.0 + FBarGap * (i - 1) + FBarWidth * (i - 1) + FBarWidth / 2.0 + Canvas.TextHeight(NameList[i - 1]) / 2.0)),
							FOriginX + 3 + Canvas.TextWidth(NameList[i - 1]),
							Convert.ToInt32(FOriginY - Math.Round(Block / 2.0 + FBarGap * (i - 1) + FBarWidth * (i - 1) + FBarWidth / 2.0 - Canvas.TextHeight(NameList[i - 1]) / 2.0)), i - 1);
						}
						else
						{
							Canvas.TextOut(
							FOriginX - 3 - Canvas.TextWidth(NameList[i - 1]),
							Convert.ToInt32(FOriginY - Math.Round(Block / 2.0 + FBarGap * (i - 1) + FBarWidth * (i - 1) + FBarWidth / 2.0 + Canvas.TextHeight(NameList[i - 1]) / 2.0)),
							NameList[i - 1]);

							if (FUseImageMap && FIMLabel)
								AddRectIMArea(
							FOriginX - 3 - Canvas.TextWidth(NameList[i - 1]),
							Convert.ToInt32(FOriginY - Math.Round(Block / 2.0 + FBarGap * (i - 1) + FBarWidth * (i - 1) + FBarWidth / 2.0 + Canvas.TextHeight(NameList[i - 1]) / 2.0)),
							FOriginX - 3,
							Convert.ToInt32(FOriginY - Math.Round(Block / 2.0 + FBarGap * (i - 1) + FBarWidth * (i - 1) + FBarWidth / 2.0 - Canvas.TextHeight(NameList[i - 1]) / 2.0)), i - 1);

							// Only names on the left can push the text edge out, so only this
							// branch updates TextLeft.
							if (TextLeft > FOriginX - 3 - Canvas.TextWidth(NameList[i - 1]))
								TextLeft = FOriginX - 3 - Canvas.TextWidth(NameList[i - 1]);
						}
					}

					Canvas.Brush.Style = SaveStyle;
				}
				// Putting the fields back means auto-sized values are computed afresh on the next
				// draw instead of being reused.
				FBarGap = BarGap; FBarWidth = BarWidth;
				FYTop = YTop; FYGrad = YGrad;
			}
		}

		internal void DrawAxisText(TGraphType GraphType)
		{
			TCanvas Canvas = FBitmap.Canvas;

			csNetUtilities.Units.csNetUtilities.NetFontToDelphiFont(Canvas.Font, FAxisTextFont);
			Canvas.Font.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FAxisTextColour);
			Canvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FAxisTextBGColour);
			TBrushStyle saveStyle = Canvas.Brush.Style;
			if (FAxisTextTransparent)
				Canvas.Brush.Style = TBrushStyle.bsClear;

			// When the plot border is drawn, the bottom text moves down one pixel.
			if (FShowPlotBorder)
				TextBottom = TextBottom + 1;

			// For vertical graph types the bottom title is FXAxisText, centred over FMaxX. For
			// other types it is FYAxisText, centred over FMaxY and set below the origin by the
			// font height plus the tick size.
			switch (GraphType)
			{
				case TGraphType.gtVBar:
				case TGraphType.gtLine:
				case TGraphType.gtVStackedBar:
					Canvas.TextOut(Convert.ToInt32(FOriginX + Math.Round((FMaxX - Canvas.TextWidth(FXAxisText)) / 2.0) - FXAxisNegative), 3 + TextBottom, FXAxisText);
					break;
				default:
					Canvas.TextOut(Convert.ToInt32(FOriginX + Math.Round((FMaxY - Canvas.TextWidth(FYAxisText)) / 2.0) - FYAxisNegative), FOriginY +
					3 + Math.Abs(Canvas.Font.Height) + TextBottom + FXMarkSize, FYAxisText);
					break;
			}

			// Orientation counts tenths of a degree, so 900 turns the text to run upward. It is
			// placed the text height plus 5 px left of TextLeft, so TextLeft must already include
			// the leftmost label.
			Canvas.Font.Orientation = 900;
			Canvas.Font.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FAxisTextColour);
			switch (GraphType)
			{
				case TGraphType.gtVBar:
				case TGraphType.gtLine:
				case TGraphType.gtVStackedBar:
					Canvas.TextOut(TextLeft - Canvas.TextHeight(FYAxisText) - 5, Convert.ToInt32(FOriginY - Math.Round((FMaxY - Canvas.TextWidth(FYAxisText)) / 2.0) + FYAxisNegative), FYAxisText);
					break;
				default:
					Canvas.TextOut(TextLeft - Canvas.TextHeight(FXAxisText) - 5, Convert.ToInt32(FOriginY - Math.Round((FMaxX - Canvas.TextWidth(FXAxisText)) / 2.0) + FXAxisNegative), FXAxisText);
					break;
			}
			// Restore the brush style that was changed for transparent axis text.
			Canvas.Brush.Style = saveStyle;
		}

		internal void DrawYAxis(TGraphType GraphType)
        {
			long MaxVal;

			// Vertical bars use the largest bar value, or the largest line value if that is higher
			// and lines are shown. Stacked bars also switch off percent labels. Any other type
			// starts from 0.
			switch (GraphType)
			{
				case TGraphType.gtVBar:
					MaxVal = GetMaxBValue();
					if (FShowLinesWithBars && (LColourList.Count > 0))
                    {
						long i64Val = GetMaxYValue();
						if (i64Val > MaxVal)
							MaxVal = i64Val;
					}
					break;
				case TGraphType.gtLine:
					MaxVal = GetMaxYValue(); break;
				case TGraphType.gtVStackedBar:
					MaxVal = GetMaxStackedValue();
					FShowPercent = false;
					break;
				default:
					MaxVal = 0; break;
			}

			if (FShowGrid)
				DrawGrid(GraphType);

		   	ushort YMaxPixel;

			// YMaxPixel is the axis height above the origin.
			YMaxPixel = (ushort)(FMaxY - FYAxisNegative);

			int i;
			TCanvas Canvas = FBitmap.Canvas;
			double lineYPixels;
			string format;
		  	string OutBuf;

			//Font Properties
			csNetUtilities.Units.csNetUtilities.NetFontToDelphiFont(Canvas.Font, FLabelFont);
			Canvas.Font.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FLabelColour);

			Canvas.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FGraphPen);
			Canvas.Pen.Width = 1;
			Canvas.Pen.Style = TPenStyle.psSolid;

			// Handle Background Properties
			Canvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FBGColour);

			// An offset at or above a fixed top is reset to 0. A missing top or gradation is then
			// filled in by CalcTop from MaxVal and the pixel height.
			if (FYTop != 0 && FYOffset >= FYTop)
				FYOffset = 0;
			if (FYTop == 0 || FYGrad == 0)
				CalcTop(ref FYGrad, ref FYTop, ref FYOffset, MaxVal, YMaxPixel);
			lineYPixels = 0;
			YLinePX = 1;
			// lineYPixels is the pixels per gradation and YLinePX the pixels per unit. With 200
			// px, top 100, offset 0 and gradation 20, that gives 40 and 2. When MaxVal is at most
			// 0 and there is space below the origin, that negative span is used for the scale
			// instead.
			if(MaxVal > 0 || FYAxisNegative == 0)
			{
				if (FYTop - FYOffset != 0)
				{
				lineYPixels = YMaxPixel * (FYGrad / Math.Abs((FYTop - FYOffset)));
				YLinePX = YMaxPixel / Math.Abs((FYTop - FYOffset));
				}
			}
			else
			{
				if (Math.Abs((FYTop - FYOffset)) != 0)
				{
				lineYPixels = FYAxisNegative * (FYGrad / Math.Abs((FYTop - FYOffset)));
				YLinePX = FYAxisNegative / Math.Abs((FYTop - FYOffset));
				}
			}

			Canvas.PenPos = Borland.Vcl.Units.Types.Point(FOriginX, FOriginY - YMaxPixel);  
			// The axis runs from the top pixel down through the negative area; the +1 reaches its
			// last pixel.
			Canvas.LineTo(FOriginX, FOriginY + FYAxisNegative + 1);
			format = GetYFormatStr();
			TextLeft = FOriginX - FXAxisNegative;
			if (FXAxisNegative > 0 && FShowNumbers)
				TextLeft = TextLeft - Math.Abs(Canvas.Font.Height)/2;

			// Now Calculate Upward-Pointing Ticks
			for (i = 1; i <= Convert.ToInt32(Math.Round(Math.Abs(FYTop - FYOffset)/FYGrad)); i++)
			{
				if(this.UseYAxisDates) OutBuf = GetDateTimeString(FYGrad*i+FYOffset);
				else OutBuf = SysUtils.FormatFloat(format, FYGrad*i + FYOffset);
				string outstr = OutYStr(OutBuf);

				double decPlaces = Math.Abs(FDecimals) + 1;
				double decMult = Math.Pow(10, decPlaces);
				double firstDec = Math.Abs(Decimals) + 1;
				double firstMult = Math.Pow(10, firstDec);
				// Both sides are scaled by a power of ten taken from the decimals settings and
				// rounded before comparing, so a tiny floating-point error does not add a tick
				// past the top. Ticks that would land above the axis also end the loop.
				if (Math.Round((FYGrad*i + FYOffset) * decMult) > Math.Round(Math.Abs(FYTop) * firstMult) ||
					Math.Round(i*lineYPixels) > YMaxPixel)
					break;

				if(FXAxisNegative > 0)
					Canvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FPlotAreaColour);
				else
					Canvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FBGColour);
				  
				Canvas.PenPos = Borland.Vcl.Units.Types.Point(FOriginX - FYMarkSize, Convert.ToInt32(FOriginY - Math.Round(i*lineYPixels)));
				Canvas.LineTo(FOriginX, Convert.ToInt32(FOriginY - Math.Round(i*lineYPixels)));
				Canvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FLabelBGColour);
				if (FLabelTransparent)
					Canvas.Brush.Style = TBrushStyle.bsClear;
				else
					Canvas.Brush.Style = TBrushStyle.bsSolid;

				// Labels are right-aligned FYMarkSize + 2 px left of the axis and centred on their
				// tick. Percent mode appends "%", and FUseYAxisLabels passes the text through
				// GetYLabel. Each label can lower TextLeft.
				if (FShowNumbers)
				{
					if (FShowPercent)
					{
						Canvas.TextOut(FOriginX-(FYMarkSize+2)-Canvas.TextWidth(OutBuf+"%"), Convert.ToInt32(FOriginY - Math.Round(i*lineYPixels) - Math.Round(Math.Abs(Canvas.Font.Height)/2.0)), OutBuf+"%");
						if (TextLeft > FOriginX-(FYMarkSize+2)-Canvas.TextWidth(OutBuf+"%"))
							TextLeft = FOriginX-(FYMarkSize+2)-Canvas.TextWidth(OutBuf+"%");
					}
					else
					{
						if(!this.FUseYAxisLabels)
						{
							Canvas.TextOut(FOriginX-(FYMarkSize+2)-Canvas.TextWidth(outstr), Convert.ToInt32(FOriginY - Math.Round(i*lineYPixels) - Math.Round(Math.Abs(Canvas.Font.Height)/2.0)), outstr);
							if (TextLeft > FOriginX-(FYMarkSize+2)-Canvas.TextWidth(outstr))
								TextLeft = FOriginX-(FYMarkSize+2)-Canvas.TextWidth(outstr);
						}
						else
						{
							Canvas.TextOut(FOriginX-(FYMarkSize+2)-Canvas.TextWidth(GetYLabel(OutBuf)), Convert.ToInt32(FOriginY - Math.Round(i*lineYPixels) - Math.Round(Math.Abs(Canvas.Font.Height)/2.0)), GetYLabel(OutBuf));
							if (TextLeft > FOriginX-(FYMarkSize+2)-Canvas.TextWidth(GetYLabel(OutBuf)))
								TextLeft = FOriginX-(FYMarkSize+2)-Canvas.TextWidth(GetYLabel(OutBuf));
						}
					}
				}
			}

			// Now down-pointing ticks
			for (i = 1; lineYPixels > 0; i++)
			{
				if (Math.Round(i*lineYPixels) > FYAxisNegative)
					break;

				if(FXAxisNegative >0)
					Canvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FPlotAreaColour);
				else
					Canvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FBGColour);

				Canvas.PenPos = Borland.Vcl.Units.Types.Point(FOriginX - FYMarkSize, Convert.ToInt32(FOriginY + Math.Round(i*lineYPixels)));
				if(UseYAxisDates) OutBuf = GetDateTimeString((-1) * (FYGrad*i)+FYOffset);
				else OutBuf = SysUtils.FormatFloat(format, (-1) * (FYGrad*i) + FYOffset);
				string outstr = OutYStr(OutBuf);
				Canvas.LineTo(FOriginX,  Convert.ToInt32(FOriginY + Math.Round(i*lineYPixels)) );
				if (FShowNumbers)
				{
					if (FShowPercent)
					{
						Canvas.TextOut(FOriginX-(FYMarkSize+2)-Canvas.TextWidth(OutBuf+"%"), Convert.ToInt32(FOriginY + Math.Round(i*lineYPixels) - Math.Round(Math.Abs(Canvas.Font.Height)/2.0)), OutBuf+"%");
						if (TextLeft > FOriginX-(FYMarkSize+2)-Canvas.TextWidth(OutBuf+"%"))
							TextLeft = FOriginX-(FYMarkSize+2)-Canvas.TextWidth(OutBuf+"%");
					}
					else
					{
						if(!this.FUseYAxisLabels)
						{
							Canvas.TextOut(FOriginX-(FYMarkSize+2)-Canvas.TextWidth(outstr), Convert.ToInt32(FOriginY + Math.Round(i*lineYPixels) - Math.Round(Math.Abs(Canvas.Font.Height)/2.0)), outstr);
							if (TextLeft > FOriginX-(FYMarkSize+2)-Canvas.TextWidth(outstr))
								TextLeft = FOriginX-(FYMarkSize+2)-Canvas.TextWidth(outstr);
						}
						else
						{
							Canvas.TextOut(FOriginX-(FYMarkSize+2)-Canvas.TextWidth(GetYLabel(OutBuf)), Convert.ToInt32(FOriginY + Math.Round(i*lineYPixels) - Math.Round(Math.Abs(Canvas.Font.Height)/2.0)), GetYLabel(OutBuf));
							if (TextLeft > FOriginX-(FYMarkSize+2)-Canvas.TextWidth(GetYLabel(OutBuf)))
								TextLeft = FOriginX-(FYMarkSize+2)-Canvas.TextWidth(GetYLabel(OutBuf));
						}
					}
				}
			}
			// The origin label is drawn only when nothing lies below the origin. In percent mode
			// it is the literal "0%" whatever the offset. With Y labels, the offset is formatted
			// in general format to 15 digits before lookup, not with the axis format.
			if (FXAxisNegative == 0 && FShowNumbers)
			{
				if(UseYAxisDates) OutBuf = OutYStr(GetDateTimeString(FYOffset));
				else OutBuf = OutYStr(SysUtils.FormatFloat(format, FYOffset));
				if (FShowPercent)
				   Canvas.TextOut(FOriginX-(FYMarkSize+2)-Canvas.TextWidth("0%"), Convert.ToInt32(FOriginY-Math.Round(Math.Abs(Canvas.Font.Height)/2.0)),"0%");
				else
				{
				   if(!this.FUseYAxisLabels)
					 Canvas.TextOut(FOriginX-(FYMarkSize+2)-Canvas.TextWidth(OutBuf), Convert.ToInt32(FOriginY-Math.Round(Math.Abs(Canvas.Font.Height)/2.0)), OutBuf);
				   else
				   {
					 Canvas.TextOut(FOriginX-(FYMarkSize+2)-Canvas.TextWidth(GetYLabel(SysUtils.FloatToStrF(FYOffset, TFloatFormat.ffGeneral, 15, 0))), Convert.ToInt32(FOriginY-Math.Round(Math.Abs(Canvas.Font.Height)/2.0)), GetYLabel(SysUtils.FloatToStrF(FYOffset, TFloatFormat.ffGeneral, 15, 0)));
				   }
				}
			}
		}
	}
}
