/*
 * Renders a chart of one of six types (pie, vertical or horizontal bars, line, vertical or
 * horizontal stacked bars) onto a VCL bitmap, built from parallel string lists of names, values
 * and colours. GetGraph is the entry point. It rejects a chart type whose data list is empty, then
 * calls DoPalette to rebuild the bitmap and palette, then calls the type's plot routine followed
 * by legend, title and axis text, so those land on top of the plot. All routines share state
 * through the fields: the bitmap canvas, sizes, colours, fonts and FImageMapText, which collects
 * HTML map areas during drawing. OutStr and GetFormatStr build the number text that DrawPie writes
 * beside slices.
 */
using csNetUtilities.Units;
using Borland.Vcl;
using Borland.Vcl.Units;
using Borland.Delphi.Units;
using Borland.Delphi;
using System.Drawing;
using System;

namespace drawgraphnet
{
    using csNetUtilities = csNetUtilities.Units.csNetUtilities;
    using Math = System.Math;

    [TUnitName("drawgraphnet")]
    public partial class DrawGraph : IDisposable
    {
        /// <summary>
        /// Numeric text for each item, parsed with StrToFloat; read by the same index as NameList
        /// and ColourList, and DrawPie loops to NameList.Count, so this list needs at least that
        /// many entries.
        /// </summary>
        internal TStringList ValueList;
        internal TStringList ColourList;
        /// <summary>
        /// Item names; for vertical and horizontal bar charts an empty list makes GetGraph throw
        /// before anything is drawn.
        /// </summary>
        internal TStringList NameList;
        /// <summary>
        /// Drawing target; DoPalette frees and recreates it on every GetGraph call, so a canvas
        /// taken from an earlier bitmap no longer refers to the current image.
        /// </summary>
        internal TBitmap FBitmap;
        /// <summary>
        /// GetGraph overlays lines on bar charts only when this list is non-empty and
        /// FShowLinesWithBars is set.
        /// </summary>
        internal TStringList XList;
        internal TStringList YList;
        /// <summary>
        /// Line colours; DoPalette counts them for line graphs, and for bar charts too when
        /// FShowLinesWithBars is set.
        /// </summary>
        internal TStringList LColourList;
        /// <summary>
        /// For line graphs an empty list makes GetGraph throw.
        /// </summary>
        internal TStringList LNameList;
        internal TStringList StackedNameList;
        /// <summary>
        /// For either stacked type an empty list makes GetGraph throw.
        /// </summary>
        internal TStringList StackedGroupList;
        internal TStringList StackedValueList;
        /// <summary>
        /// Stacked colours, upper-cased and counted by DoPalette for both stacked types.
        /// </summary>
        internal TStringList StackedColourList;
        internal short FWidth;
        internal short FHeight;
        internal short FCentreX;
        internal short FCentreY;
        /// <summary>
        /// DrawPie turns an even diameter into the next odd one and writes it back here, so the
        /// change persists for later calls.
        /// </summary>
        internal short FPieDia;
        /// <summary>
        /// Pie labels sit on a radius FOffset beyond the rim horizontally and 2*FOffset beyond it
        /// vertically.
        /// </summary>
        internal short FOffset;
        internal System.Drawing.Color FBGColour;
        internal System.Drawing.Color FGraphPen;
        internal bool FShowLabel;
        internal bool FShowPercent;
        internal bool FShowNumbers;
        internal System.Drawing.Font FLabelFont;
        internal System.Drawing.Color FLabelBGColour;
        internal System.Drawing.Color FLabelColour;
        internal bool FLabelTransparent;
        internal short FLegendX;
        internal short FLegendY;
        internal short FSquare;
        internal short FPadding;
        internal bool FShowLegend;
        internal bool FShowLegendBox;
        internal System.Drawing.Font FLegendFont;
        internal System.Drawing.Color FLegendBGColour;
        internal System.Drawing.Color FLegendTextColour;
        internal bool FLegendVertical;
        internal short FTitleX;
        internal short FTitleY;
        internal System.Drawing.Font FTitleFont;
        internal System.Drawing.Color FTitleColour;
        internal System.Drawing.Color FTitleBGColour;
        internal string FTitle;
        internal bool FTitleTransparent;
        internal System.Drawing.Font FAxisTextFont;
        internal System.Drawing.Color FAxisTextColour;
        internal System.Drawing.Color FAxisTextBGColour;
        internal string FXAxisText;
        internal string FYAxisText;
        /// <summary>
        /// Positive: up to that many optional decimals; negative: exactly that many fixed decimals;
        /// see GetFormatStr.
        /// </summary>
        internal int FDecimals;
        internal short FOriginX;
        internal short FOriginY;
        internal short FMaxX;
        internal short FMaxY;
        internal int FBarWidth;
        internal int FBarGap;
        internal short FYAxisNegative;
        internal short FXAxisNegative;
        internal double FYGrad;
        internal double FYTop;
        /// <summary>
        /// DrawPie declares its own local Total, so this field is neither read nor written there.
        /// </summary>
        internal double Total;
        internal int FRNDColour;
        internal bool FLabelVertical;
        internal int TextLeft;
        internal int TextBottom;
        internal bool FShowGrid;
        internal TPenStyle FGridStyle;
        internal System.Drawing.Color FGridColour;
        internal bool FShowBarTotal;
        internal bool FShowTotalIfZero;
        internal System.Drawing.Color FTransColour;
        internal bool FTransparent;
        internal double FXTop;
        internal double FXGrad;
        internal bool FXValuesVertical;
        internal short FLineWidth;
        internal TPointStyle FPointStyle;
        internal short FPointSize;
        internal TStringList XAxisValues;
        internal TStringList YAxisValues;
        internal bool FUseXAxisLabels;
        internal bool FUseYAxisLabels;
        internal double FXOffset;
        internal double FYOffset;
        internal short FXMarkSize;
        internal short FYMarkSize;
        /// <summary>
        /// OutStr wraps pie values in these two strings, putting the prefix after a leading minus
        /// sign; pie percentages get neither.
        /// </summary>
        internal string FPrefix;
        internal string FSuffix;
        internal string FPrefixX;
        internal string FPrefixY;
        internal string FSuffixX;
        internal string FSuffixY;
        /// <summary>
        /// Adds thousands grouping to the pattern built by GetFormatStr.
        /// </summary>
        internal bool FShowSeparator;
        internal bool FShowSeparatorX;
        internal bool FShowSeparatorY;
        internal System.Drawing.Color FPlotAreaColour;
        internal System.Drawing.Font FTextFont;
        internal System.Drawing.Color FTextColour;
        internal System.Drawing.Color FTextBGColour;
        internal TTextItem[] TextList;
        internal int TextListCount;
        internal bool FShowLine;
        internal bool FAxisTextTransparent;
        internal bool FTextTransparent;
        /// <summary>
        /// When set, drawing routines append map areas to FImageMapText and GetGraph wraps them in
        /// a map element named FIMName.
        /// </summary>
        internal bool FUseImageMap;
        internal bool FIMDataArea;
        internal bool FIMLabel;
        internal bool FIMLegend;
        /// <summary>
        /// Cleared at the start of each GetGraph call and filled during drawing.
        /// </summary>
        internal string FImageMapText;
        internal TStringList IMURLList;
        internal TStringList IMTitleList;
        internal string FIMName;
        internal string FImageMapExtra;
        internal TStringList IMAreaExtra;
        internal System.Drawing.Font FLineGraphFont;
        internal System.Drawing.Color FLineGraphTextColour;
        internal System.Drawing.Color FLineGraphTextBGColour;
        internal bool FLineGraphTextTransparent;
        internal int LineGraphTextListCount;
        internal TTextItem[] LineGraphTextList;
        internal TTextAlign FLineGraphTextAlign;
        internal int FLineGraphTextXOffset;
        internal int FLineGraphTextYOffset;
        internal double XLinePX;
        internal double YLinePX;
        internal bool FLineGraphTextLeader;
        internal bool FLineGraphTextBorder;
        internal System.Drawing.Color FLineGraphLeaderColour;
        internal System.Drawing.Color FLineGraphBorderColour;
        internal TTextAlign FTitleTextAlign;
        internal bool FShowPlotBorder;
        internal bool FHideVGrid;
        internal bool FHideHGrid;
        internal bool FUseXAxisDates;
        internal bool FUseYAxisDates;
        internal TDateTimeFormat FDateTimeFormat;
        internal TStackedTextAlign FStackedTextAlign;
        internal System.Drawing.Font FStackedTextFont;
        internal bool FStackedTextTransparent;
        internal System.Drawing.Color FStackedTextColour;
        internal System.Drawing.Color FStackedTextBGColour;
        internal bool FShowStackedValue;
        internal TTextAlign FLegendAlign;
        internal string FDateFormat;
        internal string FTimeFormat;
        internal string DefaultShortDate;
        internal string DefaultLongTime;
        /// <summary>
        /// Drawn after everything else whenever the list is non-empty.
        /// </summary>
        internal TStringList ExtraLines;
        internal bool FLegendInvert;
        internal bool FLegendHideEmptyNames;
        /// <summary>
        /// Selects the validation rule, the palette source lists and the drawing sequence in
        /// GetGraph.
        /// </summary>
        internal TGraphType FGraphType;
        internal bool FUseRNDColour;
        /// <summary>
        /// In degrees; DrawPie converts it to radians, and an angle of 0 places the first slice
        /// edge straight below the centre.
        /// </summary>
        internal float FStartAngle;
        internal double FXPixelsPerUnit;
        internal double FYPixelsPerUnit;
        internal int FFirstBarPos;
        internal int FLastBarPos;
        internal bool FShowTrendLine;
        internal System.Drawing.Color FTrendLineColour;
        internal int FTrendLineWidth;
        internal double FReadXGrad;
        internal double FReadXTop;
        internal double FReadYGrad;
        internal double FReadYTop;
        internal int FReadBarGap;
        internal int FReadBarWidth;
        internal string FTrendLineName;
        internal bool FBarTotalVertical;
        /// <summary>
        /// For bar charts this adds the line colours to the palette and draws lines over the bars.
        /// </summary>
        internal bool FShowLinesWithBars;
        protected internal bool Disposed_;
        /// <summary>
        /// Runs the whole render. The order matters: DoPalette must come first because it replaces
        /// FBitmap, and every later routine paints on the new canvas. Pie charts have no empty-data
        /// check here; with no items DrawPie draws nothing.
        /// </summary>
        internal void GetGraph()
        {
            // Reset so that areas from a previous render don't pile up in the map text.
            FImageMapText = "";
            // && binds tighter than ||, so each chart type is tested only against its own data
            // list.
            if ((FGraphType == TGraphType.gtVBar || FGraphType == TGraphType.gtHBar) && NameList.Count == 0 || 
                (FGraphType == TGraphType.gtLine && LNameList.Count == 0) || 
                (FGraphType == TGraphType.gtVStackedBar || FGraphType == TGraphType.gtHStackedBar) && StackedGroupList.Count == 0)
                throw new EInvalidGraphic("No data items or points definded.");
            DoPalette(FGraphType);
            // Within each case the plot is drawn first, then optional trend line or line overlay,
            // then legend, title and axis text, so the labels are painted over the plot.
            switch (FGraphType)
            {
                case TGraphType.gtPie:
                    DrawPie();
                    DrawLegend();
                    DrawTitle();
                    break;
                case TGraphType.gtVBar:
                    DrawBar();
                    if (FShowTrendLine)
                        DrawTrendLine();
                    if (FShowLinesWithBars && XList.Count > 0)
                        DrawLineWithBars(TGraphType.gtVBar);
                    DrawLegend();
                    DrawTitle();
                    DrawAxisText(TGraphType.gtVBar);
                    break;
                case TGraphType.gtHBar:
                    DrawBarHorizontal();
                    if (FShowTrendLine)
                        DrawTrendLine();
                    if (FShowLinesWithBars && XList.Count > 0)
                        DrawLineWithBars(TGraphType.gtHBar);
                    DrawLegend();
                    DrawTitle();
                    DrawAxisText(TGraphType.gtHBar);
                    break;
                case TGraphType.gtLine:
                    DrawLineGraph();
                    DrawLineLegend();
                    DrawTitle();
                    DrawAxisText(TGraphType.gtLine);
                    DrawLineGraphText();
                    break;
                case TGraphType.gtVStackedBar:
                    DrawVStackedBar();
                    DrawStackedLegend();
                    DrawTitle();
                    DrawAxisText(TGraphType.gtVStackedBar);
                    break;
                case TGraphType.gtHStackedBar:
                    DrawHStackedBar();
                    DrawStackedLegend();
                    DrawTitle();
                    DrawAxisText(TGraphType.gtHStackedBar);
                    break;
            }
            // Free text and extra lines are drawn for every chart type, after the type-specific
            // drawing.
            DrawText();
            if (ExtraLines.Count > 0)
                DrawExtraLines();
            // FIMName is used for both the name and the id attribute; FImageMapExtra is placed
            // after the collected areas, inside the map element.
            if (FUseImageMap)
                FImageMapText = "<map name=\"" + FIMName + "\" id=\"" + FIMName + "\" >" + FImageMapText + FImageMapExtra + "</map>";
        }
        /// <summary>
        /// Places FPrefix after a leading minus sign rather than before it. For example, with
        /// prefix "$" and suffix " kg", "-12.5" becomes "-$12.5 kg" and "7" becomes "$7 kg". An
        /// empty Value throws, because Value[0] is read first.
        /// </summary>
        internal string OutStr(string Value)
        {
            var result = default(string);
            if (Value[0] == '-')
                result = "-" + FPrefix + Borland.Delphi.Units.System.Copy(Value, 2, (Value?.Length ?? 0) - 1) + FSuffix;
            else
                result = FPrefix + Value + FSuffix;
            return result;
        }
        /// <summary>
        /// Builds a FormatFloat pattern from FDecimals. For example, 2 gives "0.##" (up to two
        /// optional decimals), -2 gives "0.00" (always two), and 0 leaves "0." with no digit
        /// placeholders; with FShowSeparator set, 2 gives "#,##0.##".
        /// </summary>
        internal string GetFormatStr()
        {
            var result = default(string);
            result = "0.";
            if (FDecimals > 0)
            {
                for (var Counter1 = 1; Counter1 <= FDecimals; ++Counter1)
                    result += "#";
            }
            if (FDecimals < 0)
            {
                for (var Counter1 = 1; Counter1 <= -FDecimals; ++Counter1)
                    result += "0";
            }
            if (FShowSeparator)
                result = "#,##" + result;
            return result;
        }
        /// <summary>
        /// Recreates FBitmap at FWidth by FHeight and picks its pixel format from the number of
        /// distinct colours the chart may use. The data colours for the chart type and every
        /// configured colour field go into a sorted list that ignores duplicates. Up to 16 entries
        /// gives 4-bit, up to 256 gives 8-bit, and more gives 24-bit. A Windows palette is then
        /// built from those entries.
        /// </summary>
        internal void DoPalette(TGraphType GraphType)
        {
            var LogPalette = default(TMaxLogPalette);
            int NumColours;
            LogPalette.__Initialize__();
            // The old bitmap is released before the new one is made, so the pixel format change
            // below applies to a fresh 1x1 image before the full size is set.
            FBitmap.Free();
            FBitmap = new TBitmap();
            FBitmap.Width = 1;
            FBitmap.Height = 1;
            var CList = new TStringList();
            try
            {
                // Sorted plus dupIgnore makes CList.Count the number of distinct colour strings.
                // Upper-casing first merges entries that differ only in letter case.
                CList.Sorted = true;
                CList.Duplicates = TDuplicates.dupIgnore;
                switch (GraphType)
                {
                    case TGraphType.gtPie:
                    case TGraphType.gtVBar:
                    case TGraphType.gtHBar:
                        for (var TempInt = 0; TempInt < ColourList.Count; TempInt++)
                        {
                            // A null entry is counted as an empty string, which still takes one
                            // palette slot.
                            string Temp = ColourList.get_Strings(TempInt);
                            if (Temp != null)
                                Temp = Temp.ToUpper();
                            else
                                Temp = "";
                            CList.Add(Temp);
                        }
                        break;
                    case TGraphType.gtLine:
                        for (var TempInt = 0; TempInt < LColourList.Count; TempInt++)
                        {
                            string Temp = LColourList.get_Strings(TempInt);
                            if (Temp != null)
                                Temp = Temp.ToUpper();
                            else
                                Temp = "";
                            CList.Add(Temp);
                        }
                        break;
                    case TGraphType.gtVStackedBar:
                    case TGraphType.gtHStackedBar:
                        for (var TempInt = 0; TempInt < StackedColourList.Count; TempInt++)
                        {
                            string Temp = csNetUtilities.GetListValue(StackedColourList, TempInt);
                            if (Temp != null)
                                Temp = Temp.ToUpper();
                            else
                                Temp = "";
                            CList.Add(Temp);
                        }
                        break;
                }
                // When lines are drawn over bars, their colours are added too; the duplicates
                // collapse in the sorted list.
                if ((GraphType == TGraphType.gtVBar || GraphType == TGraphType.gtHBar) && FShowLinesWithBars)
                    for (var TempInt = 0; TempInt < LColourList.Count; TempInt++)
                        CList.Add(LColourList.get_Strings(TempInt).ToUpper());
                // Each colour field is added even if unused by this chart type, so the count can
                // exceed the colours actually drawn.
                CList.Add(csNetUtilities.NetColourToString(FBGColour));
                CList.Add(csNetUtilities.NetColourToString(FLabelBGColour));
                CList.Add(csNetUtilities.NetColourToString(FLabelColour));
                CList.Add(csNetUtilities.NetColourToString(FLegendBGColour));
                CList.Add(csNetUtilities.NetColourToString(FLegendTextColour));
                CList.Add(csNetUtilities.NetColourToString(FTitleBGColour));
                CList.Add(csNetUtilities.NetColourToString(FTitleColour));
                CList.Add(csNetUtilities.NetColourToString(FAxisTextBGColour));
                CList.Add(csNetUtilities.NetColourToString(FAxisTextColour));
                CList.Add(csNetUtilities.NetColourToString(FGridColour));
                CList.Add(csNetUtilities.NetColourToString(FTransColour));
                CList.Add(csNetUtilities.NetColourToString(FGraphPen));
                CList.Add(csNetUtilities.NetColourToString(FPlotAreaColour));
                CList.Add(csNetUtilities.NetColourToString(FTextBGColour));
                CList.Add(csNetUtilities.NetColourToString(FTextColour));
                CList.Add(csNetUtilities.NetColourToString(FLineGraphTextBGColour));
                CList.Add(csNetUtilities.NetColourToString(FLineGraphTextColour));
                CList.Add(csNetUtilities.NetColourToString(FLineGraphBorderColour));
                CList.Add(csNetUtilities.NetColourToString(FLineGraphLeaderColour));
                CList.Add(csNetUtilities.NetColourToString(FStackedTextBGColour));
                CList.Add(csNetUtilities.NetColourToString(FStackedTextColour));
                CList.Add(csNetUtilities.NetColourToString(FTrendLineColour));
                // For example, 20 distinct entries give pf8bit with a 256-entry palette whose
                // first 20 slots are filled in sorted string order; the rest stay at their
                // initialised value.
                if (CList.Count <= 16)
                {
                    FBitmap.PixelFormat = TPixelFormat.pf4bit;
                    NumColours = 16;
                }
                else
                if (CList.Count <= 256)
                {
                    FBitmap.PixelFormat = TPixelFormat.pf8bit;
                    NumColours = 256;
                }
                else
                {
                    FBitmap.PixelFormat = TPixelFormat.pf24bit;
                    NumColours = 256;
                }
                FBitmap.Width = FWidth;
                FBitmap.Height = FHeight;
                if (NumColours > 0)
                {
                    // 0x300 is the version value that a Windows LOGPALETTE requires.
                    LogPalette.palVersion = 0x300;
                    LogPalette.palNumEntries = (ushort)NumColours;
                    // In the 24-bit case CList can hold more than 256 entries; only the first
                    // palNumEntries fit in the palette, and a 24-bit bitmap needs none of them.
                    for (var TempInt = 0; TempInt < Math.Min(CList.Count, NumColours); TempInt++)
                        LogPalette.palPalEntry[TempInt] = (uint)csNetUtilities.StringToDelphiColour(CList.get_Strings(TempInt));
                    FBitmap.Palette = Borland.Vcl.Units.Windows.CreatePalette(ref LogPalette);
                }
            }
            finally
            {
                // The temporary list is freed even if palette creation throws.
                CList.Free();
            }
        }
        /// <summary>
        /// Draws a pie chart from NameList, ValueList and ColourList. Each slice's angle is its
        /// absolute value over the sum of absolute values, and points are placed at (centre + sin a
        /// * r, centre + cos a * r), so angle 0 is straight below the centre and angles grow toward
        /// the right side. Each slice goes from the previous end point (X3,Y3) to its own end point
        /// (X4,Y4) with Canvas.Pie. A name or value label is placed outside the rim at the slice's
        /// mid angle.
        /// </summary>
        internal void DrawPie()
        {
            int X1, Y1, X2, Y2, X3, Y3, X4, Y4, LabelHeight;
            double Temp, StartAngle, EndAngle;
            double Total = 0.0;
            TCanvas Canvas;
            int X, Y, XCheck;
            bool TouchesSlice, TouchesOther;
            TBrushStyle TempBrushStyle;
            Canvas = FBitmap.Canvas;
            for (var Counter1 = 0; Counter1 <= NameList.Count - 1; ++Counter1)
                Total += Math.Abs(Borland.Vcl.Units.SysUtils.StrToFloat(ValueList.get_Strings(Counter1).ToString()));
            // When all values are zero or there are no items, nothing is drawn, not even the
            // background.
            if (Total != 0.0f)
            {
                Canvas.Brush.Color = csNetUtilities.NetColourToDelphiColour(FBGColour);
                Canvas.Pen.Color = csNetUtilities.NetColourToDelphiColour(FBGColour);
                Canvas.Rectangle(0, 0, FWidth, FHeight);
                Canvas.Pen.Color = csNetUtilities.NetColourToDelphiColour(FGraphPen);
                // An odd diameter gives whole-pixel bounds. For example, 200 becomes 201; with
                // FCentreX 150, X1 is 51 and X2 is 250.
                if (FPieDia % 2 == 0)
                    FPieDia++;
                X1 = FCentreX - FPieDia / 2 + 1;
                Y1 = FCentreY - FPieDia / 2 + 1;
                X2 = FCentreX + FPieDia / 2;
                Y2 = FCentreY + FPieDia / 2;
                Canvas.Brush.Color = csNetUtilities.NetColourToDelphiColour(FGraphPen);
                // The whole disc is first filled with the pen colour, so any gap between slices
                // shows in that colour.
                Canvas.Ellipse(X1, Y2, X2, Y1);
                Temp = 0.0 + FStartAngle * Math.PI / 180;
                StartAngle = Temp;
                X3 = (int)Math.Round(FCentreX + Borland.Delphi.Units.System.Sin(Temp) * (FPieDia / 2.0));
                Y3 = (int)Math.Round(FCentreY + Borland.Delphi.Units.System.Cos(Temp) * (FPieDia / 2.0));
                csNetUtilities.NetFontToDelphiFont(Canvas.Font, FLabelFont);
                Canvas.Font.Color = csNetUtilities.NetColourToDelphiColour(FLabelColour);
                Canvas.Pen.Width = 1;
                // For example, a font with Height -13 and Size 10 gives LabelHeight 1; it lifts
                // labels slightly above the computed point.
                LabelHeight = Math.Abs(Canvas.Font.Height) - Canvas.Font.Size - 2;
                Canvas.Brush.Style = TBrushStyle.bsClear;
                // One format pattern serves every slice's number or percentage.
                string Str = GetFormatStr();
                for (var Counter1 = 0; Counter1 <= NameList.Count - 1; ++Counter1)
                {
                    Canvas.Brush.Color = csNetUtilities.StringToDelphiColour(ColourList.get_Strings(Counter1));
                    EndAngle = StartAngle + Math.Abs(Borland.Vcl.Units.SysUtils.StrToFloat(ValueList.get_Strings(Counter1))) / Total * 2 * Math.PI;
                    // A slice wider than 5.5 radians (about 315 degrees) has start and end points
                    // so close that one Pie call is unreliable. It is split at StartAngle + 5
                    // radians into two Pie calls, and the radial line left between the halves is
                    // then painted over.
                    if (EndAngle - StartAngle > 5.5f)
                    {
                        Temp = 5.0 + StartAngle;
                        X4 = (int)Math.Round(FCentreX + Borland.Delphi.Units.System.Sin(Temp) * (FPieDia / 2.0));
                        Y4 = (int)Math.Round(FCentreY + Borland.Delphi.Units.System.Cos(Temp) * (FPieDia / 2.0));
                        Canvas.Pie(X1, Y1, X2, Y2, X3, Y3, X4, Y4);
                        if (FUseImageMap && FIMDataArea)
                            AddPieIMArea(X4, Y4, X3, Y3, Counter1, StartAngle, EndAngle);
                        X3 = X4;
                        Y3 = Y4;
                        X4 = (int)Math.Round(FCentreX + Borland.Delphi.Units.System.Sin(EndAngle) * (FPieDia / 2.0));
                        Y4 = (int)Math.Round(FCentreY + Borland.Delphi.Units.System.Cos(EndAngle) * (FPieDia / 2.0));
                        Canvas.Pie(X1, Y1, X2, Y2, X3, Y3, X4, Y4);
                        if (FUseImageMap && FIMDataArea)
                            AddPieIMArea(X4, Y4, X3, Y3, Counter1, StartAngle, EndAngle);
                        // Scans the box between the centre and the split point for pen-coloured
                        // pixels. A pixel is recoloured when its 3x3 neighbourhood touches the
                        // slice colour and nothing besides pen colour and slice colour. The slice
                        // colour is sampled two pixels right of centre when the split point is
                        // left of it, otherwise two pixels left.
                        int MaxX = Math.Max(X3, FCentreX);
                        int MinX = Math.Min(X3, FCentreX);
                        if (MinX == X3)
                            XCheck = 2;
                        else
                            XCheck = -2;
                        int MaxY = Math.Max(FCentreY, Y3);
                        int MinY = Math.Min(FCentreY, Y3);
                        for (var I = MinX; I <= MaxX; ++I)
                        {
                            for (var J = MinY; J <= MaxY; ++J)
                            {
                                if (Canvas[I, J] == csNetUtilities.NetColourToDelphiColour(FGraphPen))
                                {
                                    TouchesSlice = false;
                                    TouchesOther = false;
                                    for (var ITemp = -1; ITemp <= 1; ITemp++)
                                    {
                                        for (var JTemp = -1; JTemp <= 1; JTemp++)
                                        {
                                            if (Canvas[I + ITemp, J + JTemp] == Canvas[FCentreX + XCheck, FCentreY])
                                                TouchesSlice = true;
                                            if (Canvas[I + ITemp, J + JTemp] != csNetUtilities.NetColourToDelphiColour(FGraphPen) &&
                                                Canvas[I + ITemp, J + JTemp] != Canvas[FCentreX + XCheck, FCentreY])
                                                TouchesOther = true;
                                        }
                                    }
                                    if (TouchesSlice && !TouchesOther)
                                        Canvas[I, J] = csNetUtilities.StringToDelphiColour(ColourList.get_Strings(Counter1));
                                }
                            }
                        }
                        // A single item fills the whole circle, so the full ellipse is redrawn in
                        // the slice colour to cover the split.
                        if (NameList.Count == 1)
                            Canvas.Ellipse(X1, Y1, X2, Y2);
                    }
                    else
                    {
                        X4 = (int)Math.Round(FCentreX + Borland.Delphi.Units.System.Sin(EndAngle) * (FPieDia / 2.0));
                        Y4 = (int)Math.Round(FCentreY + Borland.Delphi.Units.System.Cos(EndAngle) * (FPieDia / 2.0));
                        // When rounding puts both radial points on the same pixel, the slice is
                        // skipped, because a Pie call with identical start and end points would
                        // paint the full ellipse. StartAngle still advances so the next slice
                        // starts from the right angle.
                        if (X3 == X4 && Y3 == Y4)
                        {
                            StartAngle = EndAngle;
                            continue;
                        }
                        Canvas.Pie(X1, Y1, X2, Y2, X3, Y3, X4, Y4);
                        if (FUseImageMap && FIMDataArea)
                            AddPieIMArea(X4, Y4, X3, Y3, Counter1, StartAngle, EndAngle);
                    }
                    Canvas.Brush.Color = csNetUtilities.NetColourToDelphiColour(FLabelBGColour);
                    TempBrushStyle = Canvas.Brush.Style;
                    if (FLabelTransparent)
                        Canvas.Brush.Style = TBrushStyle.bsClear;
                    // Horizontal radius is r + FOffset and vertical radius is r + 2*FOffset. For
                    // example, with FPieDia 201 and FOffset 10, these are 110.5 and 120.5 pixels.
                    X = (int)Math.Round(FCentreX + Borland.Delphi.Units.System.Sin((EndAngle + StartAngle) / 2) * ((FPieDia + (2 * FOffset)) / 2.0));
                    Y = (int)Math.Round(FCentreY + Borland.Delphi.Units.System.Cos((EndAngle + StartAngle) / 2) * (FPieDia + (4 * FOffset)) / 2.0) - LabelHeight;
                    // The mid angle is brought into the range 0 to 2π. Below π the label lies on
                    // the right half of the circle and starts at X; otherwise it is right-aligned
                    // so that it ends at X.
                    Temp = (EndAngle + StartAngle) / 2;
                    if (Temp > 0.0f)
                    {
                        for (; Temp > 2 * Math.PI; Temp = Temp - 2 * Math.PI)
                        {
                        }
                    }
                    else
                    {
                        for (; Temp < 0.0; Temp = Temp + 2 * Math.PI)
                        {
                        }
                    }
                    if (Temp < Math.PI)
                    {
                        // With names shown, the name sits above Y and the number just below it.
                        // Without names, the number is centred vertically on Y by half the font
                        // height.
                        if (FShowLabel)
                        {
                            Canvas.TextOut(X, Y - Math.Abs(Canvas.Font.Height) - 1, NameList.get_Strings(Counter1));
                            if (FUseImageMap && FIMLabel)
                                AddRectIMArea(X, Y - Math.Abs(Canvas.Font.Height) - 1, X + Canvas.TextWidth(NameList.get_Strings(Counter1)), Y, Counter1);
                            if (FShowNumbers)
                            {
                                if (!FShowPercent)
                                    Canvas.TextOut(X, Y + 1, OutStr(Borland.Vcl.Units.SysUtils.FormatFloat(Str, Borland.Vcl.Units.SysUtils.StrToFloat(ValueList.get_Strings(Counter1)))));
                                else
                                {
                                    // The percentage uses the absolute-value Total and skips
                                    // OutStr. For example, 25 of a total of 200 gives 12.5, shown
                                    // as "12.5%" when FDecimals is 2.
                                    Temp = Math.Abs(Borland.Vcl.Units.SysUtils.StrToFloat(ValueList.get_Strings(Counter1))) * (100.0 / Total);
                                    Canvas.TextOut(X, Y + 1, Borland.Vcl.Units.SysUtils.FormatFloat(Str, Temp) +
                                    "%");
                                }
                            }
                        }
                        else
                        if (FShowNumbers)
                        {
                            if (!FShowPercent)
                                Canvas.TextOut(X, Y - Math.Abs(Canvas.Font.Height) / 2, OutStr(Borland.Vcl.Units.SysUtils.FormatFloat(Str, Borland.Vcl.Units.SysUtils.StrToFloat(ValueList.get_Strings(Counter1)))));
                            else
                            {
                                Temp = Math.Abs(Borland.Vcl.Units.SysUtils.StrToFloat(ValueList.get_Strings(Counter1))) * (100.0 / Total);
                                Canvas.TextOut(X, Y - Math.Abs(Canvas.Font.Height) / 2, Borland.Vcl.Units.SysUtils.FormatFloat(Str, Temp) +
                                "%");
                            }
                        }
                    }
                    else
                    if (FShowLabel)
                    {
                        // On the left half the text is shifted left by its measured width, so that
                        // it ends at X and stays clear of the pie.
                        Canvas.TextOut(X - Canvas.TextWidth(NameList.get_Strings(Counter1)), Y - Math.Abs(Canvas.Font.Height) - 1, NameList.get_Strings(Counter1));
                        if (FUseImageMap && FIMLabel)
                            AddRectIMArea(X - Canvas.TextWidth(NameList.get_Strings(Counter1)), Y - Math.Abs(Canvas.Font.Height) - 1, X, Y, Counter1);
                        if (FShowNumbers)
                        {
                            if (!FShowPercent)
                                Canvas.TextOut(X - Canvas.TextWidth(OutStr(Borland.Vcl.Units.SysUtils.FormatFloat(Str, Borland.Vcl.Units.SysUtils.StrToFloat(ValueList.get_Strings(Counter1))))), Y + 1, OutStr(Borland.Vcl.Units.SysUtils.FormatFloat(Str, Borland.Vcl.Units.SysUtils.StrToFloat(ValueList.get_Strings(Counter1)))));
                            else
                            {
                                Temp = Math.Abs(Borland.Vcl.Units.SysUtils.StrToFloat(ValueList.get_Strings(Counter1))) * (100.0 / Total);
                                Canvas.TextOut(X - Canvas.TextWidth(Borland.Vcl.Units.SysUtils.FormatFloat(Str, Temp) + "%"), Y + 1, Borland.Vcl.Units.SysUtils.FormatFloat(Str, Temp) +
                                "%");
                            }
                        }
                    }
                    else
                    if (FShowNumbers)
                    {
                        if (!FShowPercent)
                            Canvas.TextOut(X - Canvas.TextWidth(OutStr(Borland.Vcl.Units.SysUtils.FormatFloat(Str, Borland.Vcl.Units.SysUtils.StrToFloat(ValueList.get_Strings(Counter1))))), Y - Math.Abs(Canvas.Font.Height) / 2, OutStr(Borland.Vcl.Units.SysUtils.FormatFloat(Str, Borland.Vcl.Units.SysUtils.StrToFloat(ValueList.get_Strings(Counter1)))));
                        else
                        {
                            Temp = Math.Abs(Borland.Vcl.Units.SysUtils.StrToFloat(ValueList.get_Strings(Counter1))) * (100.0 / Total);
                            Canvas.TextOut(X - Canvas.TextWidth(Borland.Vcl.Units.SysUtils.FormatFloat(Str, Temp) +
                            "%"), Y - Math.Abs(Canvas.Font.Height) / 2, Borland.Vcl.Units.SysUtils.FormatFloat(Str, Temp) + "%");
                        }
                    }
                    // The next slice starts where this one ended; in the split branch X4 also
                    // holds this slice's true end point.
                    X3 = X4;
                    Y3 = Y4;
                    StartAngle = EndAngle;
                    // Restores the brush style that the transparent-label branch may have set to
                    // clear.
                    Canvas.Brush.Style = TempBrushStyle;
                }
            }
        }
    }
}
