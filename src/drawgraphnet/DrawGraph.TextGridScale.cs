/*
 * Draws onto the shared bitmap canvas FBitmap: free text labels, line-graph labels with optional
 * leader lines and border boxes, and the background grid. It also works out axis scaling and
 * number format strings. DrawGrid calls CalcTop whenever the axis top or gradation field is zero.
 * CalcTop fills those fields by reference, and DrawGrid turns them into pixel spacing from
 * FOriginX/FOriginY. DrawLineGraphText places labels in data units through XLinePX/YLinePX and the
 * same FXOffset/FYOffset fields. GetXFormatStr and GetYFormatStr both derive a number pattern from
 * FDecimals.
 */
namespace drawgraphnet
{
	using Borland.Vcl;
	using System;
	using System.Drawing;
	
	
	public partial class DrawGraph : System.IDisposable
	{
		
		/// <summary>
		/// Draws each entry of TextList at its own rounded pixel position and angle, with the
		/// shared text font and colour. The brush style and colour are restored at the end so later
		/// canvas drawing is unaffected.
		/// </summary>
		internal void DrawText()
		{
			TCanvas C;
			int J;
			int K;
			TBrushStyle oldstyle;
			TColor oldcolor;
			
			if (this.TextListCount != 0)
			{
				oldstyle = this.FBitmap.Canvas.Brush.Style;
				oldcolor = this.FBitmap.Canvas.Brush.Color;
				// A transparent setting clears the brush so text cells are not filled. Otherwise
				// only the colour changes and the brush keeps its current style.
				if (this.FTextTransparent)
				{
					this.FBitmap.Canvas.Brush.Style = TBrushStyle.bsClear;
				}
				else
				{
					this.FBitmap.Canvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FTextBGColour);
				}
				// J runs 1..TextListCount and indexes the list as J-1. The K >= J guard skips the
				// do-while when the count is below 1, because a do-while body always runs once.
				K = this.TextListCount;
				J = 1;
				if (K >= J)
				{
					K = K + 1;
					do
					{
						C = this.FBitmap.Canvas;
						csNetUtilities.Units.csNetUtilities.NetFontToDelphiFont(C.Font, this.TextFont);
						C.Font.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FTextColour);
						// Font orientation is in tenths of a degree, so an angle of 45.5 becomes
						// 455.
						C.Font.Orientation = ((int)(System.Math.Round((this.TextList[J - 1].Angle * 10))));
						C.Font.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FTextColour);
						C.TextOut(((int)(System.Math.Round(this.TextList[J - 1].X))), ((int)(System.Math.Round(this.TextList[J - 1].Y))), this.TextList[J - 1].Value);
						++J;
					}
					while (J != K);
				}
				this.FBitmap.Canvas.Brush.Color = oldcolor;
				this.FBitmap.Canvas.Brush.Style = oldstyle;
			}
		}
		
		/// <summary>
		/// For each line-graph label, sets font, angle and alignment, then converts its data X/Y to
		/// pixels. It draws an optional leader line and, for angles whose integer part is 0 or 90,
		/// a border box sized from text metrics. Then it writes the text. The text alignment is
		/// restored per label and the brush style after all labels.
		/// </summary>
		internal void DrawLineGraphText()
		{
			Borland.Vcl.tagTEXTMETRIC tm;
			TRect TextRect;
			TRect ORect;
			string S;
			byte OldMode;
			TCanvas C;
			int SizeOfText;
			int J;
			int XPos;
			int YPos;
			TBrushStyle OldBrushMode;
			
			ORect = default(TRect);
			OldBrushMode = this.FBitmap.Canvas.Brush.Style;
			if (this.LineGraphTextListCount != 0)
			{
				J = 1;
				SizeOfText = this.LineGraphTextListCount;
				if (SizeOfText >= J)
				{
					SizeOfText = SizeOfText + 1;
					do
					{
						C = this.FBitmap.Canvas;
						csNetUtilities.Units.csNetUtilities.NetFontToDelphiFont(C.Font, this.FLineGraphFont);
						C.Font.Orientation = ((int)(System.Math.Round((this.LineGraphTextList[J - 1].Angle * 10))));
						C.Font.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FLineGraphTextColour);
						OldMode = ((byte)(Borland.Vcl.Units.Windows.GetTextAlign(C.Handle)));
						// The alignment passed to SetTextAlign decides where the text sits
						// relative to (XPos, YPos). The box offsets below follow the same case.
						switch (this.LineGraphTextAlign)
						{
							case TTextAlign.taTopLeft:
								{
									Borland.Vcl.Units.Windows.SetTextAlign(C.Handle, 0);
								}
								break;
							case TTextAlign.taTopCentre:
								{
									Borland.Vcl.Units.Windows.SetTextAlign(C.Handle, 6);
								}
								break;
							case TTextAlign.taTopRight:
								{
									Borland.Vcl.Units.Windows.SetTextAlign(C.Handle, 2);
								}
								break;
							case TTextAlign.taBaselineLeft:
								{
									Borland.Vcl.Units.Windows.SetTextAlign(C.Handle, 24);
								}
								break;
							case TTextAlign.taBaselineCentre:
								{
									Borland.Vcl.Units.Windows.SetTextAlign(C.Handle, 30);
								}
								break;
							case TTextAlign.taBaselineRight:
								{
									Borland.Vcl.Units.Windows.SetTextAlign(C.Handle, 26);
								}
								break;
							case TTextAlign.taBottomLeft:
								{
									Borland.Vcl.Units.Windows.SetTextAlign(C.Handle, 8);
								}
								break;
							case TTextAlign.taBottomCentre:
								{
									Borland.Vcl.Units.Windows.SetTextAlign(C.Handle, 14);
								}
								break;
							case TTextAlign.taBottomRight:
								{
									Borland.Vcl.Units.Windows.SetTextAlign(C.Handle, 10);
								}
								break;
						}
						// Screen Y grows downward, so Y is subtracted from the origin while X is
						// added. Example: FOriginX 40, XLinePX 10, X 3, FXOffset 1 and text X
						// offset 5 give 40 + 20 + 5 = 65.
						XPos = this.FOriginX + ((int)(System.Math.Round(this.XLinePX * (this.LineGraphTextList[J - 1].X - this.FXOffset)))) + this.FLineGraphTextXOffset;
						YPos = this.FOriginY - ((int)(System.Math.Round(this.YLinePX * (this.LineGraphTextList[J - 1].Y - this.FYOffset)))) - this.FLineGraphTextYOffset;
						if (this.FLineGraphTextLeader)
						{
							C.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FLineGraphLeaderColour);
							C.Brush.Style = TBrushStyle.bsClear;
							// The leader starts at the un-offset data point and ends at the
							// shifted label anchor.
							C.MoveTo((XPos - this.FLineGraphTextXOffset), (YPos + this.FLineGraphTextYOffset));
							C.LineTo(XPos, YPos);
						}
						if (this.FLineGraphTextBorder)
						{
							if (Borland.Delphi.Units.System.Int(this.LineGraphTextList[J - 1].Angle) == 0F || Borland.Delphi.Units.System.Int(this.LineGraphTextList[J - 1].Angle) == 90F)
							{
								C.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FLineGraphBorderColour);
								C.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FLineGraphTextBGColour);
								if (this.FLineGraphTextTransparent)
								{
									C.Brush.Style = TBrushStyle.bsClear;
								}
								else
								{
									C.Brush.Style = TBrushStyle.bsSolid;
								}
								// Text metrics supply ascent, descent and height for the baseline
								// and bottom cases. The rectangles are zeroed so measuring starts
								// at origin (0,0) and Right/Bottom come out as width/height.
								Borland.Vcl.Units.Windows.GetTextMetrics(C.Handle, out tm);
								TextRect.Left = 0;
								TextRect.Right = 0;
								TextRect.Top = 0;
								TextRect.Bottom = 0;
								ORect.Left = 0;
								ORect.Right = 0;
								ORect.Top = 0;
								ORect.Bottom = 0;
								if (Borland.Delphi.Units.System.Int(this.LineGraphTextList[J - 1].Angle) == 0F)
								{
									// Passing flag 1024 fills ORect's Right and Bottom for the
									// string. If Right is still 0, the DrawText call repeats the
									// same request.
									Borland.Vcl.Units.Windows.DrawTextEx(C.Handle, this.LineGraphTextList[J - 1].Value, ((this.LineGraphTextList[J - 1].Value != null) ? this.LineGraphTextList[J - 1].Value.Length : 0), ref ORect, 1024, System.IntPtr.Zero);
									if (ORect.Right == 0)
									{
										S = this.LineGraphTextList[J - 1].Value;
										Borland.Vcl.Units.Windows.DrawText(C.Handle, S, -1, ref ORect, 1024);
									}
									// TextRect holds offsets from the anchor, with Top measured
									// upward because the rectangle uses YPos - Top. For top-left
									// with text 50 wide and 16 high, the box is (XPos-2, YPos,
									// XPos+51, YPos+17).
									switch (this.LineGraphTextAlign)
									{
										case TTextAlign.taTopLeft:
											{
												TextRect.Left = (ORect.Left - 2);
												TextRect.Right = (ORect.Right + 1);
												TextRect.Bottom = (ORect.Bottom + 1);
												TextRect.Top = ORect.Top;
											}
											break;
										case TTextAlign.taTopCentre:
											{
												// Centred boxes split the width around the anchor:
												// width 50 gives Left -27 and Right 26.
												TextRect.Left = ((int)((0 - System.Math.Round(((ORect.Right - ORect.Left) / 2.0)))) - 2);
												TextRect.Right = ((int)(System.Math.Round(((ORect.Right - ORect.Left) / 2.0))) + 1);
												TextRect.Bottom = (ORect.Bottom + 1);
												TextRect.Top = ORect.Top;
											}
											break;
										case TTextAlign.taTopRight:
											{
												TextRect.Left = (0 - (ORect.Right - ORect.Left)) - 2;
												TextRect.Top = ORect.Top;
												TextRect.Right = 1;
												TextRect.Bottom = (ORect.Bottom + 1);
											}
											break;
										case TTextAlign.taBaselineLeft:
											{
												TextRect.Left = (ORect.Left - 2);
												// With a baseline anchor the box reaches ascent
												// pixels above it and the remaining height below.
												// Height 16 and ascent 13 give Top 13 and Bottom 4.
												TextRect.Top = tm.tmAscent;
												TextRect.Right = (ORect.Right + 1);
												TextRect.Bottom = (ORect.Bottom - ORect.Top - tm.tmAscent + 1);
											}
											break;
										case TTextAlign.taBaselineCentre:
											{
												TextRect.Left = ((int)((0 - System.Math.Round(((ORect.Right - ORect.Left) / 2.0)))) - 2);
												TextRect.Top = tm.tmAscent;
												TextRect.Right = ((int)(System.Math.Round(((ORect.Right - ORect.Left) / 2.0))) + 1);
												TextRect.Bottom = (ORect.Bottom - ORect.Top - tm.tmAscent + 1);
											}
											break;
										case TTextAlign.taBaselineRight:
											{
												TextRect.Left = (0 - (ORect.Right - ORect.Left)) - 2;
												TextRect.Top = tm.tmAscent;
												TextRect.Right = 1;
												TextRect.Bottom = (ORect.Bottom - ORect.Top - tm.tmAscent + 1);
											}
											break;
										case TTextAlign.taBottomLeft:
											{
												TextRect.Left = (ORect.Left - 2);
												TextRect.Top = tm.tmHeight;
												TextRect.Right = (ORect.Right + 1);
												TextRect.Bottom = (ORect.Bottom - ORect.Top - tm.tmHeight + 1);
											}
											break;
										case TTextAlign.taBottomCentre:
											{
												TextRect.Left = ((int)((0 - System.Math.Round(((ORect.Right - ORect.Left) / 2.0)))) - 2);
												TextRect.Top = tm.tmHeight;
												TextRect.Right = ((int)(System.Math.Round(((ORect.Right - ORect.Left) / 2.0))) + 1);
												TextRect.Bottom = (ORect.Bottom - ORect.Top - tm.tmHeight + 1);
											}
											break;
										case TTextAlign.taBottomRight:
											{
												TextRect.Left = (0 - (ORect.Right - ORect.Left)) - 2;
												TextRect.Top = tm.tmHeight;
												TextRect.Right = 1;
												TextRect.Bottom = (ORect.Bottom - ORect.Top - tm.tmHeight + 1);
											}
											break;
									}
								}
								else
								{
									// For 90-degree text, the string length runs up the screen and
									// the character height runs sideways. TextWidth therefore
									// sizes the vertical extent and tmHeight the horizontal one.
									switch (this.LineGraphTextAlign)
									{
										case TTextAlign.taTopLeft:
											{
												TextRect.Left = 0;
												TextRect.Bottom = -2;
												// Bottom is subtracted from YPos in this branch, so
												// -2 extends the box 2 pixels below the anchor. Text
												// 50 wide and 16 high gives (XPos, YPos-51, XPos+17,
												// YPos+2).
												TextRect.Top = (C.TextWidth(this.LineGraphTextList[J - 1].Value) + 1);
												TextRect.Right = (tm.tmHeight + 1);
											}
											break;
										case TTextAlign.taTopCentre:
											{
												TextRect.Left = 0;
												TextRect.Top = ((int)(System.Math.Round((C.TextWidth(this.LineGraphTextList[J - 1].Value) / 2.0))) + 1);
												TextRect.Right = (tm.tmHeight + 1);
												TextRect.Bottom = ((int)((0 - System.Math.Round((C.TextWidth(this.LineGraphTextList[J - 1].Value) / 2.0)))) - 2);
											}
											break;
										case TTextAlign.taTopRight:
											{
												TextRect.Left = 0;
												TextRect.Top = 1;
												TextRect.Right = (tm.tmHeight + 1);
												TextRect.Bottom = (-2 - C.TextWidth(this.LineGraphTextList[J - 1].Value));
											}
											break;
										case TTextAlign.taBaselineLeft:
											{
												TextRect.Left = (0 - tm.tmAscent);
												TextRect.Top = (C.TextWidth(this.LineGraphTextList[J - 1].Value) + 1);
												TextRect.Right = (tm.tmDescent + 1);
												TextRect.Bottom = -2;
											}
											break;
										case TTextAlign.taBaselineCentre:
											{
												TextRect.Left = (0 - tm.tmAscent);
												TextRect.Top = ((int)(System.Math.Round((C.TextWidth(this.LineGraphTextList[J - 1].Value) / 2.0))) + 1);
												TextRect.Right = (tm.tmDescent + 1);
												TextRect.Bottom = ((int)((-2 - System.Math.Round((C.TextWidth(this.LineGraphTextList[J - 1].Value) / 2.0)))));
											}
											break;
										case TTextAlign.taBaselineRight:
											{
												TextRect.Left = (0 - tm.tmAscent);
												TextRect.Top = 1;
												TextRect.Right = (tm.tmDescent + 1);
												TextRect.Bottom = (-2 - C.TextWidth(this.LineGraphTextList[J - 1].Value));
											}
											break;
										case TTextAlign.taBottomLeft:
											{
												TextRect.Left = (0 - tm.tmHeight);
												TextRect.Top = (C.TextWidth(this.LineGraphTextList[J - 1].Value) + 1);
												TextRect.Right = 1;
												TextRect.Bottom = -2;
											}
											break;
										case TTextAlign.taBottomCentre:
											{
												TextRect.Left = (0 - tm.tmHeight);
												TextRect.Top = ((int)(System.Math.Round((C.TextWidth(this.LineGraphTextList[J - 1].Value) / 2.0))) + 1);
												TextRect.Right = 1;
												TextRect.Bottom = ((int)((-2 - System.Math.Round((C.TextWidth(this.LineGraphTextList[J - 1].Value) / 2.0)))));
											}
											break;
										case TTextAlign.taBottomRight:
											{
												TextRect.Left = (0 - tm.tmHeight);
												TextRect.Top = 1;
												TextRect.Right = 1;
												TextRect.Bottom = (-2 - C.TextWidth(this.LineGraphTextList[J - 1].Value));
											}
											break;
									}
								}
								// Int(Angle), as above: a label at an angle such as 0.5 has a
								// horizontal box, whose Bottom lies below the anchor.
								if (Borland.Delphi.Units.System.Int(this.LineGraphTextList[J - 1].Angle) == 0F)
								{
									C.Rectangle((XPos + TextRect.Left), (YPos - TextRect.Top), (XPos + TextRect.Right), (YPos + TextRect.Bottom));
								}
								else
								{
									C.Rectangle((XPos + TextRect.Left), (YPos - TextRect.Top), (XPos + TextRect.Right), (YPos - TextRect.Bottom));
								}
							}
						}
						// When a border box was drawn it already filled the background, so the
						// text is written with a clear brush on top. Otherwise the brush is solid
						// unless transparency is set.
						if (this.FLineGraphTextTransparent || this.FLineGraphTextBorder && (Borland.Delphi.Units.System.Int(this.LineGraphTextList[J - 1].Angle) == 0F || Borland.Delphi.Units.System.Int(this.LineGraphTextList[J - 1].Angle) == 90F))
						{
							C.Brush.Style = TBrushStyle.bsClear;
						}
						else
						{
							C.Brush.Style = TBrushStyle.bsSolid;
							C.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FLineGraphTextBGColour);
						}
						// This test uses the exact angle, not Int(Angle). Any non-zero angle, even
						// 0.5, goes through TextOut.
						if (this.LineGraphTextList[J - 1].Angle != 0)
						{
							C.TextOut(XPos, YPos, this.LineGraphTextList[J - 1].Value);
						}
						else
						{
							// Moving ORect's origin to the anchor makes the flag-1024 call size
							// the rectangle at that spot. The call with flag 256 then draws the
							// text there.
							ORect.Left = XPos;
							ORect.Top = YPos;
							Borland.Vcl.Units.Windows.DrawTextEx(C.Handle, this.LineGraphTextList[J - 1].Value, ((this.LineGraphTextList[J - 1].Value != null) ? this.LineGraphTextList[J - 1].Value.Length : 0), ref ORect, 1024, System.IntPtr.Zero);
							Borland.Vcl.Units.Windows.DrawTextEx(C.Handle, this.LineGraphTextList[J - 1].Value, ((this.LineGraphTextList[J - 1].Value != null) ? this.LineGraphTextList[J - 1].Value.Length : 0), ref ORect, 256, System.IntPtr.Zero);
						}
						Borland.Vcl.Units.Windows.SetTextAlign(C.Handle, OldMode);
						++J;
					}
					while (J != SizeOfText);
				}
				this.FBitmap.Canvas.Brush.Style = OldBrushMode;
			}
		}
		
		/// <summary>
		/// Draws horizontal grid lines above and below the X axis for every graph type. Vertical
		/// lines are drawn only for gtLine. Before drawing, any unset axis top or gradation is
		/// filled in through CalcTop.
		/// </summary>
		internal void DrawGrid(TGraphType GraphType)
		{
			int XGridMax;
			int I;
			TCanvas C;
			int GridSteps;
			double XPosition;
			int MaxValue;
			int YGridMax;
			double YPosition;
			
			// YGridMax is the pixel height above the zero line, i.e. the plot height minus the
			// part given to negative values.
			YGridMax = this.FMaxY - this.FYAxisNegative;
			switch (GraphType)
			{
				case TGraphType.gtVBar:
					{
						MaxValue = ((int)(this.GetMaxBValue()));
					}
					break;
				case TGraphType.gtLine:
					{
						MaxValue = ((int)(this.GetMaxYValue()));
					}
					break;
				case TGraphType.gtVStackedBar:
					{
						MaxValue = this.GetMaxStackedValue();
						// Stacked bars turn off percent mode as a side effect on the field, so
						// CalcTop does not cap the top at 100.
						this.FShowPercent = false;
					}
					break;
				default:
					{
						MaxValue = 0;
					}
					break;
			}
			// An offset at or above the top would leave an empty or inverted range, so it falls
			// back to 0.
			if (this.FYTop != 0 && this.FYOffset >= this.FYTop)
			{
				this.FYOffset = 0.0;
			}
			if (this.FYTop == 0 || this.FYGrad == 0)
			{
				// CalcTop is called only when a value is missing, and it fills only whichever of
				// top and gradation is zero. Non-zero gradations it leaves as they are, apart from
				// taking their absolute value.
				this.CalcTop(ref this.FYGrad, ref this.FYTop, ref this.FYOffset, MaxValue, YGridMax);
			}
			YPosition = 0.0;
			// YPosition is the pixel spacing of one gradation. YGridMax 200, gradation 10, top 100
			// and offset 0 give 20 pixels per line. With no positive values and a negative area,
			// the negative pixel height is scaled instead.
			if (MaxValue > 0 || this.FYAxisNegative == 0)
			{
				if (!((this.FYTop - this.FYOffset) == 0.0))
				{
					YPosition = (YGridMax * ((this.FYGrad / System.Math.Abs(this.FYTop - this.FYOffset))));
				}
			}
			else
			{
				if (!(System.Math.Abs((this.FYTop - this.FYOffset)) == 0.0))
				{
					YPosition = (this.FYAxisNegative * ((this.FYGrad / System.Math.Abs((this.FYTop - this.FYOffset)))));
				}
			}
			C = this.FBitmap.Canvas;
			C.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FGridColour);
			C.Pen.Style = this.FGridStyle;
			C.Brush.Style = TBrushStyle.bsClear;
			if (!(this.FHideHGrid))
			{
				I = 1;
				// The step count is the number of gradations in the range, here 100 / 10 = 10.
				// Lines are drawn for I = 1..GridSteps.
				GridSteps = ((int)(System.Math.Round((System.Math.Abs((this.FYTop - this.FYOffset)) / this.FYGrad))));
				if (GridSteps >= I)
				{
					GridSteps = GridSteps + 1;
					do
					{
						// Both values are scaled by 10^(|decimals|+1) and rounded before
						// comparing, so float noise such as 100.0000001 does not count as past the
						// top. The loop also stops once a line would leave the plot height.
						if ((System.Math.Round(((this.FYGrad * I) + this.FYOffset) * System.Math.Pow(10, System.Math.Abs(this.FDecimals) + 1)) > System.Math.Round(System.Math.Abs(this.FYTop) * System.Math.Pow(10, System.Math.Abs(this.Decimals) + 1))) || (System.Math.Round((I * YPosition)) > YGridMax))
						{
							break;
						}
						if (this.FXAxisNegative == 0)
						{
							C.PenPos = Borland.Vcl.Units.Types.Point(this.FOriginX, ((int)((this.FOriginY - System.Math.Round((I * YPosition))))));
							C.LineTo((this.FOriginX + this.FMaxX), ((int)((this.FOriginY - System.Math.Round((I * YPosition))))));
						}
						else
						{
							// With a negative X area the line runs from the right end of the plot
							// back to the left edge of that area.
							C.PenPos = Borland.Vcl.Units.Types.Point((this.FOriginX + (this.FMaxX - this.FXAxisNegative)), ((int)((this.FOriginY - System.Math.Round((I * YPosition))))));
							C.LineTo((this.FOriginX - this.FXAxisNegative), ((int)((this.FOriginY - System.Math.Round((I * YPosition))))));
						}
						I = I + 1;
					}
					while (I != GridSteps);
				}
				I = 1;
				// Lines below the origin continue while they stay within the negative area. A zero
				// YPosition ends the loop at once, which would otherwise repeat forever.
				while (!((YPosition <= 0.0) || (System.Math.Round((I * YPosition)) > this.FYAxisNegative)))
				{
					C.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FGridColour);
					C.Pen.Style = this.FGridStyle;
					if (this.FXAxisNegative == 0)
					{
						C.PenPos = Borland.Vcl.Units.Types.Point(this.FOriginX, ((int)((this.FOriginY + System.Math.Round((I * YPosition))))));
						C.LineTo((this.FOriginX + this.FMaxX), ((int)((this.FOriginY + System.Math.Round((I * YPosition))))));
					}
					else
					{
						C.PenPos = Borland.Vcl.Units.Types.Point((this.FOriginX + (this.FMaxX - this.FXAxisNegative)), ((int)((this.FOriginY + System.Math.Round((I * YPosition))))));
						C.LineTo((this.FOriginX - this.FXAxisNegative), ((int)((this.FOriginY + System.Math.Round((I * YPosition))))));
					}
					I = I + 1;
				}
			}
			if (GraphType == TGraphType.gtLine)
			{
				// The X axis repeats the Y logic with its own offset, top and gradation fields.
				// Here CalcTop receives the pixel width right of the origin.
				XGridMax = (this.FMaxX - this.FXAxisNegative);
				MaxValue = ((int)(this.GetMaxXValue()));
				if (this.FXTop != 0 && this.FXOffset >= this.FXTop)
				{
					this.FXOffset = 0.0;
				}
				if (this.FXTop == 0 || this.FXGrad == 0)
				{
					this.CalcTop(ref this.FXGrad, ref this.FXTop, ref this.FXOffset, MaxValue, XGridMax);
				}
				XPosition = 0.0;
				if (MaxValue > 0 || this.FXAxisNegative == 0)
				{
					if (!((this.FXTop - this.FXOffset) == 0.0))
					{
						XPosition = (XGridMax * ((this.FXGrad / System.Math.Abs(this.FXTop - this.FXOffset))));
					}
				}
				else
				{
					if (!(System.Math.Abs((this.FXTop - this.FXOffset)) == 0.0))
					{
						XPosition = (this.FXAxisNegative * ((this.FXGrad / System.Math.Abs((this.FXTop - this.FXOffset)))));
					}
				}
				if (!(this.FHideVGrid))
				{
					I = 1;
					GridSteps = ((int)(System.Math.Round((System.Math.Abs((this.FXTop - this.FXOffset)) / this.FXGrad))));
					if (GridSteps >= I)
					{
						GridSteps = GridSteps + 1;
						do
						{
							if (this.FYAxisNegative == 0)
							{
								C.PenPos = Borland.Vcl.Units.Types.Point((this.FOriginX + ((int)(System.Math.Round((I * XPosition))))), this.FOriginY);
								C.LineTo((this.FOriginX + ((int)(System.Math.Round((I * XPosition))))), (this.FOriginY - this.FMaxY));
							}
							else
							{
								C.PenPos = Borland.Vcl.Units.Types.Point((this.FOriginX + ((int)(System.Math.Round((I * XPosition))))), (this.FOriginY + this.FYAxisNegative));
								C.LineTo((this.FOriginX + ((int)(System.Math.Round((I * XPosition))))), (this.FOriginY - (this.FMaxY - this.FYAxisNegative)));
							}
							I = I + 1;
						}
						while (I != GridSteps);
					}
					I = 1;
					// Vertical lines left of the origin cover the negative X area and span the
					// full height including the negative Y part.
					while (!((XPosition <= 0.0) || (System.Math.Round((I * XPosition)) > this.FXAxisNegative)))
					{
						C.PenPos = Borland.Vcl.Units.Types.Point(((int)((this.FOriginX - System.Math.Round((I * XPosition))))), (this.FOriginY + this.FYAxisNegative));
						C.LineTo(((int)((this.FOriginX - System.Math.Round((I * XPosition))))), (this.FOriginY - (this.FMaxY - this.FYAxisNegative)));
						I = I + 1;
					}
				}
			}
		}
		
		/// <summary>
		/// Computes Seed = ((Seed + 49) mod 211) - 1. Example: 10 becomes 58. For 162, (162 + 49)
		/// mod 211 is 0, giving -1, so the step runs again and yields 47. A non-negative input
		/// always ends in 0..209.
		/// </summary>
		internal void SetSeed(ref int Seed)
		{
			Seed = Seed + 1;
			Seed = Seed + 48;
			Seed = Seed % 211;
			Seed = Seed - 1;
			if (Seed < 0)
			{
				Seed = Seed + 1;
				Seed = Seed + 48;
				Seed = Seed % 211;
				Seed = Seed - 1;
			}
		}
		
		/// <summary>
		/// Chooses an axis top (ATop) and gradation (AGrad), both passed by reference, from the
		/// largest data value. It picks the label spacing whose label count best fits the pixel
		/// length AxisMax for the label font size. ABottom is only read here, except through its
		/// reference.
		/// </summary>
		internal void CalcTop(ref double AGrad, ref double ATop, ref double ABottom, long MaxValue, int AxisMax)
		{
			Borland.Vcl.TFont font;
			int BestScore;
			bool topfound;
			int Mult;
			int BestPos;
			int Score;
			long YLabelMax;
			int XLabel;
			long LabelStep;
			long GradCount;
			
			// A temporary font copies the label font only to read its Size, and is freed in the
			// finally block.
			font = new Borland.Vcl.TFont();
			try
			{
				csNetUtilities.Units.csNetUtilities.NetFontToDelphiFont(font, this.FLabelFont);
				topfound = false;
				Mult = 0;
				// Mult becomes the number of digits minus one: for 347 the quotients 347 and 34.7
				// are too large and 3.47 is not, so Mult is 2.
				do
				{
					if (Borland.Delphi.Units.System.Int(MaxValue / System.Math.Pow(10, Mult)) < 10)
					{
						topfound = true;
					}
					else
					{
						Mult = Mult + 1;
					}
				}
				while (!(topfound));
				// Odd values 3..9 are raised to even ones, so 7 becomes 8. Zero becomes 1 so the
				// range is never empty.
				if (MaxValue < 10 && MaxValue > 1 && MaxValue % 2 != 0)
				{
					MaxValue = MaxValue + 1;
				}
				if (MaxValue == 0)
				{
					MaxValue = 1;
				}
				if (ATop == 0)
				{
					// A top already on a power-of-ten multiple is kept. Otherwise the value is
					// rounded up, so 347 gives (3 + 1) * 100 = 400.
					if (MaxValue % ((long)System.Math.Round(System.Math.Pow(10, Mult))) == 0)
					{
						ATop = MaxValue;
					}
					else
					{
						ATop = System.Math.Round(((Borland.Delphi.Units.System.Int((MaxValue / System.Math.Pow(10, Mult)))) + 1.0) * System.Math.Pow(10, Mult));
					}
					if (this.FShowPercent && ATop > 100)
					{
						ATop = 100;
					}
				}
				// Each label spacing of 2..10 font sizes is scored. Score 1 means the range
				// divides evenly by the number of labels that fit, 2 means an even step, and 3
				// means neither. Ties go to the spacing closest to 6, and the earlier one wins on
				// equal distance.
				BestScore = 3;
				BestPos = 2;
				XLabel = 2;
				do
				{
					Score = 3;
					YLabelMax = (AxisMax / (font.Size * XLabel));
					// YLabelMax only shrinks as XLabel grows, so once no label fits the rest
					// cannot fit either.
					if (YLabelMax == 0)
					{
						break;
					}
					LabelStep = (long)System.Math.Round((ATop - ABottom) / YLabelMax);
					if (((long)System.Math.Round((ATop - ABottom))) % YLabelMax == 0)
					{
						Score = 1;
					}
					else
					{
						if (LabelStep % 2 == 0)
						{
							Score = 2;
						}
					}
					if (Score < BestScore)
					{
						BestScore = Score;
						BestPos = XLabel;
					}
					else
					{
						if (BestScore == Score && System.Math.Abs((6 - XLabel)) < System.Math.Abs((6 - BestPos)))
						{
							BestScore = Score;
							BestPos = XLabel;
						}
					}
					XLabel = XLabel + 1;
				}
				while (XLabel != 11);
				// Example: AxisMax 200, font size 10 and range 400. Spacings 2, 4 and 5 all score
				// 1, and 5 is nearest to 6. That gives 200 / 50 = 4 gradations, and AGrad =
				// round(400 / 4) = 100.
				GradCount = (AxisMax / (font.Size * BestPos));
				if (AGrad == 0)
				{
					if (GradCount != 0)
					{
						AGrad = System.Math.Round(((ATop - ABottom) / GradCount));
						// A range smaller than the gradation count would round to 0, so the
						// gradation is kept at least 1.
						if (AGrad == 0 && MaxValue != 0)
						{
							AGrad = 1;
						}
					}
					else
					{
						AGrad = MaxValue;
					}
				}
				AGrad = System.Math.Abs(AGrad);
			}
			finally
			{
				font.Free();
			}
		}
		
		/// <summary>
		/// Builds an X-axis number pattern from FDecimals in the custom numeric format style, where
		/// '#' is an optional digit and '0' a required one. Positive decimals add that many '#' (2
		/// gives "0.##"). Negative ones add required zeros (-3 gives "0.000"). Zero leaves "0.".
		/// </summary>
		internal string GetXFormatStr()
		{
			int K;
			int R;
			int S;
			string Ret = "0.";
			int RCount;
			int ICount;
			ICount = 0;
			RCount = 0;
			if (this.FDecimals > 0)
			{
				RCount = this.FDecimals;
				R = RCount;
				S = 1;
				// K counts down from the digit count to 0, so the loop runs exactly R times.
				K = RCount - S + 1;
				if (R >= S)
				{
					do
					{
						Ret = Ret + "#";
						K--;
					}
					while (K != 0);
				}
			}
			if (this.FDecimals < 0)
			{
				ICount = -this.FDecimals;
				R = ICount;
				S = 1;
				K = ICount - S + 1;
				if (R >= S)
				{
					do
					{
						Ret = Ret + "0";
						K--;
					}
					while (K != 0);
				}
			}
			// Either the general or the X-specific separator flag adds grouping, so "0.##" becomes
			// "#,##0.##".
			if ((this.FShowSeparator || this.FShowSeparatorX))
			{
				Ret = "#,##" + Ret;
			}
			return Ret;
		}
		
		/// <summary>
		/// Same pattern as GetXFormatStr, except the grouping prefix follows FShowSeparatorY
		/// instead of the X flag.
		/// </summary>
		internal string GetYFormatStr()
		{
			int K;
			int R;
			int S;
			string Ret = "0.";
			int RCount;
			int ICount;
			ICount = 0;
			RCount = 0;
			if (this.FDecimals > 0)
			{
				RCount = this.FDecimals;
				R = RCount;
				S = 1;
				K = RCount - S + 1;
				if (R >= S)
				{
					do
					{
						Ret = Ret + "#";
						K--;
					}
					while (K != 0);
				}
			}
			if (this.FDecimals < 0)
			{
				ICount = -this.FDecimals;
				R = ICount;
				S = 1;
				K = ICount - S + 1;
				if (R >= S)
				{
					do
					{
						Ret = Ret + "0";
						K--;
					}
					while (K != 0);
				}
			}
			if ((this.FShowSeparator || this.FShowSeparatorY))
			{
				Ret = "#,##" + Ret;
			}
			return Ret;
		}
	}
}
