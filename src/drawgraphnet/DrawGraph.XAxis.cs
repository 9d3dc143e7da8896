/*
 * Draws the horizontal value axis of a chart onto the bitmap canvas. DrawXAxis draws the X scale,
 * and DrawHBarAxis draws the value scale of horizontal bar charts, which lies along the same line
 * but uses the Y settings. Both fill in a missing top or step through CalcTop and turn the step
 * into a pixel spacing. They then draw the axis line, mark and label each step outward from the
 * origin, first to the right up to the positive length and then to the left into the negative
 * extent, and finally label the origin. Both leave TextBottom set, and DrawXAxis also sets
 * XLinePX.
 */
using System;
using Borland.Vcl;

namespace drawgraphnet
{
	public partial class DrawGraph : System.IDisposable
	{
		/// <summary>
		/// Lays out the X scale along FOriginY, with positive values over TM pixels right of
		/// FOriginX and negative values over FXAxisNegative pixels left of it. GraphType is not
		/// read here. The method may rewrite FXOffset, FXGrad and FXTop, and it sets XLinePX and
		/// TextBottom.
		/// </summary>
		internal void DrawXAxis(TGraphType GraphType) {
			// Pixel length of the positive part of the axis; the negative part takes the remaining
			// FXAxisNegative pixels of FMaxX.
			int TM = this.FMaxX - this.FXAxisNegative;
			long maxxval = GetMaxXValue();
			TCanvas LCanvas = this.FBitmap.Canvas;
			csNetUtilities.Units.csNetUtilities.NetFontToDelphiFont(LCanvas.Font, this.FLabelFont);
			LCanvas.Font.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FLabelColour);
			LCanvas.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FGraphPen);
			LCanvas.Pen.Width = 1;
			LCanvas.Pen.Style = TPenStyle.psSolid;
			LCanvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FBGColour);
			LCanvas.Brush.Style = TBrushStyle.bsSolid;
			// A rotated label needs a font built through the Windows API, so the canvas font's
			// height, style and face are copied into a LOGFONT. Escapement and orientation are in
			// tenths of a degree, so 900 turns the text 90 degrees to read bottom to top.
			tagLOGFONT lf = new tagLOGFONT();
			lf.lfHeight = LCanvas.Font.Height;
			if (this.FXValuesVertical) { //text runs vertically
				lf.lfEscapement = 900;
				lf.lfOrientation = 900;
			}
			else { //text runs horizontally
				lf.lfEscapement = 0;
				lf.lfOrientation = 0;
			}
			// Font.Style is a set stored as bits, one per TFontStyle ordinal, so each style is
			// tested by masking its bit; 700 and 400 are the standard bold and normal weights.
			if (((byte)LCanvas.Font.Style & (1 << (int)TFontStyle.fsBold)) != 0) {
				lf.lfWeight = 700;
			}
			else {
				lf.lfWeight = 400;
			}
			if (((byte)LCanvas.Font.Style & (1 << (int)TFontStyle.fsItalic)) != 0) {
				lf.lfItalic = 1;
			}
			else {
				lf.lfItalic = 0;
			}
			if (((byte)LCanvas.Font.Style & (1 << (int)TFontStyle.fsUnderline)) != 0) {
				lf.lfUnderline = 1;
			}
			else {
				lf.lfUnderline = 0;
			}
			if (((byte)LCanvas.Font.Style & (1 << (int)TFontStyle.fsStrikeOut)) != 0) {
				lf.lfStrikeOut = 1;
			}
			else {
				lf.lfStrikeOut = 0;
			}
			lf.lfFaceName = LCanvas.Font.Name;
			// The font handle created here is released in the finally block, so it is freed even
			// if drawing throws.
			uint NewFont = Borland.Vcl.Units.Windows.CreateFontIndirect(ref lf);
			try {
				LCanvas.Font.Handle = NewFont;
				LCanvas.Font.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FLabelColour);
				//first check if author wants nonzero start value
				if ((this.FXTop != 0) && (this.FXOffset >= this.FXTop)) {
					// An offset at or above a set top would leave an empty or reversed range, so
					// the start falls back to zero.
					this.FXOffset = 0;
				}
				// Caller-set scale values are kept only when both top and step are nonzero;
				// otherwise CalcTop rewrites step, top and offset in place from the largest X
				// value and the pixel length.
				if ((this.FXTop == 0) || (this.FXGrad == 0)) {
					CalcTop(ref this.FXGrad, ref this.FXTop, ref this.FXOffset, maxxval, TM);
				}
				// XVal is the pixel gap between marks and XLinePX the pixels per axis unit. A
				// 400-pixel axis from 0 to 100 marked every 10 gives XVal 40 and XLinePX 4. A zero
				// range leaves XVal at 0 and XLinePX at 1.
				double XVal = 0;
				this.XLinePX = 1;
				if ((maxxval > 0) || (this.FXAxisNegative == 0)) {
					if ((this.FXTop - this.FXOffset) != 0) {
						XVal = TM * (this.FXGrad / Math.Abs(this.FXTop - this.FXOffset));
						this.XLinePX = TM / Math.Abs(this.FXTop - this.FXOffset);
					}
				}
				else {
					// When no X value is positive and a negative extent exists, the spacing is
					// scaled to the negative pixel length instead of TM.
					if (Math.Abs(this.FXTop - this.FXOffset) != 0) {
						XVal = this.FXAxisNegative * (this.FXGrad / Math.Abs(this.FXTop - this.FXOffset));
						this.XLinePX = this.FXAxisNegative / Math.Abs(this.FXTop - this.FXOffset);
					}
				}
				//mark X axis
				LCanvas.PenPos = Borland.Vcl.Units.Types.Point(this.FOriginX + TM, this.FOriginY);
				// The line runs from the positive end to one pixel beyond the negative end,
				// because LineTo leaves its end point undrawn.
				LCanvas.LineTo(this.FOriginX - this.FXAxisNegative - 1, this.FOriginY);
				string format;
				string outstr;
				format = GetXFormatStr();
				// TextBottom tracks the lowest pixel any label reaches. It starts at the lower
				// edge of the negative Y extent, and half a font height lower when that extent
				// exists and numbers are shown.
				this.TextBottom = this.FOriginY + this.FYAxisNegative;
				if (this.FYAxisNegative > 0) {
					if (this.FShowNumbers == true) {
						this.TextBottom += Math.Abs(LCanvas.Font.Height) / 2;
					}
				}
				// One mark per step from the offset to the top. The count is rounded, so a range
				// of 100 with a step of 30 gives 3 marks, and the checks inside can still stop
				// early.
				for (int intXVal = 1, stop_intXVal = (int)Math.Round(Math.Abs(this.FXTop - this.FXOffset) / this.FXGrad); intXVal <= stop_intXVal; intXVal++) {
					//mark at intervals of FXGrad
					if (this.FYAxisNegative > 0) {
						// When Y has a negative part, the labels under the axis sit inside the
						// plot, so their background takes the plot colour rather than the page
						// colour.
						LCanvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FPlotAreaColour);
					}
					else {
						LCanvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FBGColour);
					}
					// Each tick runs from FXMarkSize pixels below the axis up to it. The pen is
					// placed before the range check, but the tick is only drawn after that check
					// passes.
					LCanvas.PenPos = Borland.Vcl.Units.Types.Point((int)(this.FOriginX + Math.Round(intXVal * XVal)), this.FOriginY + this.FXMarkSize);
					string str;
					if (UseXAxisDates) {
						str = GetDateTimeString(this.FXGrad * intXVal + this.FXOffset);
					}
					else {
						str = Borland.Vcl.Units.SysUtils.FormatFloat(format, (this.FXGrad * intXVal + this.FXOffset));
					}
					outstr = OutXStr(str);
					// Both sides are scaled by ten to the power of one more than the decimal count
					// and rounded, so floating-point drift does not drop the last mark. With 2
					// decimals, 0.1 times 3 becomes 300, equal to a top of 0.3, and is drawn. The
					// loop also stops once a mark would fall past TM pixels.
					if ((long)Math.Round((this.FXGrad * intXVal + this.FXOffset) * (Math.Pow(10, (Math.Abs(this.FDecimals) + 1)))) > (long)Math.Round((Math.Abs(this.FXTop)) * (Math.Pow(10, (Math.Abs(this.Decimals) + 1)))) || (long)Math.Round(intXVal * XVal) > TM) {
						break;
					}
					LCanvas.LineTo((int)(this.FOriginX + Math.Round(intXVal * XVal)), this.FOriginY);
					if (this.FXValuesVertical) { //text runs vertically
						if (this.FShowNumbers == true) {
							if (this.FUseXAxisLabels == false) {
								// Rotated text runs upward from its start point. It therefore
								// starts the label's width plus a 2-pixel gap below the tick and
								// ends just under it. Shifting left by half the font height
								// centres the rotated line on the mark.
								LCanvas.TextOut((int)(this.FOriginX + Math.Round(intXVal * XVal) - Math.Round(Math.Abs(LCanvas.Font.Height) / 2d)), this.FOriginY + (this.FXMarkSize + 2) + LCanvas.TextWidth(outstr), outstr);
								if (this.TextBottom < this.FOriginY + (this.FXMarkSize + 2) + LCanvas.TextWidth(outstr)) {
									this.TextBottom = this.FOriginY + (this.FXMarkSize + 2) + LCanvas.TextWidth(outstr);
								}
							}
							else {
								// With axis labels on, GetXLabel maps the formatted value to the
								// text shown, and that text's width sets both its placement and
								// TextBottom.
								LCanvas.TextOut((int)(this.FOriginX + Math.Round(intXVal * XVal) - Math.Round(Math.Abs(LCanvas.Font.Height) / 2d)), this.FOriginY + (this.FXMarkSize + 2) + LCanvas.TextWidth(GetXLabel(str)), GetXLabel(str));
								if (this.TextBottom < this.FOriginY + (this.FXMarkSize + 2) + LCanvas.TextWidth(GetXLabel(str))) {
									this.TextBottom = this.FOriginY + (this.FXMarkSize + 2) + LCanvas.TextWidth(GetXLabel(str));
								}
							}
						}
					}
					else if (this.FShowNumbers == true) {
						if (this.FUseXAxisLabels == false) {
							// Horizontal labels are centred on the tick by half their width and
							// sit 2 pixels below its end, so they reach one font height further
							// down.
							LCanvas.TextOut((int)(this.FOriginX + Math.Round(intXVal * XVal) - Math.Round(LCanvas.TextWidth(outstr) / 2d)), this.FOriginY + (this.FXMarkSize + 2), outstr);
							if (this.TextBottom < this.FOriginY + (this.FXMarkSize + 2) + Math.Abs(LCanvas.Font.Height)) {
								this.TextBottom = this.FOriginY + (this.FXMarkSize + 2) + Math.Abs(LCanvas.Font.Height);
							}
						}
						else {
							LCanvas.TextOut((int)(this.FOriginX + Math.Round(intXVal * XVal) - Math.Round(LCanvas.TextWidth(GetXLabel(str)) / 2d)), this.FOriginY + (this.FXMarkSize + 2), GetXLabel(str));
							if (this.TextBottom < this.FOriginY + (this.FXMarkSize + 2) + Math.Abs(LCanvas.Font.Height)) {
								this.TextBottom = this.FOriginY + (this.FXMarkSize + 2) + Math.Abs(LCanvas.Font.Height);
							}
						}
					}
				}
				// Negative marks walk left from the origin, with values stepping down from the
				// offset. The loop runs only while XVal is positive and ends when a mark would
				// pass FXAxisNegative pixels.
				for (int intXValn = 1; XVal > 0; intXValn++) {
					//  Mark at intervals of FXGrad
					string str;
					if (UseXAxisDates) {
						str = GetDateTimeString(-1 * this.FXGrad * intXValn + this.FXOffset);
					}
					else {
						str = Borland.Vcl.Units.SysUtils.FormatFloat(format, -1 * this.FXGrad * intXValn + this.FXOffset);
					}
					outstr = OutXStr(str);
					// Unlike the positive side there is no value check here, only the pixel limit.
					if ((long)Math.Round(intXValn * XVal) > this.FXAxisNegative) {
						break;
					}
					if (this.FYAxisNegative > 0) {
						LCanvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FPlotAreaColour);
					}
					else {
						LCanvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FBGColour);
					}
					LCanvas.PenPos = Borland.Vcl.Units.Types.Point((int)(this.FOriginX - Math.Round(intXValn * XVal)), this.FOriginY + this.FXMarkSize);
					LCanvas.LineTo((int)(this.FOriginX - Math.Round(intXValn * XVal)), this.FOriginY);
					if (this.FXValuesVertical) { //text runs vertically
						if (this.FShowNumbers == true) {
							if (this.FUseXAxisLabels == false) {
								// Placement mirrors the positive side, with the tick position
								// taken left of the origin.
								LCanvas.TextOut((int)(this.FOriginX - Math.Round(intXValn * XVal) - Math.Round(Math.Abs(LCanvas.Font.Height) / 2d)), this.FOriginY + (this.FXMarkSize + 2) + LCanvas.TextWidth(outstr), outstr);
								if (this.TextBottom < this.FOriginY + (this.FXMarkSize + 2) + LCanvas.TextWidth(outstr)) {
									this.TextBottom = this.FOriginY + (this.FXMarkSize + 2) + LCanvas.TextWidth(outstr);
								}
							}
							else {
								LCanvas.TextOut((int)(this.FOriginX - Math.Round(intXValn * XVal) - Math.Round(Math.Abs(LCanvas.Font.Height) / 2d)), this.FOriginY + (this.FXMarkSize + 2) + LCanvas.TextWidth(GetXLabel(str)), GetXLabel(str));
								if (this.TextBottom < this.FOriginY + (this.FXMarkSize + 2) + LCanvas.TextWidth(GetXLabel(str))) {
									this.TextBottom = this.FOriginY + (this.FXMarkSize + 2) + LCanvas.TextWidth(GetXLabel(str));
								}
							}
						}
					}
					else if (this.FShowNumbers == true) {
						if (this.FUseXAxisLabels == false) {
							LCanvas.TextOut((int)(this.FOriginX - Math.Round(intXValn * XVal) - Math.Round(LCanvas.TextWidth(outstr) / 2d)), this.FOriginY + (this.FXMarkSize + 2), outstr);
							if (this.TextBottom < this.FOriginY + (this.FXMarkSize + 2) + Math.Abs(LCanvas.Font.Height)) {
								this.TextBottom = this.FOriginY + (this.FXMarkSize + 2) + Math.Abs(LCanvas.Font.Height);
							}
						}
						else {
							LCanvas.TextOut((int)(this.FOriginX - Math.Round(intXValn * XVal) - Math.Round(LCanvas.TextWidth(GetXLabel(str)) / 2d)), this.FOriginY + (this.FXMarkSize + 2), GetXLabel(str));
							if (this.TextBottom < this.FOriginY + (this.FXMarkSize + 2) + Math.Abs(LCanvas.Font.Height)) {
								this.TextBottom = this.FOriginY + (this.FXMarkSize + 2) + Math.Abs(LCanvas.Font.Height);
							}
						}
					}
				}
				// The origin gets its own label showing the offset value, drawn only when the plot
				// has no part below the axis.
				if (UseXAxisDates) {
					outstr = OutXStr(GetDateTimeString(this.FXOffset));
				}
				else {
					outstr = OutXStr(Borland.Vcl.Units.SysUtils.FormatFloat(format, this.FXOffset));
				}
				if (this.FYAxisNegative == 0) {
					if (this.FShowNumbers == true) {
						if (this.FXValuesVertical) { //text runs vertically
							if (this.FUseXAxisLabels == false) {
								// This branch shifts by half of Font.Size, which is in points,
								// where the marks use the pixel Font.Height.
								LCanvas.TextOut((int)(this.FOriginX - Math.Round(Math.Abs(LCanvas.Font.Size) / 2d)), this.FOriginY + (this.FXMarkSize + 2) + LCanvas.TextWidth(outstr), outstr);
							}
							else {
								// The text passed to GetXLabel is the offset in general format
								// with 15 significant digits, not the axis format string used for
								// the marks.
								LCanvas.TextOut((int)(this.FOriginX - Math.Round(Math.Abs(LCanvas.Font.Size) / 2d)), this.FOriginY + (this.FXMarkSize + 2) + LCanvas.TextWidth(GetXLabel(Borland.Vcl.Units.SysUtils.FloatToStrF(this.FXOffset, TFloatFormat.ffGeneral, 15, 0))), GetXLabel(Borland.Vcl.Units.SysUtils.FloatToStrF(this.FXOffset, TFloatFormat.ffGeneral, 15, 0)));
							}
						}
						else if (this.FUseXAxisLabels == false) {
							LCanvas.TextOut((int)(this.FOriginX - Math.Round(LCanvas.TextWidth(outstr) / 2d)), this.FOriginY + (this.FXMarkSize + 2), outstr);
						}
						else {
							LCanvas.TextOut((int)(this.FOriginX - Math.Round(LCanvas.TextWidth(GetXLabel(Borland.Vcl.Units.SysUtils.FloatToStrF(this.FXOffset, TFloatFormat.ffGeneral, 15, 0))) / 2d)), this.FOriginY + (this.FXMarkSize + 2), GetXLabel(Borland.Vcl.Units.SysUtils.FloatToStrF(this.FXOffset, TFloatFormat.ffGeneral, 15, 0)));
						}
					}
				}
			}
			finally {
				// The font is built in both orientations, so its handle is freed here on every
				// path.
				Borland.Vcl.Units.Windows.DeleteObject(NewFont);
			}
		}
		
		/// <summary>
		/// Draws the value scale of a horizontal bar chart along FOriginY from the Y-axis fields,
		/// with TM pixels right for positive values and FYAxisNegative pixels left. GraphType
		/// chooses how the largest value is found. Unlike DrawXAxis, it draws grid lines and can
		/// show percent labels. It also leaves TextBottom as the label extent below the marks
		/// rather than a canvas coordinate.
		/// </summary>
		internal void DrawHBarAxis(TGraphType GraphType) {
			TCanvas LCanvas = this.FBitmap.Canvas;
			csNetUtilities.Units.csNetUtilities.NetFontToDelphiFont(LCanvas.Font, this.FLabelFont);
			LCanvas.Font.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FLabelColour);
			LCanvas.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FGraphPen);
			LCanvas.Pen.Width = 1;
			LCanvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FBGColour);
			// A clear brush lets labels draw without a filled background.
			LCanvas.Brush.Style = TBrushStyle.bsClear;
			// The positive length comes from FMaxY because the value axis of this chart runs
			// horizontally.
			ushort TM = (ushort)(this.FMaxY - this.FYAxisNegative);
			int maxval;
			// Stacked bars are scaled to their largest stack. Other bar types are scaled to the
			// largest single bar, raised to the largest line value when lines are drawn with the
			// bars and line colours exist.
			if (GraphType == TGraphType.gtHStackedBar) {
				maxval = GetMaxStackedValue();
			}
			else {
				// Total is recomputed as the sum of absolute values, one per entry of NameList, so
				// ValueList must hold at least that many numbers StrToFloat can parse.
				this.Total = 0;
				int intLoop = 0;
				for (int intLoop_stop = this.NameList.Count - 1; intLoop <= intLoop_stop; ++intLoop) {
					this.Total = this.Total + Math.Abs(Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(intLoop)));
				}
				maxval = (int)GetMaxBValue();
				if (this.FShowLinesWithBars && this.LColourList.Count > 0) {
					int val = (int)GetMaxYValue();
					if (val > maxval) {
						maxval = val;
					}
				}
			}
			//first check if author wants nonzero start value
			if ((this.FYTop != 0) && (this.FYOffset >= this.FYTop)) {
				// Same rule as the X axis: an offset at or above a set top is dropped to zero.
				this.FYOffset = 0;
			}
			if ((this.FYTop == 0) || (this.FYGrad == 0)) {
				// CalcTop fills step, top and offset in place from maxval and TM when either the
				// top or the step is zero.
				CalcTop(ref this.FYGrad, ref this.FYTop, ref this.FYOffset, maxval, TM);
			}
			// YVal is the pixel gap between value marks: 300 pixels from 0 to 60 every 10 gives
			// 50. A zero range leaves it at 0, which skips the negative loop.
			double YVal = 0;
			if (maxval > 0 || this.FYAxisNegative == 0) {
				if (this.FYTop - this.FYOffset != 0) {
					YVal = TM * (this.FYGrad / (this.FYTop - this.FYOffset));
				}
			}
			else {
				// With no positive value and a negative extent, spacing is scaled to the negative
				// pixel length.
				if (Math.Abs(this.FYTop) - this.FYOffset != 0) {
					YVal = this.FYAxisNegative * (this.FYGrad / Math.Abs(this.FYTop - this.FYOffset));
				}
			}
			LCanvas.PenPos = Borland.Vcl.Units.Types.Point(this.FOriginX + TM, this.FOriginY);
			LCanvas.LineTo(this.FOriginX - this.FYAxisNegative - 1, this.FOriginY);
			string format;
			string outstr;
			format = GetFormatStr();
			// TextBottom here holds only the label extent: the widest label when text is vertical,
			// or one font height when it is horizontal.
			this.TextBottom = 0;
			// One mark per rounded step count, stopped early by the same scaled value check and
			// pixel limit as the X axis.
			for (int i = 1, stop_i = (int)Math.Round(Math.Abs(this.FYTop - this.FYOffset) / this.FYGrad); i <= stop_i; i++) {
				LCanvas.PenPos = Borland.Vcl.Units.Types.Point((int)(this.FOriginX + Math.Round(i * YVal)), this.FOriginY + this.FYMarkSize);
				string str = Borland.Vcl.Units.SysUtils.FormatFloat(format, this.FYGrad * i + this.FYOffset);
				outstr = OutStr(str);
				if ((long)Math.Round((this.FYGrad * i + this.FYOffset) * (Math.Pow(10, (Math.Abs(this.FDecimals) + 1)))) > (long)Math.Round((Math.Abs(this.FYTop)) * (Math.Pow(10, (Math.Abs(this.Decimals) + 1)))) || (long)Math.Round(i * YVal) > TM) {
					break;
				}
				LCanvas.LineTo((int)(this.FOriginX + Math.Round(i * YVal)), this.FOriginY);
				// Grid lines continue from the tick up across the bar area, FMaxX pixels above the
				// axis, in the grid colour and style. The pen is then set back to the solid graph
				// pen for the next tick.
				if (this.FShowGrid == true) {
					LCanvas.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FGridColour);
					LCanvas.Pen.Style = this.FGridStyle;
					LCanvas.LineTo((int)(this.FOriginX + Math.Round(i * YVal)), this.FOriginY - this.FMaxX);
					LCanvas.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FGraphPen);
					LCanvas.Pen.Style = TPenStyle.psSolid;
				}
				// A rotated font is built for each vertical label and freed in its own finally
				// block before the next mark.
				if (this.FXValuesVertical == true) { //text runs vertically
					tagLOGFONT lf = new tagLOGFONT();
					lf.lfHeight = LCanvas.Font.Height;
					lf.lfEscapement = 900;
					lf.lfOrientation = 900;
					if (((byte)LCanvas.Font.Style & (1 << (int)TFontStyle.fsBold)) != 0) {
						lf.lfWeight = 700;
					}
					else {
						lf.lfWeight = 400;
					}
					if (((byte)LCanvas.Font.Style & (1 << (int)TFontStyle.fsItalic)) != 0) {
						lf.lfItalic = 1;
					}
					else {
						lf.lfItalic = 0;
					}
					if (((byte)LCanvas.Font.Style & (1 << (int)TFontStyle.fsUnderline)) != 0) {
						lf.lfUnderline = 1;
					}
					else {
						lf.lfUnderline = 0;
					}
					if (((byte)LCanvas.Font.Style & (1 << (int)TFontStyle.fsStrikeOut)) != 0) {
						lf.lfStrikeOut = 1;
					}
					else {
						lf.lfStrikeOut = 0;
					}
					lf.lfFaceName = LCanvas.Font.Name;
					uint NewFont = Borland.Vcl.Units.Windows.CreateFontIndirect(ref lf);
					try {
						LCanvas.Font.Handle = NewFont;
						LCanvas.Font.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FLabelColour);
						if (this.FShowNumbers == true) {
							if (this.FShowPercent == true) {
								// Percent mode appends % to the formatted value and bypasses both
								// OutStr and the axis labels.
								LCanvas.TextOut((int)(this.FOriginX + Math.Round(i * YVal) - Math.Round(Math.Abs(LCanvas.Font.Height) / 2d)), this.FOriginY + (this.FYMarkSize + 2) + LCanvas.TextWidth(str + "%"), str + "%");
								if (LCanvas.TextWidth(str + "%") > this.TextBottom) {
									this.TextBottom = LCanvas.TextWidth(str + "%");
								}
							}
							else if (this.FUseYAxisLabels == false) {
								LCanvas.TextOut((int)(this.FOriginX + Math.Round(i * YVal) - Math.Round(Math.Abs(LCanvas.Font.Height) / 2d)), this.FOriginY + (this.FYMarkSize + 2) + LCanvas.TextWidth(outstr), outstr);
								if (LCanvas.TextWidth(outstr) > this.TextBottom) {
									this.TextBottom = LCanvas.TextWidth(outstr);
								}
							}
							else {
								LCanvas.TextOut((int)(this.FOriginX + Math.Round(i * YVal) - Math.Round(Math.Abs(LCanvas.Font.Height) / 2d)), this.FOriginY + (this.FYMarkSize + 2) + LCanvas.TextWidth(GetYLabel(str)), GetYLabel(str));
								if (LCanvas.TextWidth(GetYLabel(str)) > this.TextBottom) {
									this.TextBottom = LCanvas.TextWidth(GetYLabel(str));
								}
							}
						}
					}
					finally {
						Borland.Vcl.Units.Windows.DeleteObject(NewFont);
					}
				}
				else if (this.FShowNumbers == true) {
					if (this.FShowPercent == true) {
						LCanvas.TextOut((int)(this.FOriginX + Math.Round(i * YVal) - Math.Round(LCanvas.TextWidth(str + "%") / 2d)), this.FOriginY + (this.FYMarkSize + 2), str + "%");
						// Horizontal labels share one font height, so TextBottom is assigned
						// rather than compared.
						this.TextBottom = Math.Abs(LCanvas.Font.Height);
					}
					else if (this.FUseYAxisLabels == false) {
						LCanvas.TextOut((int)(this.FOriginX + Math.Round(i * YVal) - Math.Round(LCanvas.TextWidth(outstr) / 2d)), this.FOriginY + (this.FYMarkSize + 2), outstr);
						this.TextBottom = Math.Abs(LCanvas.Font.Height);
					}
					else {
						LCanvas.TextOut((int)(this.FOriginX + Math.Round(i * YVal) - Math.Round(LCanvas.TextWidth(GetYLabel(str)) / 2d)), this.FOriginY + (this.FYMarkSize + 2), GetYLabel(str));
						this.TextBottom = Math.Abs(LCanvas.Font.Height);
					}
				}
			}
			// Negative marks step left from the origin with values below the offset, ending when a
			// mark would pass FYAxisNegative pixels.
			for (int i = 1; YVal > 0; i++) {
				string str = Borland.Vcl.Units.SysUtils.FormatFloat(format, -1 * (this.FYGrad * i) + this.FYOffset);
				outstr = OutStr(str);
				if ((long)Math.Round(i * YVal) > this.FYAxisNegative) {
					break;
				}
				LCanvas.PenPos = Borland.Vcl.Units.Types.Point((int)(this.FOriginX - Math.Round(i * YVal)), this.FOriginY + this.FYMarkSize);
				LCanvas.LineTo((int)(this.FOriginX - Math.Round(i * YVal)), this.FOriginY);
				if (this.FShowGrid == true) {
					LCanvas.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FGridColour);
					LCanvas.Pen.Style = this.FGridStyle;
					LCanvas.LineTo((int)(this.FOriginX - Math.Round(i * YVal)), this.FOriginY - this.FMaxX);
					LCanvas.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FGraphPen);
					LCanvas.Pen.Style = TPenStyle.psSolid;
				}
				if (this.FXValuesVertical == true) { //text runs vertically
					tagLOGFONT lf = new tagLOGFONT();
					lf.lfHeight = LCanvas.Font.Height;
					lf.lfEscapement = 900;
					lf.lfOrientation = 900;
					if (((byte)LCanvas.Font.Style & (1 << (int)TFontStyle.fsBold)) != 0) {
						lf.lfWeight = 700;
					}
					else {
						lf.lfWeight = 400;
					}
					if (((byte)LCanvas.Font.Style & (1 << (int)TFontStyle.fsItalic)) != 0) {
						lf.lfItalic = 1;
					}
					else {
						lf.lfItalic = 0;
					}
					if (((byte)LCanvas.Font.Style & (1 << (int)TFontStyle.fsUnderline)) != 0) {
						lf.lfUnderline = 1;
					}
					else {
						lf.lfUnderline = 0;
					}
					if (((byte)LCanvas.Font.Style & (1 << (int)TFontStyle.fsStrikeOut)) != 0) {
						lf.lfStrikeOut = 1;
					}
					else {
						lf.lfStrikeOut = 0;
					}
					// This loop takes the face name from FLabelFont rather than from the canvas
					// font.
					lf.lfFaceName = this.FLabelFont.Name;
					uint NewFont = Borland.Vcl.Units.Windows.CreateFontIndirect(ref lf);
					try {
						LCanvas.Font.Handle = NewFont;
						LCanvas.Font.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FLabelColour);
						if (this.FShowNumbers == true) {
							if (this.FShowPercent == true) {
								LCanvas.TextOut((int)(this.FOriginX - Math.Round(i * YVal) - Math.Round(Math.Abs(LCanvas.Font.Height) / 2d)), this.FOriginY + (this.FYMarkSize + 2) + LCanvas.TextWidth(str + "%"), str + "%");
								if (LCanvas.TextWidth(str + "%") > this.TextBottom) {
									this.TextBottom = LCanvas.TextWidth(str + "%");
								}
							}
							else if (this.FUseYAxisLabels == false) {
								LCanvas.TextOut((int)(this.FOriginX - Math.Round(i * YVal) - Math.Round(Math.Abs(LCanvas.Font.Height) / 2d)), this.FOriginY + (this.FYMarkSize + 2) + LCanvas.TextWidth(outstr), outstr);
								if (LCanvas.TextWidth(outstr) > this.TextBottom) {
									this.TextBottom = LCanvas.TextWidth(outstr);
								}
							}
							else {
								LCanvas.TextOut((int)(this.FOriginX - Math.Round(i * YVal) - Math.Round(Math.Abs(LCanvas.Font.Height) / 2d)), this.FOriginY + (this.FYMarkSize + 2) + LCanvas.TextWidth(GetYLabel(str)), GetYLabel(str));
								if (LCanvas.TextWidth(GetYLabel(str)) > this.TextBottom) {
									this.TextBottom = LCanvas.TextWidth(GetYLabel(str));
								}
							}
						}
					}
					finally {
						Borland.Vcl.Units.Windows.DeleteObject(NewFont);
					}
				}
				else if (this.FShowNumbers == true) {
					if (this.FShowPercent == true) {
						LCanvas.TextOut((int)(this.FOriginX - Math.Round(i * YVal) - Math.Round(LCanvas.TextWidth(str + "%") / 2d)), this.FOriginY + (this.FYMarkSize + 2), str + "%");
						this.TextBottom = Math.Abs(LCanvas.Font.Height);
					}
					else if (this.FUseYAxisLabels == false) {
						LCanvas.TextOut((int)(this.FOriginX - Math.Round(i * YVal) - Math.Round(LCanvas.TextWidth(outstr) / 2d)), this.FOriginY + (this.FYMarkSize + 2), outstr);
						this.TextBottom = Math.Abs(LCanvas.Font.Height);
					}
					else {
						LCanvas.TextOut((int)(this.FOriginX - Math.Round(i * YVal) - Math.Round(LCanvas.TextWidth(GetYLabel(str)) / 2d)), this.FOriginY + (this.FYMarkSize + 2), GetYLabel(str));
						this.TextBottom = Math.Abs(LCanvas.Font.Height);
					}
				}
			}
			// The origin is labelled whenever numbers are shown, with or without a negative
			// extent. Percent mode shows a literal 0%; otherwise the offset is shown.
			if (this.FShowNumbers == true) {
				outstr = OutStr(Borland.Vcl.Units.SysUtils.FormatFloat(format, this.FYOffset));
				if (this.FXValuesVertical == true) { //text runs vertically
					if (this.FShowPercent == true) {
						LCanvas.TextOut((int)(this.FOriginX - Math.Round(Math.Abs(LCanvas.Font.Height) / 2d)), this.FOriginY + (this.FYMarkSize + 2) + LCanvas.TextWidth("0%"), "0%");
					}
					else if (this.FUseYAxisLabels == false) {
						LCanvas.TextOut((int)(this.FOriginX - Math.Round(Math.Abs(LCanvas.Font.Height) / 2d)), this.FOriginY + (this.FYMarkSize + 2) + LCanvas.TextWidth(outstr), outstr);
					}
					else {
						// The text passed to GetYLabel is the offset in general 15-digit format
						// rather than the axis format used for the marks.
						LCanvas.TextOut((int)(this.FOriginX - Math.Round(Math.Abs(LCanvas.Font.Height) / 2d)), this.FOriginY + (this.FYMarkSize + 2) + LCanvas.TextWidth(GetYLabel(Borland.Vcl.Units.SysUtils.FloatToStrF(this.FYOffset, TFloatFormat.ffGeneral, 15, 0))), GetYLabel(Borland.Vcl.Units.SysUtils.FloatToStrF(this.FYOffset, TFloatFormat.ffGeneral, 15, 0)));
					}
				}
				else if (this.FShowPercent == true) {
					LCanvas.TextOut((int)(this.FOriginX - Math.Round(LCanvas.TextWidth("0%") / 2d)), this.FOriginY + (this.FYMarkSize + 2), "0%");
				}
				else if (this.FUseYAxisLabels == false) {
					LCanvas.TextOut((int)(this.FOriginX - Math.Round(LCanvas.TextWidth(outstr) / 2d)), this.FOriginY + (this.FYMarkSize + 2), outstr);
				}
				else {
					LCanvas.TextOut((int)(this.FOriginX - Math.Round(LCanvas.TextWidth(GetYLabel(Borland.Vcl.Units.SysUtils.FloatToStrF(this.FYOffset, TFloatFormat.ffGeneral, 15, 0))) / 2d)), this.FOriginY + (this.FYMarkSize + 2), GetYLabel(Borland.Vcl.Units.SysUtils.FloatToStrF(this.FYOffset, TFloatFormat.ffGeneral, 15, 0)));
				}
			}
		}
	}
}
