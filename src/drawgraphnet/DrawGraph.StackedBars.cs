namespace drawgraphnet
{
	using System;
	using System.Runtime.CompilerServices;
	using Borland.Delphi;
	using System.Drawing;
	using csNetUtilities;
	using Borland.Vcl;
	using System.Web;
	using Borland.Vcl.Units;
	using Math = System.Math;

	public partial class DrawGraph : IDisposable
	{
		/// <summary>
		/// Guards every derived ratio and running total. A NaN or infinite result, for example from
		/// a division by zero, raises OverflowException instead of reaching the integer pixel
		/// maths.
		/// </summary>
		private static double CheckFloat(double value)
		{
			if (double.IsNaN(value) || double.IsInfinity(value))
			{
				throw new OverflowException();
			}
			return value;
		}


		/// <summary>
		/// Draws the vertical stacked bar chart onto FBitmap. Bar width and gap may be sized
		/// automatically for this draw only; the configured values are restored at its end, even
		/// when no bars are drawn.
		/// </summary>
		internal void DrawVStackedBar()
		{
			//              THIS METHOD DRAWS A STACKED BAR CHART WITH VERTICAL BARS
			int K;
			double TotalVal = 0;
			double _Value = 0;
			int I;
			tagLOGFONT LR = default(tagLOGFONT);
			int LabelLeft;
			int LabelTop;
			uint FontHandle;
			string S;
			byte TextRight = 0;
			byte TextTop = 0;
			double FRatio;
			int OldBarGap;
			int OldBarWidth;
			double OldYGrad;
			double OldYTop;
			TBrushStyle OldBrushStyle;

			int BarSpace;


			// Saved now because a zero width or gap is replaced by an auto-sized value below.
			// Putting them back afterwards keeps zero meaning "auto" on the next draw.
			OldBarGap = FBarGap;
			OldBarWidth = FBarWidth;
			OldYGrad = FYGrad;
			OldYTop = FYTop;

			TCanvas FCanvas = FBitmap.Canvas;
			FCanvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FBGColour);
			FCanvas.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FBGColour);
			FCanvas.Rectangle(0, 0, FWidth, FHeight);

			FCanvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FPlotAreaColour);
			FCanvas.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FPlotAreaColour);
			// Plot area spans FMaxY pixels vertically, of which FYAxisNegative lie below the
			// origin.
			FCanvas.Rectangle(FOriginX, FOriginY - (FMaxY - FYAxisNegative), FOriginX + FMaxX, FOriginY + FYAxisNegative + 1);

			FCanvas.Pen.Width = 1;
			DrawYAxis(TGraphType.gtVStackedBar);
			// Remembered so the brush style can be reset after labels switch it between clear and
			// solid.
			OldBrushStyle = FCanvas.Brush.Style;

			if (FShowPlotBorder)
			{
				FCanvas.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FGraphPen);
				FCanvas.Brush.Style = TBrushStyle.bsClear;
				FCanvas.Rectangle(FOriginX, FOriginY - (FMaxY - FYAxisNegative), FOriginX + FMaxX, FOriginY + FYAxisNegative + 1);
			}

			//lets draw a line from the scale 0 to the end
			FCanvas.PenPos = Borland.Vcl.Units.Types.Point(FOriginX, FOriginY);
			FCanvas.LineTo(FOriginX + FMaxX, FOriginY);

			// TextBottom tracks the lowest pixel used under the plot and is pushed down as labels
			// are drawn.
			TextBottom = FOriginY + FYAxisNegative;
			// Horizontal one very close to bottom;
			if (StackedGroupList.Count != 0)
			{
				if (FBarWidth == 0 && FBarGap == 0)
				{
					// if both bar width and gap are 0 then we will draw the max bars we can fit in the space
					FBarWidth = (int)csNetUtilities.Units.csNetUtilities.RoundUpDown(CheckFloat((double)FMaxX / (2 * StackedGroupList.Count)), false);
					FBarGap = FBarWidth;
					//if the barwidth goes into FMaxX with remainder then increase FBarwidth by 1
					if (FBarGap * (StackedGroupList.Count - 1) + (FBarWidth + 1) * StackedGroupList.Count <= FMaxX)
					{
						FBarWidth = FBarWidth + 1;
					}
					//now if there is a remainder we will do nothing and it will sit in the middle Left and Right.
				}

				if (FBarWidth == 0 && FBarGap != 0)
				{
					// if the barwidth is 0 then we will move the gap out so as to make the graph look nice
					FBarWidth = (int)csNetUtilities.Units.csNetUtilities.RoundUpDown(CheckFloat((double)(FMaxX - (StackedGroupList.Count * FBarGap)) / StackedGroupList.Count), false);
				}
				if (FBarWidth != 0 && FBarGap == 0)
				{
					// if the bargap is 0 then we will recalculate what it should be to get everything in order.
					FBarGap = (int)csNetUtilities.Units.csNetUtilities.RoundUpDown(CheckFloat((double)(FMaxX - (StackedGroupList.Count * FBarWidth)) / StackedGroupList.Count), false);
				}

				// Leftover pixels after all bars and inner gaps. Half goes before the first bar,
				// so the bars sit centred. For example, 400 - (41*5 + 40*4) = 35, giving a left
				// margin of Math.Round(17.5) = 18.
				BarSpace = FMaxX - ((FBarWidth) * StackedGroupList.Count + (FBarGap) * (StackedGroupList.Count - 1));
				if ((FYAxisNegative > 0) && (FShowNumbers))
				{
					// Negative values put numbers below the origin, so the bottom text line drops
					// by half a font height.
					TextBottom = TextBottom + Math.Abs(FCanvas.Font.Height) / 2;
				}
				var Diff = FMaxY - (FYAxisNegative);
				// TextRight = 1 moves each segment's lower edge one pixel down. This closes the
				// gap left because GDI Rectangle does not paint its last row.
				TextRight = 1;
				TextTop = 0;
				if (FYTop > 0f)
				{
					// Pixels per value unit. For example, Diff = 200 and FYTop = 50 gives 4 pixels
					// per unit.
					FRatio = CheckFloat(Diff / FYTop);

					// The scale and bar positions are stored so that pixel positions can be turned
					// back into values later. In this chart the X unit is one bar pitch, width
					// plus gap.
					FYPixelsPerUnit = FRatio;
					FXPixelsPerUnit = FBarWidth + FBarGap;
					// Centre of the first bar. FLastBarPos is the same point moved on by Count - 1
					// pitches.
					FFirstBarPos = (int)(Math.Round((BarSpace / 2d)) + FOriginX + Math.Round(FBarWidth / 2d));
					FLastBarPos = (int)(Math.Round((BarSpace / 2d)) + FOriginX + Math.Round(FBarWidth / 2d) + FBarGap * (StackedGroupList.Count - 1) + FBarWidth * (StackedGroupList.Count - 1));
					FReadYTop = FYTop;
					FReadYGrad = FYGrad;
					FReadBarGap = FBarGap;
					FReadBarWidth = FBarWidth;
					for (K = 0; K < StackedGroupList.Count; K++)
					{
						//for each GroupName
						TotalVal = 0;
						_Value = 0;
						for (I = 0; I < StackedValueList.Count; I++)
						{
							// Run through the entire List & if the Name is correct then draw it :)
							if (StackedNameList.get_Names(I) == StackedGroupList.get_Strings(K))
							{
								// The previous segment's value is added before the new one is
								// read. TotalVal is therefore this segment's base, and TotalVal +
								// _Value is its top. After the loop, TotalVal + _Value is the full
								// bar total.
								TotalVal = CheckFloat(TotalVal + _Value);
								// Items belong to group K only when their StackedNameList entry
								// equals the group name exactly. Items matching no group are never
								// drawn.
								_Value = SysUtils.StrToFloat(StackedValueList.get_Strings(I));

								FCanvas.Brush.Color = csNetUtilities.Units.csNetUtilities.StringToDelphiColour(StackedColourList.get_Strings(I));
								FCanvas.Rectangle((int)(Math.Round((BarSpace / 2d)) + (FBarGap * K) + FBarWidth * K + FOriginX), FOriginY + TextRight - (int)(Math.Round(TotalVal * FRatio)), (int)(Math.Round((BarSpace / 2d)) + (FBarGap * K) + FBarWidth * (K + 1) + FOriginX), FOriginY - (int)(Math.Round((TotalVal + _Value) * FRatio)) + TextTop);
								//If we are using the image map then we want to store the areas of this bar in the ImageMapString
								if ((FUseImageMap) && (FIMDataArea))
								{
									// Unlike the drawn rectangle, the image-map area always starts
									// at the origin. Each area therefore covers the whole stack up
									// to this segment's top and is tagged with item index I.
									AddRectIMArea((int)(Math.Round((BarSpace / 2d)) + (FBarGap * K) + FBarWidth * K + FOriginX), FOriginY + TextRight, (int)(Math.Round((BarSpace / 2d)) + (FBarGap * K) + FBarWidth * (K + 1) + FOriginX), FOriginY - (int)(Math.Round((TotalVal + _Value) * FRatio)) + TextTop, I);
								}
								// Zero-valued segments get no value text, since they have no
								// height to hold it.
								if ((FShowStackedValue) && _Value != 0f)
								{
									csNetUtilities.Units.csNetUtilities.NetFontToDelphiFont(FCanvas.Font, FStackedTextFont);
									FCanvas.Font.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FStackedTextColour);
									if (FStackedTextTransparent)
									{
										FCanvas.Brush.Style = TBrushStyle.bsClear;
									}
									else
									{
										FCanvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FStackedTextBGColour);
										FCanvas.Brush.Style = TBrushStyle.bsSolid;
									}
									LabelLeft = (int)(Math.Round((BarSpace / 2d)) + (FBarGap * K) + FBarWidth * K + FOriginX);
									if (FStackedTextAlign == TStackedTextAlign.stCentreV || FStackedTextAlign == TStackedTextAlign.stLeftV || FStackedTextAlign == TStackedTextAlign.stRightV)
									{

										// The label is rotated 90 degrees, so TextOut starts at
										// the bottom of the text. Adding the text width to the
										// segment's top + bottom before halving centres the
										// rotated string vertically on the segment.
										LabelTop = (FOriginY + TextRight - (int)Math.Round(TotalVal * FRatio) + (FOriginY - (int)(Math.Round((TotalVal + _Value) * FRatio)) + TextTop) + FCanvas.TextWidth(StackedValueList.get_Strings(I))) / 2;
										switch (FStackedTextAlign)
										{
											case TStackedTextAlign.stCentreV:
												// After rotation the text height runs horizontally,
												// so it is the height, not the width, that centres
												// the label across the bar.
												LabelLeft = (int)((Math.Round((BarSpace / 2d)) + (FBarGap * K) + FBarWidth * (K + 1) + FOriginX + (Math.Round((BarSpace / 2d)) + (FBarGap * K) + FBarWidth * K + FOriginX) - FCanvas.TextHeight(StackedValueList.get_Strings(I))) / 2);
												break;
											case TStackedTextAlign.stLeftV:
												LabelLeft = (int)(Math.Round((BarSpace / 2d)) + (FBarGap * K) + FBarWidth * K + FOriginX - FCanvas.TextHeight(StackedValueList.get_Strings(I)) - 2);
												break;
											case TStackedTextAlign.stRightV:
												LabelLeft = (int)(Math.Round((BarSpace / 2d)) + (FBarGap * K) + FBarWidth * (K + 1) + FOriginX + 3);
												break;
										}
										LR.lfHeight = FCanvas.Font.Height;
										// Escapement and orientation are in tenths of a degree, so
										// 900 makes text run upward at 90 degrees.
										LR.lfEscapement = 900;
										LR.lfOrientation = 900;
										// Font.Style is tested as a bit set, one bit per
										// TFontStyle member, so that bold, italic, underline and
										// strike-out carry over to the rotated font.
										if (((byte)FCanvas.Font.Style & (1 << (int)TFontStyle.fsBold)) != 0)
										{
											LR.lfWeight = 700;
										}
										else
										{
											LR.lfWeight = 400;
										}
										if (((byte)FCanvas.Font.Style & (1 << (int)TFontStyle.fsItalic)) != 0)
										{
											LR.lfItalic = 1;
										}
										else
										{
											LR.lfItalic = 0;
										}
										if (((byte)FCanvas.Font.Style & (1 << (int)TFontStyle.fsUnderline)) != 0)
										{
											LR.lfUnderline = 1;
										}
										else
										{
											LR.lfUnderline = 0;
										}
										if (((byte)FCanvas.Font.Style & (1 << (int)TFontStyle.fsStrikeOut)) != 0)
										{
											LR.lfStrikeOut = 1;
										}
										else
										{
											LR.lfStrikeOut = 0;
										}
										LR.lfFaceName = FCanvas.Font.Name;
										// This GDI font is created for one TextOut only and
										// deleted in finally even if drawing throws, so no handle
										// is held past this label.
										FontHandle = Windows.CreateFontIndirect(ref LR);
										try
										{
											FCanvas.Font.Handle = FontHandle;
											FCanvas.Font.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FStackedTextColour);
											FCanvas.TextOut(LabelLeft, LabelTop, StackedValueList.get_Strings(I));
										}
										finally
										{
											Windows.DeleteObject(FontHandle);
										}
									}
									else
									{
										// Horizontal value text is centred vertically between the
										// segment's base and top.
										LabelTop = (FOriginY + TextRight - (int)Math.Round(TotalVal * FRatio) + (FOriginY - (int)(Math.Round((TotalVal + _Value) * FRatio)) + TextTop) - FCanvas.TextHeight(StackedValueList.get_Strings(I))) / 2;
										switch (FStackedTextAlign)
										{
											case TStackedTextAlign.stCentreH:
												LabelLeft = (int)((Math.Round((BarSpace / 2d)) + (FBarGap * K) + FBarWidth * (K + 1) + FOriginX + (Math.Round((BarSpace / 2d)) + (FBarGap * K) + FBarWidth * K + FOriginX) - FCanvas.TextWidth(StackedValueList.get_Strings(I))) / 2);
												break;
											case TStackedTextAlign.stLeftH:
												LabelLeft = (int)(Math.Round((BarSpace / 2d)) + (FBarGap * K) + FBarWidth * K + FOriginX - FCanvas.TextWidth(StackedValueList.get_Strings(I)) - 2);
												break;
											case TStackedTextAlign.stRightH:
												LabelLeft = (int)(Math.Round((BarSpace / 2d)) + (FBarGap * K) + FBarWidth * (K + 1) + FOriginX + 3);
												break;
										}
										FCanvas.TextOut(LabelLeft, LabelTop, StackedValueList.get_Strings(I));
									}
								}
							}
						}
						//add the bar for this Value
						FCanvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FLabelBGColour);
						csNetUtilities.Units.csNetUtilities.NetFontToDelphiFont(FCanvas.Font, FLabelFont);
						FCanvas.Font.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FLabelColour);
						if (FLabelTransparent)
						{
							FCanvas.Brush.Style = TBrushStyle.bsClear;
						}
						else
						{
							FCanvas.Brush.Style = TBrushStyle.bsSolid;
						}
						if (FShowLabel)
						{
							if (!FLabelVertical)
							{
								// Group label centred under the bar, 3 pixels below the axis line.
								FCanvas.TextOut((int)Math.Round(BarSpace / 2d + (FBarGap * K) + FBarWidth * K + FOriginX + FBarWidth / 2d - FCanvas.TextWidth(StackedGroupList.get_Strings(K)) / 2d), FOriginY + 3, csNetUtilities.Units.csNetUtilities.GetListValue(StackedGroupList, K));
								if (TextBottom < FOriginY + Math.Abs(FCanvas.Font.Height) + 3)
								{
									TextBottom = FOriginY + Math.Abs(FCanvas.Font.Height) + 3;
								}
							}
							else
							{
								LR.lfHeight = FCanvas.Font.Height;
								LR.lfEscapement = 900;
								LR.lfOrientation = 900;
								if (((byte)FCanvas.Font.Style & (1 << (int)TFontStyle.fsBold)) != 0)
								{
									LR.lfWeight = 700;
								}
								else
								{
									LR.lfWeight = 400;
								}
								if (((byte)FCanvas.Font.Style & (1 << (int)TFontStyle.fsItalic)) != 0)
								{
									LR.lfItalic = 1;
								}
								else
								{
									LR.lfItalic = 0;
								}
								if (((byte)FCanvas.Font.Style & (1 << (int)TFontStyle.fsUnderline)) != 0)
								{
									LR.lfUnderline = 1;
								}
								else
								{
									LR.lfUnderline = 0;
								}
								if (((byte)FCanvas.Font.Style & (1 << (int)TFontStyle.fsStrikeOut)) != 0)
								{
									LR.lfStrikeOut = 1;
								}
								else
								{
									LR.lfStrikeOut = 0;
								}
								LR.lfFaceName = FCanvas.Font.Name;
								FontHandle = Windows.CreateFontIndirect(ref LR);
								try
								{
									FCanvas.Font.Handle = FontHandle;
									FCanvas.Font.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FLabelColour);
									// For vertical group labels the start point is the label's
									// bottom, 3 pixels below the axis plus the text width, so the
									// text reads upward and ends near the axis.
									FCanvas.TextOut((int)Math.Round(BarSpace / 2d + (FBarGap * K) + FBarWidth * K + FOriginX + FBarWidth / 2d - FCanvas.TextHeight(StackedGroupList.get_Strings(K)) / 2d), FOriginY + 3 + FCanvas.TextWidth(StackedGroupList.get_Strings(K)), StackedGroupList.get_Strings(K));
									if (TextBottom < FOriginY + 3 + FCanvas.TextWidth(StackedGroupList.get_Strings(K)))
									{
										TextBottom = FOriginY + 3 + FCanvas.TextWidth(StackedGroupList.get_Strings(K));
									}
								}
								finally
								{
									Windows.DeleteObject(FontHandle);
								}
								// The canvas font still refers to the deleted rotated handle, so
								// it is rebuilt from FLabelFont before any further text.
								csNetUtilities.Units.csNetUtilities.NetFontToDelphiFont(FCanvas.Font, FLabelFont);
								FCanvas.Font.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FLabelColour);
							}
						}
						FCanvas.Brush.Style = OldBrushStyle;
						FCanvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FPlotAreaColour);
						S = GetFormatStr();
						if (FShowBarTotal)
						{
							// The total is drawn just above the top of the stack. With
							// FShowTotalIfZero off, empty or zero-sum bars get no total.
							if ((FShowTotalIfZero) || (CheckFloat(TotalVal + _Value) != 0f))
							{
								FCanvas.TextOut((int)Math.Round(BarSpace / 2d + (FBarGap * K) + FBarWidth * K + FOriginX + FBarWidth / 2d - FCanvas.TextWidth(OutStr(SysUtils.FormatFloat(S, CheckFloat(TotalVal + _Value)))) / 2d), FOriginY - (int)Math.Round((TotalVal + _Value) * FRatio) - 1 - FCanvas.TextHeight("X"), OutStr(SysUtils.FormatFloat(S, CheckFloat(TotalVal + _Value))));
							}
						}
					} //end of each namelist ie DrawBar for StackedValueList[K] which shows all items with that name.
				}
				FBarGap = OldBarGap;
				FBarWidth = OldBarWidth;
				FYGrad = OldYGrad;
				FYTop = OldYTop;
			}
		}


		/// <summary>
		/// Draws the horizontal stacked bar chart. Bars are stacked upward from FOriginY, FMaxX is
		/// the vertical length shared between bars, and FMaxY is the value axis running right.
		/// </summary>
		internal void DrawHStackedBar()
		{
			int K;
			double TotalVal = 0;
			double _Value = 0;
			int I;
			int LabelLeft;
			int LabelTop;
			string S;
			byte TextRight = 0;
			byte TextTop = 0;
			double FRatio;
			int OldBarGap;
			int OldBarWidth;
			double OldYGrad;
			double OldYTop;
			TBrushStyle OldBrushStyle;

			int BarSpace;


			// Saved and restored as in the vertical chart, so auto-sized width and gap do not
			// persist between draws.
			OldBarGap = FBarGap;
			OldBarWidth = FBarWidth;
			OldYGrad = FYGrad;
			OldYTop = FYTop;

			TCanvas FCanvas = FBitmap.Canvas;
			FCanvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FBGColour);
			FCanvas.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FBGColour);
			FCanvas.Rectangle(0, 0, FWidth, FHeight);

			FCanvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FPlotAreaColour);
			FCanvas.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FPlotAreaColour);
			// Axes are swapped here: FMaxX is the vertical extent and FMaxY the horizontal extent,
			// each trimmed by its own negative part.
			FCanvas.Rectangle(FOriginX - FYAxisNegative, FOriginY - (FMaxX - FXAxisNegative) + 1, FOriginX + (FMaxY - FYAxisNegative) + 1, FOriginY + FXAxisNegative + 1);

			FCanvas.Pen.Width = 1;

			DrawHBarAxis(TGraphType.gtHStackedBar);
			OldBrushStyle = FCanvas.Brush.Style;

			if (FShowPlotBorder)
			{
				FCanvas.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FGraphPen);
				FCanvas.Brush.Style = TBrushStyle.bsClear;
				FCanvas.Rectangle(FOriginX - FYAxisNegative, FOriginY - (FMaxX - FXAxisNegative) + 1, FOriginX + (FMaxY - FYAxisNegative) + 1, FOriginY + FXAxisNegative + 1);
			}

			//lets draw a line from the scale 0 to the top
			FCanvas.PenPos = Borland.Vcl.Units.Types.Point(FOriginX, FOriginY);
			FCanvas.LineTo(FOriginX, FOriginY - FMaxX);

			// Horizontal one very close to bottom;
			if (StackedGroupList.Count != 0)
			{
				// Unlike the vertical chart, there is no extra-pixel pass, so all of the remainder
				// goes to BarSpace.
				if (FBarWidth == 0 && FBarGap == 0)
				{
					// if both bar width and gap are 0 then we will draw the max bars we can fit in the space
					FBarWidth = (int)csNetUtilities.Units.csNetUtilities.RoundUpDown(CheckFloat((double)FMaxX / (2 * StackedGroupList.Count)), false);
					FBarGap = FBarWidth;
				}

				if (FBarWidth == 0 && FBarGap != 0)
				{
					// if the barwidth is 0 then we will move the gap out so as to make the graph look nice
					FBarWidth = (int)csNetUtilities.Units.csNetUtilities.RoundUpDown(CheckFloat((double)(FMaxX - (StackedGroupList.Count * FBarGap)) / StackedGroupList.Count), false);
				}
				if (FBarWidth != 0 && FBarGap == 0)
				{
					// if the bargap is 0 then we will recalculate what it should be to get everything in order.
					FBarGap = (int)Math.Round((double)(FMaxX - (StackedGroupList.Count * FBarWidth)) / StackedGroupList.Count);
				}

				BarSpace = FMaxX - ((FBarWidth) * StackedGroupList.Count + (FBarGap) * (StackedGroupList.Count - 1));

				//remember that the max value is the total of all the stacked value items in that groupsList item at any one time
				var Diff = FMaxY - (FYAxisNegative);
				TextTop = 0;

				TextRight = 1;
				if (FYTop > 0f)
				{
					FRatio = CheckFloat(Diff / FYTop);

					// TextLeft starts at the plot's left edge and is moved further left by any
					// group label drawn past it.
					TextLeft = FOriginX - FYAxisNegative;
					// The roles of the stored scales are swapped compared with the vertical chart.
					// X is in pixels per value unit, and Y is the bar pitch.
					FXPixelsPerUnit = FRatio;
					FYPixelsPerUnit = FBarWidth + FBarGap;
					// Bars are placed upward, so positions are subtracted from FOriginY.
					// FLastBarPos is the centre of the topmost bar.
					FFirstBarPos = (int)(FOriginY - Math.Round((BarSpace / 2d)) - Math.Round(FBarWidth / 2d));
					FLastBarPos = (int)(FOriginY - Math.Round((BarSpace / 2d)) - Math.Round(FBarWidth / 2d) - FBarGap * (StackedGroupList.Count - 1) - FBarWidth * (StackedGroupList.Count - 1));
					FReadYTop = FYTop;
					FReadYGrad = FYGrad;
					FReadBarGap = FBarGap;
					FReadBarWidth = FBarWidth;
					for (K = 0; K < StackedGroupList.Count; K++)
					{
						//for each GroupName
						TotalVal = 0;
						_Value = 0;

						for (I = 0; I < StackedValueList.Count; I++)
						{
							// Run through the entire List & if the Name is correct then draw it :)
							if (StackedNameList.get_Names(I) == StackedGroupList.get_Strings(K))
							{
								// As in the vertical chart, TotalVal is the segment's left edge in
								// value units and TotalVal + _Value is its right edge.
								TotalVal = CheckFloat(TotalVal + _Value);
								_Value = SysUtils.StrToFloat(StackedValueList.get_Strings(I));

								FCanvas.Brush.Color = csNetUtilities.Units.csNetUtilities.StringToDelphiColour(StackedColourList.get_Strings(I));
								// TextRight adds one pixel to the right edge so that adjoining
								// segments meet. In this layout the top edge of bar K is its K + 1
								// side.
								FCanvas.Rectangle(FOriginX + TextTop + (int)(Math.Round(TotalVal * FRatio)), FOriginY - (int)(Math.Round((BarSpace) / 2d)) - FBarGap * K - FBarWidth * K, FOriginX + TextRight + (int)(Math.Round((TotalVal + _Value) * FRatio)), FOriginY - (int)(Math.Round((BarSpace) / 2d)) - FBarGap * K - FBarWidth * (K + 1));

								if ((FUseImageMap) && (FIMDataArea))
								{
									AddRectIMArea(FOriginX + TextTop + (int)(Math.Round(TotalVal * FRatio)), FOriginY - (int)(Math.Round((BarSpace) / 2d)) - FBarGap * K - FBarWidth * K, FOriginX + TextRight + (int)(Math.Round((TotalVal + _Value) * FRatio)), FOriginY - (int)(Math.Round((BarSpace) / 2d)) - FBarGap * K - FBarWidth * (K + 1), I);
								}
								if ((FShowStackedValue) && _Value != 0f)
								{
									csNetUtilities.Units.csNetUtilities.NetFontToDelphiFont(FCanvas.Font, FStackedTextFont);
									FCanvas.Font.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FStackedTextColour);
									if (FStackedTextTransparent)
									{
										FCanvas.Brush.Style = TBrushStyle.bsClear;
									}
									else
									{
										FCanvas.Brush.Style = TBrushStyle.bsSolid;
										FCanvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FStackedTextBGColour);
									}
									// Value text is centred horizontally within the segment. Only
									// the vertical placement depends on the chosen alignment.
									LabelLeft = (FOriginX + TextTop + (int)(Math.Round(TotalVal * FRatio)) + FOriginX + TextRight + (int)(Math.Round((TotalVal + _Value) * FRatio)) - FCanvas.TextWidth(StackedValueList.get_Strings(I))) / 2;

									LabelTop = 0;
									switch (FStackedTextAlign)
									{
										// Each H and V alignment pair gives the same position
										// here, because this chart never rotates its value text.
										case TStackedTextAlign.stCentreH:
										case TStackedTextAlign.stCentreV:
											LabelTop = (int)(FOriginY - Math.Round(BarSpace / 2d + FBarGap * K + FBarWidth * K + FBarWidth / 2d + FCanvas.TextHeight("X") / 2d));
											break;
										case TStackedTextAlign.stLeftH:
										case TStackedTextAlign.stLeftV:
											LabelTop = FOriginY - (int)(Math.Round((BarSpace) / 2d)) - FBarGap * K - FBarWidth * (K + 1) - FCanvas.TextHeight(StackedValueList.get_Strings(I)) - 2;
											break;
										case TStackedTextAlign.stRightH:
										case TStackedTextAlign.stRightV:
											LabelTop = FOriginY - (int)(Math.Round((BarSpace) / 2d)) - FBarGap * K - FBarWidth * K + 3;
											break;
									}

									FCanvas.TextOut(LabelLeft, LabelTop, StackedValueList.get_Strings(I));
								}
							}
						}
						//add the bar for this Value
						csNetUtilities.Units.csNetUtilities.NetFontToDelphiFont(FCanvas.Font, FLabelFont);
						FCanvas.Font.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FLabelColour);
						FCanvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FPlotAreaColour);
						FCanvas.Brush.Style = TBrushStyle.bsClear;

						S = GetFormatStr();
						if (FShowBarTotal)
						{
							if ((FShowTotalIfZero) || (CheckFloat(TotalVal + _Value) != 0f))
							{
								// The total sits 3 pixels right of the end of the stack and is
								// centred vertically on the bar.
								FCanvas.TextOut(FOriginX + 1 + (int)Math.Round((TotalVal + _Value) * FRatio) + 3, (int)(FOriginY - Math.Round(BarSpace / 2d + FBarGap * K + FBarWidth * K + FBarWidth / 2d + FCanvas.TextHeight("X") / 2d)), OutStr(SysUtils.FormatFloat(S, CheckFloat(TotalVal + _Value))));
							}
						}
						FCanvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FLabelBGColour);
						if (FLabelTransparent)
						{
							FCanvas.Brush.Style = TBrushStyle.bsClear;
						}
						else
						{
							FCanvas.Brush.Style = TBrushStyle.bsSolid;
						}
						if (FShowLabel)
						{
							FCanvas.TextOut(FOriginX - 3 - FCanvas.TextWidth(StackedGroupList.get_Strings(K)), (int)(FOriginY - Math.Round(BarSpace / 2d + FBarGap * K + FBarWidth * K + FBarWidth / 2d + FCanvas.TextHeight(StackedGroupList.get_Strings(K)) / 2d)), StackedGroupList.get_Strings(K));
							// TextLeft records the leftmost pixel used by a group label.
							if (TextLeft > FOriginX - 3 - FCanvas.TextWidth(StackedGroupList.get_Strings(K)))
							{
								TextLeft = FOriginX - 3 - FCanvas.TextWidth(StackedGroupList.get_Strings(K));
							}
						}
						FCanvas.Brush.Style = OldBrushStyle;
					} //end of each namelist ie DrawBar for StackedValueList[K] which shows all items with that name.
				}
				FBarGap = OldBarGap;
				FBarWidth = OldBarWidth;
				FYGrad = OldYGrad;
				FYTop = OldYTop;
			}
		}


		/// <summary>
		/// Returns the largest group total, each item rounded half up through RoundUpDown before
		/// adding; the stacked scale is built from it.
		/// </summary>
		internal int GetMaxStackedValue()
		{
			// this method will return the max value that is used in the stacked bars. Actually i am not using stacked list value on
			// purpose as i need to allow for groups with values that equal the total being different to each other
			//        get Max Total
			int I;
			int K;
			int MaxTotal = 0;
			int GroupTotal = 0;

			for (K = 0; K < StackedGroupList.Count; K++)
			{
				GroupTotal = 0;
				for (I = 0; I < StackedValueList.Count; I++)
				{
					if (StackedNameList.get_Names(I) == StackedGroupList.get_Strings(K))
					{
						// Each value is rounded half up before summing. For example, 1.5 and 2.5 give
						// 2 + 3 = 5, not 4.
						GroupTotal = (int)(GroupTotal + csNetUtilities.Units.csNetUtilities.RoundUpDown(SysUtils.StrToFloat(StackedValueList.get_Strings(I)), true));
					}

				}
				// for each item loop
				if (GroupTotal > MaxTotal)
				{
					MaxTotal = GroupTotal;
				}

			}
			//for each group loop

			//now if we find that StackedMax = null then we will find the max value in the StackedValueList to build it.
			if (MaxTotal == 0)
			{
				for (I = 0; I < StackedValueList.Count; I++)
				{
					if (csNetUtilities.Units.csNetUtilities.RoundUpDown(SysUtils.StrToFloat(StackedValueList.get_Strings(I)), true) < MaxTotal)
					{
						MaxTotal = (int)csNetUtilities.Units.csNetUtilities.RoundUpDown(SysUtils.StrToFloat(StackedValueList.get_Strings(I)), true);
					}
				}
			}
			return MaxTotal;
		}
	}
}
