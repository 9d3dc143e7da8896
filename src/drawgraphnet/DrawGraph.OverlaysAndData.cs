/*
 * Renders the overlay layers of the graph bitmap and fills the data lists they read. The overlays
 * are a legend for grouped data, free lines parsed from text entries, a least-squares trend line
 * over the bar values, and lines joining points drawn across the bars. The Add methods append to
 * several string lists in step, so the entries at one index belong together, and the draw methods
 * read those lists by index. The draw methods also read layout fields such as the origin, pixels
 * per unit, first and last bar positions, and bar gap and width, which none of them sets. Each
 * draw method works on FBitmap.Canvas and saves the pen or brush settings it later puts back.
 */
using System;
using System.Drawing;
using Borland.Delphi;
using Borland.Vcl;
using csNetUtilities.Units;
using drawgraphnet.Units;

namespace drawgraphnet {
    public partial class DrawGraph: System.IDisposable {
        /// <summary>
        /// Draws the legend for grouped (stacked) data. It collects the distinct names with their
        /// colours and sizes a box from the text, FSquare and FPadding. It then places the box so
        /// that the point chosen by FLegendAlign sits at (FLegendX, FLegendY), and draws one colour
        /// square and one label per name. Entries are stacked when FLegendVertical is set and laid
        /// out in one row otherwise; nothing is drawn when FShowLegend is false.
        /// </summary>
        internal void DrawStackedLegend() {
            int i;
            int lx = 0;
            Borland.Vcl.TCanvas canvas = null;
            Borland.Vcl.TBrushStyle TempBrushStyle;
            int rowHeight = 0;
            int boxHeight = 0;
            Borland.Vcl.TStringList colours = null;
            Borland.Vcl.TStringList sl = null;
            int ly = 0;
            int lw = 0;
            int ltop = 0;
            int xc = 0;
            lx = 0;
            ly = 0;
            if ( FShowLegend ) {
                lw = 0;
                canvas = FBitmap.Canvas;
                // Font and colours are set before any TextWidth call, because every width below is
                // measured with the legend font.
                csNetUtilities.Units.csNetUtilities.NetFontToDelphiFont(canvas.Font, FLegendFont);
                canvas.Font.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FLegendTextColour);
                canvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FLegendBGColour);
                // Only the brush style is saved here and put back at the end; brush colour, pen
                // colour and font are left as the legend sets them.
                TempBrushStyle = canvas.Brush.Style;
                canvas.Brush.Style = Borland.Vcl.TBrushStyle.bsSolid;
                sl = new Borland.Vcl.TStringList();
                colours = new Borland.Vcl.TStringList();
                try {
                    {
                        // The first pass finds the widest name in StackedNameList, counting
                        // repeated names too, because the width is measured before duplicates are
                        // removed.
                        int lastIndex = StackedNameList.Count - 1;
                        i = 0;
                        if ( lastIndex >= i )
                        {
                            lastIndex += 1;
                            do {
                                if ( canvas.TextWidth(csNetUtilities.Units.csNetUtilities.GetListValue(StackedNameList, i)) > lw )
                                {
                                    lw = canvas.TextWidth(csNetUtilities.Units.csNetUtilities.GetListValue(StackedNameList, i));
                                }
                                i += 1;
                            } while(i != lastIndex);
                        }
                    }
                    // The vertical layout is padding, square, padding, text, padding. Example:
                    // widest name 40, FPadding 5 and FSquare 8 give 40 + 15 + 8 = 63.
                    lw = lw + 3 * FPadding + FSquare;
                    {
                        int lastIndex = StackedNameList.Count - 1;
                        i = 0;
                        if ( lastIndex >= i )
                        {
                            lastIndex += 1;
                            do {
                                // Names repeat once per group, so each name is kept only at its
                                // first hit. The colour list is filled in step with the name list,
                                // which keeps sl and colours index-aligned. When FLegendInvert is set,
                                // the walk runs from the end of StackedNameList, so the last-added
                                // names come first.
                                if ( !FLegendInvert )
                                {
                                    if ( ( !FLegendHideEmptyNames || Borland.Vcl.Units.SysUtils.CompareStr(csNetUtilities.Units.csNetUtilities.GetListValue(StackedNameList, i), "") != 0 ) && sl.IndexOf(csNetUtilities.Units.csNetUtilities.GetListValue(StackedNameList, i)) == -1 )
                                    {
                                        sl.Add(csNetUtilities.Units.csNetUtilities.GetListValue(StackedNameList, i));
                                        // The colour is taken from the same index as the name's
                                        // first occurrence, so each legend entry shows the colour
                                        // of the first segment added under that name.
                                        colours.Add(StackedColourList.get_Strings(i));
                                    }
                                }
                                else
                                {
                                    // The inverted walk reads index Count - 1 - i, so i = 0 is the
                                    // last name. The occurrence kept, and the colour with it, is
                                    // therefore the last one added rather than the first.
                                    if ( !FLegendHideEmptyNames || Borland.Vcl.Units.SysUtils.CompareStr(csNetUtilities.Units.csNetUtilities.GetListValue(StackedNameList, StackedNameList.Count - 1 - i), "") != 0 )
                                    {
                                        if ( sl.IndexOf(csNetUtilities.Units.csNetUtilities.GetListValue(StackedNameList, StackedNameList.Count - 1 - i)) == -1 )
                                        {
                                            sl.Add(csNetUtilities.Units.csNetUtilities.GetListValue(StackedNameList, StackedNameList.Count - 1 - i));
                                            colours.Add(StackedColourList.get_Strings(StackedNameList.Count - 1 - i));
                                        }
                                        // if
                                    }
                                    // if
                                }
                                i += 1;
                            } while(i != lastIndex);
                        }
                    }
                    // Row height is the larger of the font height and the square, plus one
                    // padding. Both sides are multiplied by sl.Count, so with no names both are
                    // zero and the square branch is taken. Example: Font.Height -11, FSquare 8 and
                    // FPadding 5 give rowHeight 16, and for three names boxHeight 16 * 3 + 5 = 53.
                    if ( sl.Count * Math.Abs(canvas.Font.Height) > sl.Count * FSquare )
                    {
                        rowHeight = Math.Abs(canvas.Font.Height) + FPadding;
                    }
                    else
                    {
                        rowHeight = FSquare + FPadding;
                    }
                    boxHeight = rowHeight * sl.Count + FPadding;
                    // A horizontal legend replaces both sizes. The width is the sum of all label
                    // widths, plus padding, square and padding per entry, plus one trailing
                    // padding; the height is one row plus padding. Example: labels 30 and 20 wide,
                    // FPadding 5, FSquare 8 give 50 + 5 * 5 + 16 = 91.
                    if (  !FLegendVertical )
                    {
                        lw = 0;
                        {
                            int lastIndex = sl.Count - 1;
                            i = 0;
                            if ( lastIndex >= i )
                            {
                                lastIndex += 1;
                                do {
                                    lw = lw + canvas.TextWidth(sl.get_Strings(i));
                                    i += 1;
                                } while(i != lastIndex);
                            }
                        }
                        lw = lw + FPadding * (2 * sl.Count + 1) + sl.Count * FSquare;
                        boxHeight = rowHeight + FPadding;
                    }
                    // With the box hidden, the outline is drawn in the background colour, so the
                    // rectangle still fills the area but its border does not show.
                    if ( FShowLegendBox )
                    {
                        canvas.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FLegendTextColour);
                    }
                    else
                    {
                        canvas.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FLegendBGColour);
                    }
                    // lx and ly are subtracted from FLegendX and FLegendY, so the chosen alignment
                    // point of the box lands on that position. For taBottomRight with lw 63 and
                    // boxHeight 53, the box spans (FLegendX - 63, FLegendY - 53) to (FLegendX,
                    // FLegendY). The Baseline cases centre the box vertically, and any value not
                    // listed leaves both offsets at zero, as for top-left.
                    switch ( FLegendAlign )
                    {
                        case TTextAlign.taTopLeft:
                            lx = 0;
                            ly = 0;
                            break;
                        case TTextAlign.taTopCentre:
                            lx = lw / 2;
                            ly = 0;
                            break;
                        case TTextAlign.taTopRight:
                            lx = lw;
                            ly = 0;
                            break;
                        case TTextAlign.taBaselineLeft:
                            lx = 0;
                            ly = boxHeight / 2;
                            break;
                        case TTextAlign.taBaselineCentre:
                            lx = lw / 2;
                            ly = boxHeight / 2;
                            break;
                        case TTextAlign.taBaselineRight:
                            lx = lw;
                            ly = boxHeight / 2;
                            break;
                        case TTextAlign.taBottomLeft:
                            lx = 0;
                            ly = boxHeight;
                            break;
                        case TTextAlign.taBottomCentre:
                            lx = lw / 2;
                            ly = boxHeight;
                            break;
                        case TTextAlign.taBottomRight:
                            lx = lw;
                            ly = boxHeight;
                            break;
                    } // end of switch
                    canvas.Rectangle(FLegendX - lx, FLegendY - ly, FLegendX + lw - lx, FLegendY + boxHeight - ly);
                    // ltop is the vertical centre of the first row before ly is applied; squares
                    // and text are centred on it. Math.Round rounds halves to even, so rowHeight
                    // 16 with FPadding 5 gives round(10.5) = 10.
                    ltop = (int) (FLegendY + Math.Round((double) (rowHeight + FPadding) / 2));
                    xc = 0;
                    // With no names, the empty box has already been drawn. Returning inside the
                    // try still runs the finally block that frees both lists.
                    if ( sl.Count == 0 )
                    {
                        canvas.Brush.Style = TempBrushStyle;
                        Borland.Delphi.Units.System.ExceptObject = null;
                        return;
                    }
                    {
                        int lastIndex = sl.Count - 1;
                        i = 0;
                        if ( lastIndex >= i )
                        {
                            lastIndex += 1;
                            do {
                                // The square outline always uses the text colour. Its fill is
                                // parsed from the colour string at the same index, since colours
                                // was filled in step with sl.
                                canvas.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FLegendTextColour);
                                canvas.Brush.Color = csNetUtilities.Units.csNetUtilities.StringToDelphiColour(colours.get_Strings(i));
                                if ( FLegendVertical )
                                {
                                    canvas.Rectangle(FLegendX + FPadding - lx,
                                        (int) (ltop - Math.Round((double) FSquare / 2) - ly),
                                        FLegendX + FPadding + FSquare - lx,
                                        (int) (ltop - Math.Round((double) FSquare / 2) + FSquare - ly));
                                }
                                else
                                {
                                    // In a row, xc holds the summed widths of the labels already
                                    // drawn, so square i starts after i earlier runs of padding,
                                    // square, padding and text, plus one leading padding. Example:
                                    // FPadding 5, FSquare 8 and a first label 30 wide put the
                                    // second square at FLegendX + 15 + 8 + 30 - lx.
                                    canvas.Rectangle(FLegendX + FPadding * (2 * i + 1) + FSquare * i + xc - lx,
                                        (int) (ltop - Math.Round((double) FSquare / 2) - ly),
                                        FLegendX + FPadding * (2 * i + 1) + FSquare * i + xc + FSquare - lx,
                                        (int) (ltop - Math.Round((double) FSquare / 2) + FSquare - ly));
                                }
                                // The brush goes back to the background colour, so TextOut paints
                                // the label background in the legend colour rather than the
                                // square's colour.
                                canvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FLegendBGColour);
                                if ( LegendVertical )
                                {
                                    // The label starts one padding right of the square.
                                    // Subtracting half the font height centres the text on ltop,
                                    // which then moves down one row for the next entry.
                                    canvas.TextOut(
                                        FLegendX + 2 * FPadding + FSquare - lx,
                                        (int) (ltop - Math.Round(Math.Abs(canvas.Font.Height) / 2.0) - ly), csNetUtilities.Units.csNetUtilities.GetListValue(sl, i));
                                    ltop = ltop + rowHeight;
                                }
                                else
                                {
                                    canvas.TextOut(
                                        FLegendX + FPadding * (2 * i + 2) + FSquare * (i + 1) + xc - lx,
                                        (int) (ltop - Math.Round(Math.Abs(canvas.Font.Height) / 2.0) - ly), csNetUtilities.Units.csNetUtilities.GetListValue(sl, i));
                                    // xc grows only in the row layout, after the label is drawn,
                                    // so the next entry is pushed right by this label's width.
                                    xc = xc + canvas.TextWidth(csNetUtilities.Units.csNetUtilities.GetListValue(sl, i));
                                }
                                i += 1;
                            } while(i != lastIndex);
                        }
                    }
                } finally {
                    // The finally block frees the temporary lists whether drawing finishes,
                    // returns early or throws.
                    sl.Free();
                    colours.Free();
                }
                canvas.Brush.Style = TempBrushStyle;
            }
            // if
        }
        // DrawStackedLegend
        
        internal void DrawExtraLines() {
            int i;
            int pos;
            string temp;
            Borland.Vcl.TCanvas canvas = null;
            int tmpPenWidth = 0;
            int width = 0;
            Borland.Vcl.TPenStyle tmpPenStyle;
            Borland.Vcl.TPenStyle PenStyle;
            int x1 = 0, y1 = 0, x2 = 0, y2 = 0;
            Borland.Vcl.TColor pColor;
            Borland.Vcl.TColor tmpPenColor;
            // Each ExtraLines entry draws one straight segment. Pen width, style and colour are
            // saved first but restored only when the list has entries, because the restore sits
            // inside that check.
            tmpPenWidth = FBitmap.Canvas.Pen.Width;
            tmpPenStyle = FBitmap.Canvas.Pen.Style;
            tmpPenColor = FBitmap.Canvas.Pen.Color;
            if ( ExtraLines.Count != 0 )
            {
                {
                    int lastIndex = ExtraLines.Count - 1;
                    i = 0;
                    if ( lastIndex >= i )
                    {
                        lastIndex += 1;
                        do {
                            string line;
                            string field;
                            // Each entry holds seven comma-separated integers,
                            // x1,y1,x2,y2,width,style,colour, read from the right. LastDelimiter
                            // gives the 1-based position of the last comma (0 if none), Copy takes
                            // what follows it, and LeftStr(pos - 1) drops that comma and field for
                            // the next round. Example: "10,20,110,20,2,1,0" yields colour 0, style
                            // 1 (dash), width 2, and points (10,20) and (110,20).
                            pos = Borland.Vcl.Units.SysUtils.LastDelimiter(",", ExtraLines.get_Strings(i));
                            line = ExtraLines.get_Strings(i);
                            // The colour integer is cast straight to TColor, so it is a raw VCL
                            // colour value rather than a name. StrToInt raises on text that is not
                            // an integer.
                            pColor = (Borland.Vcl.TColor) Borland.Vcl.Units.SysUtils.StrToInt(Borland.Delphi.Units.System.Copy(line, pos + 1, (line != null ? line.Length : 0) - pos));
                            temp = Borland.Vcl.Units.StrUtils.LeftStr(ExtraLines.get_Strings(i), pos - 1);
                            pos = Borland.Vcl.Units.SysUtils.LastDelimiter(",", temp);
                            field = Borland.Delphi.Units.System.Copy(temp, pos + 1, (temp != null ? temp.Length : 0) - pos);
                            // Style codes 0 to 6 map to these VCL pen styles in order; any other
                            // text, including an empty field, falls back to solid.
                            if ( Borland.Vcl.Units.SysUtils.CompareStr(field, "0") == 0 )
                            {
                                PenStyle = Borland.Vcl.TPenStyle.psSolid;
                            }
                            else if ( Borland.Vcl.Units.SysUtils.CompareStr(field, "1") == 0 )
                            {
                                PenStyle = Borland.Vcl.TPenStyle.psDash;
                            }
                            else if ( Borland.Vcl.Units.SysUtils.CompareStr(field, "2") == 0 )
                            {
                                PenStyle = Borland.Vcl.TPenStyle.psDot;
                            }
                            else if ( Borland.Vcl.Units.SysUtils.CompareStr(field, "3") == 0 )
                            {
                                PenStyle = Borland.Vcl.TPenStyle.psDashDot;
                            }
                            else if ( Borland.Vcl.Units.SysUtils.CompareStr(field, "4") == 0 )
                            {
                                PenStyle = Borland.Vcl.TPenStyle.psDashDotDot;
                            }
                            else if ( Borland.Vcl.Units.SysUtils.CompareStr(field, "5") == 0 )
                            {
                                PenStyle = Borland.Vcl.TPenStyle.psClear;
                            }
                            else if ( Borland.Vcl.Units.SysUtils.CompareStr(field, "6") == 0 )
                            {
                                PenStyle = Borland.Vcl.TPenStyle.psInsideFrame;
                            }
                            else
                            {
                                PenStyle = Borland.Vcl.TPenStyle.psSolid;
                            }
                            // if
                            temp = Borland.Vcl.Units.StrUtils.LeftStr(temp, pos - 1);
                            pos = Borland.Vcl.Units.SysUtils.LastDelimiter(",", temp);
                            width = Borland.Vcl.Units.SysUtils.StrToInt(Borland.Delphi.Units.System.Copy(temp, pos + 1, (temp != null ? temp.Length : 0) - pos));
                            temp = Borland.Vcl.Units.StrUtils.LeftStr(temp, pos - 1);
                            pos = Borland.Vcl.Units.SysUtils.LastDelimiter(",", temp);
                            y2 = Borland.Vcl.Units.SysUtils.StrToInt(Borland.Delphi.Units.System.Copy(temp, pos + 1, (temp != null ? temp.Length : 0) - pos));
                            temp = Borland.Vcl.Units.StrUtils.LeftStr(temp, pos - 1);
                            pos = Borland.Vcl.Units.SysUtils.LastDelimiter(",", temp);
                            x2 = Borland.Vcl.Units.SysUtils.StrToInt(Borland.Delphi.Units.System.Copy(temp, pos + 1, (temp != null ? temp.Length : 0) - pos));
                            temp = Borland.Vcl.Units.StrUtils.LeftStr(temp, pos - 1);
                            pos = Borland.Vcl.Units.SysUtils.LastDelimiter(",", temp);
                            y1 = Borland.Vcl.Units.SysUtils.StrToInt(Borland.Delphi.Units.System.Copy(temp, pos + 1, (temp != null ? temp.Length : 0) - pos));
                            temp = Borland.Vcl.Units.StrUtils.LeftStr(temp, pos - 1);
                            pos = Borland.Vcl.Units.SysUtils.LastDelimiter(",", temp);
                            x1 = Borland.Vcl.Units.SysUtils.StrToInt(Borland.Delphi.Units.System.Copy(temp, pos + 1, (temp != null ? temp.Length : 0) - pos));
                            // The pen is set for each entry, so every line keeps its own width,
                            // style and colour. MoveTo then LineTo draws only this segment and
                            // leaves the pen at (x2, y2).
                            canvas = FBitmap.Canvas;
                            canvas.Pen.Width = width;
                            canvas.Pen.Style = PenStyle;
                            canvas.Pen.Color = pColor;
                            canvas.MoveTo(x1, y1);
                            canvas.LineTo(x2, y2);
                            i += 1;
                        } while(i != lastIndex);
                    }
                }
                FBitmap.Canvas.Pen.Width = tmpPenWidth;
                FBitmap.Canvas.Pen.Style = tmpPenStyle;
                FBitmap.Canvas.Pen.Color = tmpPenColor;
            }
        }
        // DrawExtraLines
        
        internal void DrawTrendLine() {
            // Fits a least-squares straight line to the bar values against their indexes 0 to
            // count-1, then draws it from the first bar position to the last.
            int i = 0;
            double sumI = 0, sumIV = 0, sumV = 0, sumII = 0, slope = 0, y_intercept = 0, endValue = 0;
            int count = ValueList.Count;
            // With fewer than two values the denominator count * sumII - sumI * sumI would be zero
            // (one value gives 1 * 0 - 0), so nothing is drawn.
            if ( count >= 2 )
            {
                sumI = 0;
                sumV = 0;
                sumIV = 0;
                sumII = 0;
                {
                    int lastIndex = count - 1;
                    i = 0;
                    if ( lastIndex >= i )
                    {
                        lastIndex += 1;
                        do {
                            sumI = sumI + i;
                            // Each value is parsed again from its text in ValueList for both sums,
                            // and a value StrToFloat cannot parse raises.
                            sumV = sumV + Borland.Vcl.Units.SysUtils.StrToFloat(ValueList.get_Strings(i));
                            sumIV = sumIV + i * Borland.Vcl.Units.SysUtils.StrToFloat(ValueList.get_Strings(i));
                            sumII = sumII + i * i;
                            i += 1;
                        } while(i != lastIndex);
                    }
                }
                // Example: values 2, 4 and 6 give sumI 3, sumV 12, sumIV 16, sumII 5 and a
                // denominator of 3 * 5 - 9 = 6. That makes slope (48 - 36) / 6 = 2 and y_intercept
                // (60 - 48) / 6 = 2.
                slope = (count * sumIV - sumI * sumV) / (count * sumII - sumI * sumI);
                y_intercept = (sumV * sumII - sumI * sumIV) / (count * sumII - sumI * sumI);
                int oldPenWidth;
                Borland.Vcl.TColor oldPenColour;
                Borland.Vcl.TCanvas canvas;
                // endValue is the fitted value at the last index. In the example above it is 2 * 2 + 2 =
                // 6, which is where the line ends.
                endValue = slope * (count - 1) + y_intercept;
                // Any NaN or infinite result aborts with OverflowException before the pen is
                // changed, so that path leaves no pen state to restore.
                if ( double.IsNaN(slope) || double.IsInfinity(slope) || double.IsNaN(y_intercept) || double.IsInfinity(y_intercept) || double.IsNaN(endValue) || double.IsInfinity(endValue) )
                {
                    throw new OverflowException();
                }
                canvas = FBitmap.Canvas;
                oldPenWidth = canvas.Pen.Width;
                oldPenColour = canvas.Pen.Color;
                canvas.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FTrendLineColour);
                canvas.Pen.Width = FTrendLineWidth;
                // For vertical bars the fitted values map to y, measured upward from FOriginY
                // because screen y grows downward. For horizontal bars they map to x from
                // FOriginX, and the bar positions give the other axis. Other graph types draw
                // nothing, though the pen is still set and restored.
                switch ( FGraphType )
                {
                    case TGraphType.gtVBar:
                        canvas.MoveTo(FFirstBarPos, (int) (FOriginY - Math.Round(y_intercept * FYPixelsPerUnit)));
                        canvas.LineTo(FLastBarPos, (int) (FOriginY - Math.Round(endValue * FYPixelsPerUnit)));
                        break;
                    case TGraphType.gtHBar:
                        canvas.MoveTo((int) (FOriginX + Math.Round(y_intercept * FXPixelsPerUnit)), FFirstBarPos);
                        canvas.LineTo((int) (FOriginX + Math.Round(endValue * FXPixelsPerUnit)), FLastBarPos);
                        break;
                } // end of switch
                canvas.Pen.Width = oldPenWidth;
                canvas.Pen.Color = oldPenColour;
            }
        }
        // DrawTrendLine
        
        // Draw lines between bars
        internal void DrawLineWithBars(TGraphType GraphType) {
            // Walks the points added by AddPoint in list order and draws one polyline per run of
            // equal colour. The j-th point of a run sits at the j-th bar slot, and its Y value
            // sets the other coordinate. This relies on AddPoint keeping same-coloured points next
            // to each other.
            int i, j, x1, xc = 0, offset = 0;
            Borland.Vcl.TCanvas canvas;
            string oldcolor;
            int tmpPenWidth;
            Borland.Vcl.TColor oldPenColour;
            canvas = FBitmap.Canvas;
            tmpPenWidth = canvas.Pen.Width;
            oldPenColour = canvas.Pen.Color;
            // oldcolor holds the colour text of the current run. It starts with a placeholder
            // text, so the first point's colour differs from it and begins a run.
            oldcolor = "nil";
            j = 1;
            i = 1;
            {
                // x1 runs from 1 to XList.Count inclusive, so every list read uses x1 - 1. An
                // empty XList skips the loop.
                int lastIndex = XList.Count;
                x1 = i;
                if ( lastIndex >= x1 )
                {
                    lastIndex += 1;
                    do {
                        switch ( GraphType )
                        {
                            case TGraphType.gtVBar:
                                // xc is the value-axis coordinate: the Y value less FYOffset,
                                // scaled by pixels per unit. It is measured up from FOriginY for
                                // vertical bars or right from FOriginX for horizontal bars.
                                xc = (int) (FOriginY - Math.Round(FYPixelsPerUnit * (Borland.Vcl.Units.SysUtils.StrToFloat(YList.get_Strings(x1 - 1)) - FYOffset)));
                                break;
                            case TGraphType.gtHBar:
                                xc = (int) (FOriginX + Math.Round(FXPixelsPerUnit * (Borland.Vcl.Units.SysUtils.StrToFloat(YList.get_Strings(x1 - 1)) - FYOffset)));
                                break;
                        } // end of switch
                        // move to start of line
                        if ( Borland.Vcl.Units.SysUtils.CompareStr(LColourList.get_Strings(x1 - 1), oldcolor) != 0 )
                        {
                            offset = FirstBarPos;
                            j = 1;
                            oldcolor = LColourList.get_Strings(x1 - 1);
                            canvas.Pen.Color = csNetUtilities.Units.csNetUtilities.StringToDelphiColour(oldcolor);
                            switch ( GraphType )
                            {
                                case TGraphType.gtVBar:
                                    canvas.PenPos = Borland.Vcl.Units.Types.Point(offset, xc);
                                    break;
                                case TGraphType.gtHBar:
                                    canvas.PenPos = Borland.Vcl.Units.Types.Point(xc, offset);
                                    break;
                            } // end of switch
                        }
                        else
                        {
                            // do line
                            canvas.Pen.Width = FLineWidth;
                            switch ( GraphType )
                            {
                                case TGraphType.gtVBar:
                                    // Within a run, point j is placed j - 1 bar steps from
                                    // FirstBarPos, one step being FReadBarGap + FReadBarWidth;
                                    // horizontal bars step upward, hence the minus. Example:
                                    // FirstBarPos 60, gap 4, width 20 and j = 3 give 108 for
                                    // vertical bars and 12 for horizontal bars.
                                    offset = FirstBarPos + (FReadBarGap + FReadBarWidth) * (j - 1);
                                    break;
                                case TGraphType.gtHBar:
                                    offset = FirstBarPos - (FReadBarGap + FReadBarWidth) * (j - 1);
                                    break;
                            } // end of switch
                            // Points beyond the number of bars (j greater than ValueList.Count)
                            // get neither a segment nor a marker, so a run longer than the bar
                            // list is cut off there.
                            if ( ShowLine && j <= ValueList.Count )
                            {
                                switch ( GraphType )
                                {
                                    case TGraphType.gtVBar:
                                        canvas.LineTo(offset, xc);
                                        break;
                                    case TGraphType.gtHBar:
                                        canvas.LineTo(xc, offset);
                                        break;
                                } // end of switch
                            }
                            // if
                        }
                        // if
                        // draw cross on the point
                        canvas.Pen.Width = 1;
                        // Markers use pen width 1 whatever FLineWidth is. After DrawPoint the pen
                        // position is set back to this point, so the run's next segment starts
                        // here wherever DrawPoint left the pen.
                        if ( FPointStyle != 0 && j <= ValueList.Count )
                        {
                            switch ( GraphType )
                            {
                                case TGraphType.gtVBar:
                                    DrawPoint(offset, xc);
                                    canvas.PenPos = Borland.Vcl.Units.Types.Point(offset, xc);
                                    break;
                                case TGraphType.gtHBar:
                                    DrawPoint(xc, offset);
                                    canvas.PenPos = Borland.Vcl.Units.Types.Point(xc, offset);
                                    break;
                            } // end of switch
                        }
                        // if
                        j += 1;
                        x1 += 1;
                    } while(x1 != lastIndex);
                }
            }
            canvas.Pen.Width = tmpPenWidth;
            canvas.Pen.Color = oldPenColour;
        }
        // DrawLineWithBars
        
        protected internal void SetRNDColor(int Value) {
            // A value outside 0 to 210 is ignored without error and the previous value stays.
            // AddData uses FRNDColour as an index into ColourArray.
            if ( Value >= 0 && Value <= 210 )
            {
                FRNDColour = Value;
            }
            // if
        }
        // SetRNDColor
        
        
        public DrawGraph(string ID) {
            // Construction requires this exact ID text; any other value raises EInvalidOperation,
            // so only code that passes it can build the object.
            if ( Borland.Vcl.Units.SysUtils.CompareStr(ID, "{81DEFAA9-302F-4A16-9166-829B26678CDB}") != 0 )
            {
                throw new Borland.Vcl.EInvalidOperation("Class cannot be called directly.");
            }
            // Creates the bitmap and every list that Dispose frees, then sets the defaults. These
            // include a 400 by 300 image, an origin at (50, 250), a vertical legend at (320, 20)
            // with 8-pixel squares and 5-pixel padding, and random colours starting at index 0.
            FBitmap = new Borland.Vcl.TBitmap();
            ValueList = new Borland.Vcl.TStringList();
            ColourList = new Borland.Vcl.TStringList();
            NameList = new Borland.Vcl.TStringList();
            XList = new Borland.Vcl.TStringList();
            YList = new Borland.Vcl.TStringList();
            LNameList = new Borland.Vcl.TStringList();
            LColourList = new Borland.Vcl.TStringList();
            XAxisValues = new Borland.Vcl.TStringList();
            // A sorted TStringList keeps entries in text order and, with its default Duplicates
            // setting, ignores an exact duplicate. As a result "10=..." sorts before "2=...".
            XAxisValues.Sorted = true;
            YAxisValues = new Borland.Vcl.TStringList();
            YAxisValues.Sorted = true;
            FWidth = 400;
            FHeight = 300;
            FCentreX = 175;
            FCentreY = 150;
            FBGColour = Color.White;
            FPieDia = 200;
            FOffset = 10;
            FGraphPen = Color.Black;
            FShowLabel = true;
            FShowPercent = false;
            FShowNumbers = true;
            FDecimals = 0;
            FLabelFont = new Font("Arial", 8.0f);
            FLabelBGColour = Color.White;
            FLabelColour = Color.Black;
            FLabelTransparent = false;
            FLegendX = 320;
            FLegendY = 20;
            FSquare = 8;
            FPadding = 5;
            FShowLegend = true;
            FShowLegendBox = true;
            FLegendFont = new Font("Arial", 8.0f);
            FLegendBGColour = Color.White;
            FLegendTextColour = Color.Black;
            FTitleX = 0;
            FTitleY = 0;
            FTitleFont = new Font("Arial", (float) 8.0, FontStyle.Bold);
            FTitleColour = Color.Black;
            FTitleBGColour = Color.White;
            FTitleTransparent = false;
            FTitle = "";
            FTitleTextAlign = TTextAlign.taTopLeft;
            FAxisTextFont = new Font("Arial", (float) 8.0, FontStyle.Regular);
            FAxisTextColour = Color.Black;
            FAxisTextBGColour = Color.White;
            FAxisTextTransparent = false;
            FXAxisText = "";
            FYAxisText = "";
            FOriginX = 50;
            FOriginY = 250;
            FMaxX = 250;
            FMaxY = 200;
            FBarWidth = 0;
            FBarGap = 0;
            FYGrad = 0;
            FYTop = 0;
            FRNDColour = 0;
            FLabelVertical = false;
            FShowGrid = false;
            FGridStyle = Borland.Vcl.TPenStyle.psDot;
            FGridColour = Color.Black;
            FShowBarTotal = false;
            FTransparent = false;
            FShowTotalIfZero = true;
            FTransColour = Color.White;
            FXTop = 0;
            FXGrad = 0;
            FXValuesVertical = true;
            FLineWidth = 1;
            FPointStyle = TPointStyle.ptNone;
            FPointSize = 2;
            FUseXAxisLabels = false;
            FUseYAxisLabels = false;
            FXOffset = 0;
            FYOffset = 0;
            FXMarkSize = 4;
            FYMarkSize = 4;
            FXAxisNegative = 0;
            FYAxisNegative = 0;
            FShowSeparator = false;
            FShowSeparatorX = false;
            FShowSeparatorY = false;
            FPrefix = "";
            FSuffix = "";
            FPrefixX = "";
            FPrefixY = "";
            FSuffixX = "";
            FSuffixY = "";
            FPlotAreaColour = Color.White;
            FTextFont = new Font("Arial", 8.0f);
            FTextColour = Color.Black;
            FTextBGColour = Color.White;
            FTextTransparent = true;
            TextListCount = 0;
            FShowLine = true;
            FUseImageMap = false;
            FImageMapText = "";
            IMURLList = new Borland.Vcl.TStringList();
            IMTitleList = new Borland.Vcl.TStringList();
            FIMDataArea = true;
            FIMLabel = true;
            FIMLegend = true;
            FIMName = "map1";
            IMAreaExtra = new Borland.Vcl.TStringList();
            FImageMapExtra = "";
            FLineGraphFont = new Font("Arial", 8.0f);
            FLineGraphTextColour = Color.Black;
            FLineGraphTextBGColour = Color.White;
            FLineGraphTextTransparent = true;
            LineGraphTextListCount = 0;
            XLinePX = 1;
            YLinePX = 1;
            FLineGraphTextBorder = false;
            FLineGraphTextLeader = false;
            FLineGraphLeaderColour = Color.Black;
            FLineGraphBorderColour = Color.Black;
            FLineGraphTextAlign = TTextAlign.taTopLeft;
            FHideVGrid = false;
            FHideHGrid = false;
            FUseXAxisDates = false;
            FUseYAxisDates = false;
            FDateTimeFormat = TDateTimeFormat.dtDateTime;
            StackedNameList = new Borland.Vcl.TStringList();
            StackedValueList = new Borland.Vcl.TStringList();
            StackedColourList = new Borland.Vcl.TStringList();
            StackedGroupList = new Borland.Vcl.TStringList();
            FStackedTextAlign = TStackedTextAlign.stCentreH;
            FStackedTextFont = new Font("Arial", 8.0f);
            FStackedTextColour = Color.Black;
            FStackedTextBGColour = Color.White;
            FStackedTextTransparent = true;
            FShowStackedValue = false;
            FLegendVertical = true;
            FLegendHideEmptyNames = false;
            ExtraLines = new Borland.Vcl.TStringList();
            FGraphType = TGraphType.gtVBar;
            FLegendAlign = TTextAlign.taTopLeft;
            FStartAngle = (float) 0.0;
            FXPixelsPerUnit = 0;
            FYPixelsPerUnit = 0;
            FFirstBarPos = 0;
            FLastBarPos = 0;
            FShowTrendLine = false;
            FTrendLineColour = Color.Black;
            FTrendLineWidth = 1;
            FTrendLineName = "";
            FReadXGrad = 0;
            FReadXTop = 0;
            FReadYGrad = 0;
            FReadYTop = 0;
            FReadBarGap = 0;
            FReadBarWidth = 0;
            FBarTotalVertical = false;
            FShowLinesWithBars = false;
        }
        
        public virtual void Dispose()
        {
            // Frees the bitmap, the lists and the fonts, then sets Disposed_, so a second call
            // does nothing.
            if ( !Disposed_ )
            {
                FBitmap.Free();
                ValueList.Free();
                ColourList.Free();
                NameList.Free();
                XList.Free();
                YList.Free();
                LNameList.Free();
                LColourList.Free();
                XAxisValues.Free();
                YAxisValues.Free();
                Borland.Delphi.TObjectHelper.Free(FLabelFont);
                Borland.Delphi.TObjectHelper.Free(FLegendFont);
                Borland.Delphi.TObjectHelper.Free(FTitleFont);
                Borland.Delphi.TObjectHelper.Free(FAxisTextFont);
                Borland.Delphi.TObjectHelper.Free(FTextFont);
                IMURLList.Free();
                IMTitleList.Free();
                IMAreaExtra.Free();
                Borland.Delphi.TObjectHelper.Free(FLineGraphFont);
                StackedNameList.Free();
                StackedValueList.Free();
                StackedColourList.Free();
                StackedGroupList.Free();
                Borland.Delphi.TObjectHelper.Free(FStackedTextFont);
                ExtraLines.Free();
                Disposed_ = true;
            }
        }
        
        
        /// <summary>
        /// Appends one item, adding one entry each to NameList, ValueList and ColourList, so index
        /// i across the three lists describes the same item.
        /// </summary>
        public void AddData(string Name, double Value, System.Drawing.Color Colour)
        {
            NameList.Add(Name);
            try
            {
                ValueList.Add(Value.ToString());
            }
            catch (Exception E)
            {
                // If turning the value into text throws, "0" is stored instead so the three lists
                // keep the same length. The exception is placed in ExceptObject and then cleared.
                object E2 = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException) E).WrappedException : E;
                
                Borland.Delphi.Units.System.ExceptObject = E2;
                ValueList.Add("0");
                Borland.Delphi.Units.System.ExceptObject = null;
            }
            // In random-colour mode the Colour argument is ignored. The colour comes from
            // ColourArray at FRNDColour, which is then passed by reference to SetSeed so that
            // SetSeed can change the index used by the next call.
            if ( FUseRNDColour )
            {
                ColourList.Add(drawgraphnet.Units.drawgraphnet.ColourArray[FRNDColour]);
                SetSeed(ref FRNDColour);
            }
            else
            {
                ColourList.Add(csNetUtilities.Units.csNetUtilities.NetColourToString(Colour));
            }
        }
        
        /// <summary>
        /// Adds one line-graph point to the four parallel lists XList, YList, LNameList and
        /// LColourList. Points are grouped by colour rather than by LineName: a point goes right
        /// after the last point of its colour, or at the end if the colour is new.
        /// </summary>
        public void AddPoint(double X, double Y, System.Drawing.Color Colour, string LineName) {
            int i = 0;
            bool found, inserted;
            string toCol;
            toCol = csNetUtilities.Units.csNetUtilities.NetColourToString(Colour);
            if ( XList.Count == 0 )
            {
                // Coordinates are stored as text in general format with up to 15 significant
                // digits, which DrawLineWithBars later parses back with StrToFloat.
                XList.Add(Borland.Vcl.Units.SysUtils.FloatToStrF(X, Borland.Vcl.TFloatFormat.ffGeneral, 15, 0));
                YList.Add(Borland.Vcl.Units.SysUtils.FloatToStrF(Y, Borland.Vcl.TFloatFormat.ffGeneral, 15, 0));
                LNameList.Add(LineName);
                LColourList.Add(toCol);
            }
            else
            {
                found = false;
                inserted = false;
                {
                    int lastIndex = XList.Count - 1;
                    i = 0;
                    if ( lastIndex >= i )
                    {
                        lastIndex += 1;
                        do {
                            // found turns true at the first entry with this colour, and the first
                            // later entry with a different colour is where the point is inserted.
                            // Example: colours A, A, B and a new A put the point at index 2,
                            // giving A, A, A, B. A new colour C is never found and is appended.
                            if ( Borland.Vcl.Units.SysUtils.CompareStr(LColourList.get_Strings(i), toCol) != 0 & found )
                            {
                                XList.Insert(i, Borland.Vcl.Units.SysUtils.FloatToStrF(X, Borland.Vcl.TFloatFormat.ffGeneral, 15, 0));
                                YList.Insert(i, Borland.Vcl.Units.SysUtils.FloatToStrF(Y, Borland.Vcl.TFloatFormat.ffGeneral, 15, 0));
                                LNameList.Insert(i, LineName);
                                LColourList.Insert(i, toCol);
                                inserted = true;
                                break;
                            }
                            else if ( Borland.Vcl.Units.SysUtils.CompareStr(LColourList.get_Strings(i), toCol) == 0 )
                            {
                                found = true;
                            }
                            // if
                            i += 1;
                        } while(i != lastIndex);
                    }
                }
                // This branch also covers a colour whose run reaches the end of the list, since no
                // different colour followed it.
                if ( !inserted )
                {
                    XList.Add(Borland.Vcl.Units.SysUtils.FloatToStrF(X, Borland.Vcl.TFloatFormat.ffGeneral, 15, 0));
                    YList.Add(Borland.Vcl.Units.SysUtils.FloatToStrF(Y, Borland.Vcl.TFloatFormat.ffGeneral, 15, 0));
                    LNameList.Add(LineName);
                    LColourList.Add(toCol);
                }
            }
        }
        
        /// <summary>
        /// Adds one stacked segment. Each group name enters StackedGroupList once, while the name,
        /// value and colour lists grow together by one entry per call, so a name repeated across
        /// groups stays as separate entries.
        /// </summary>
        public void AddGroupedData(string Group, string Name, double Value, System.Drawing.Color Colour) {
            int lastIndex = 0;
            int i;
            bool Found = false;
            if ( StackedGroupList.Count != 0 )
            {
                lastIndex = StackedGroupList.Count - 1;
                i = 0;
                if ( lastIndex >= i )
                {
                    lastIndex += 1;
                    do {
                        // The scan does not stop at a match; it only records whether Group already
                        // exists, using a case-sensitive CompareStr.
                        if ( Borland.Vcl.Units.SysUtils.CompareStr(StackedGroupList.get_Strings(i), Group) == 0 )
                        {
                            Found = true;
                        }
                        i += 1;
                    } while(i != lastIndex);
                }
            }
            // if
            if ( !Found )
            {
                StackedGroupList.Add(Group);
            }
            // if
            StackedNameList.Add(Group + "=" + Name);
            try
            {
                // Only the magnitude is kept, so -3.5 is stored as "3.5". NaN or infinity throws
                // inside the try and is stored as "0", keeping the stacked lists aligned.
                double temp = Math.Abs(Value);
                if ( double.IsNaN(temp) || double.IsInfinity(temp) )
                {
                    throw new OverflowException();
                }
                string valueText = Borland.Vcl.Units.SysUtils.FloatToStrF(temp, Borland.Vcl.TFloatFormat.ffGeneral, 15, 0);
                StackedValueList.Add(valueText);
            }
            catch (Exception E)
            {
                object E2 = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException) E).WrappedException : E;
                
                Borland.Delphi.Units.System.ExceptObject = E2;
                StackedValueList.Add("0");
                Borland.Delphi.Units.System.ExceptObject = null;
            }
            StackedColourList.Add(csNetUtilities.Units.csNetUtilities.NetColourToString(Colour));
        }
        
        public void AddXValue(double Name, string Value) {
            // Stores one axis label as "number=text", with the number written to 7 significant
            // digits: 1.23456789 becomes "1.234568". Because the list is sorted, entries are
            // ordered by the text of the number, not its value.
            XAxisValues.Add(Borland.Vcl.Units.SysUtils.FloatToStrF(Name, Borland.Vcl.TFloatFormat.ffGeneral, 7, 0) + "=" + Value);
        }
        
        public void AddYValue(double Name, string Value) {
            // Works as AddXValue does, but for the Y axis.
            YAxisValues.Add(Borland.Vcl.Units.SysUtils.FloatToStrF(Name, Borland.Vcl.TFloatFormat.ffGeneral, 7, 0) + "=" + Value);
        }
        
        public void AddText(string Value, int X, int Y, float Angle)
        {
            // Grows TextList by one slot on every call. A new array of TextListCount items
            // receives the old items, then the last slot gets this text, position and angle, so
            // each call copies the whole list once.
            TextListCount++;
            TTextItem[] oldList = TextList;
            TTextItem[] newList = new TTextItem[System.Math.Max(TextListCount, 0)];
            // A null TextList, as on the first call, is handled by skipping the copy and starting
            // from the new one-slot array.
            if ( TextListCount > 0 && oldList != null )
            {
                int copyCount = oldList.Length;
                if ( copyCount > TextListCount )
                {
                    copyCount = TextListCount;
                }
                if ( copyCount > 0 )
                {
                    System.Array.Copy(oldList, newList, copyCount);
                }
            }
            TextList = newList;
            TextList[TextListCount-1].Value = Value;
            TextList[TextListCount-1].X = X;
            TextList[TextListCount-1].Y = Y;
            TextList[TextListCount-1].Angle = Angle;
        }
    }
    
}
