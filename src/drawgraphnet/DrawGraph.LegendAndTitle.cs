/*
 * Draws a graph's legend and title onto the canvas of FBitmap. DrawLegend gathers the entries to
 * show from NameList/ColourList, an optional trend-line entry and line-series entries from
 * LNameList/LColourList. It then sizes a box around them from the legend font and anchors that box
 * at FLegendX/FLegendY according to FLegendAlign. Next it draws a coloured square and a name for
 * each entry, and can register both as image-map areas. DrawTitle writes FTitle at
 * FTitleX/FTitleY, then restores the canvas text alignment and brush style. Both methods leave
 * their font, and DrawLegend its pen and brush colours, on the shared canvas for later drawing.
 */
using System;
using Borland.Delphi;
using System.Drawing;
using csNetUtilities.Units;

namespace drawgraphnet
{
    public partial class DrawGraph
    {
        /// <summary>
        /// Does nothing unless FShowLegend is set. Builds filtered copies of the names and colours,
        /// so positions and image-map indexes below refer to the filtered order, not to NameList.
        /// </summary>
        internal void DrawLegend()
        {
      Borland.Vcl.TCanvas canvas;
      Borland.Vcl.TStringList xnamelist;
      int colourno, rectwidth, rectheight, posx, posy, rectsposy, totalwidth, posxmod, posymod;
          // Zero offsets are kept if FLegendAlign matches none of the switch cases, so the box
          // then hangs right and down from FLegendX/FLegendY.
          posymod = 0;
          posxmod = 0;
        if (FShowLegend)
        {
          totalwidth = 0;
          xnamelist = new Borland.Vcl.TStringList();
          Borland.Vcl.TStringList xcolourlist = new Borland.Vcl.TStringList();
          // The finally block frees both temporary lists even if measuring or drawing throws.
          try {
        string lastcolour;
                for (colourno = 0; colourno <= NameList.Count - 1; colourno++)
                {
                    // When inverted, names are read from the end of NameList and colours from the
                    // end of ColourList, each indexed from its own Count. With
                    // LegendHideEmptyNames set, an entry with an empty name is dropped together
                    // with its colour, which keeps the two lists paired by index.
                    if (FLegendInvert == false) {
                        if ((FLegendHideEmptyNames == false) || !AnsiString.op_Equal(NameList.get_Strings(colourno),(""))) {
                            xnamelist.Add(NameList.get_Strings(colourno));
                            xcolourlist.Add(ColourList.get_Strings(colourno));
                        }
                    } else {
                        if ((FLegendHideEmptyNames == false) || !AnsiString.op_Equal(NameList.get_Strings(NameList.Count - 1 - colourno),(""))) {
                            xnamelist.Add(NameList.get_Strings(NameList.Count - 1 - colourno));
                            xcolourlist.Add(ColourList.get_Strings(ColourList.Count - 1 - colourno));
                        }
                    }
                }
                if ((FGraphType == drawgraphnet.TGraphType.gtVBar) || (FGraphType == drawgraphnet.TGraphType.gtHBar)) {
                    // The trend-line entry is added only for bar graphs with the line shown and a
                    // non-empty name. Its colour is converted to the same string form the other
                    // colour lists use.
                    if ((FShowTrendLine == true) && !AnsiString.op_Equal(FTrendLineName,"")) {
                        xnamelist.Add(FTrendLineName);
                        xcolourlist.Add(csNetUtilities.Units.csNetUtilities.NetColourToString(FTrendLineColour));
                    }
                }
                if ((GraphType == drawgraphnet.TGraphType.gtVBar) || (GraphType == drawgraphnet.TGraphType.gtHBar)) {
                    if (FShowLinesWithBars == true) {
                        if (LColourList.Count > 0) {
                            // Only runs of consecutive line series with the same colour string
                            // collapse to one entry. lastcolour changes only when an entry is
                            // added, so a hidden empty-named series does not suppress the next
                            // series of that colour.
                            lastcolour="nil";
                            for (int i = 0; i <= LColourList.Count - 1; i++) {
                                if (!AnsiString.op_Equal(lastcolour,LColourList.get_Strings(i))) {
                                    if ((FLegendHideEmptyNames == false) || !AnsiString.op_Equal(LNameList.get_Strings(i),(""))) {
                                        xnamelist.Add(LNameList.get_Strings(i));
                                        xcolourlist.Add(LColourList.get_Strings(i));
                                        lastcolour=LColourList.get_Strings(i);
                                    }
                                }
                            }
                        }
                    }
                }
                canvas = FBitmap.Canvas;
                // Text measurement below depends on this font being set first.
                csNetUtilities.Units.csNetUtilities.NetFontToDelphiFont(canvas.Font, FLegendFont);
                canvas.Font.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FLegendTextColour);
                canvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FLegendBGColour);
                // Vertical layout uses the widest name. Example: widest 60, FPadding 4, FSquare 10
                // gives a width of 60 + 12 + 10 = 82.
                if (FLegendVertical == true) {
                    for (colourno = 0; colourno <= xnamelist.Count - 1; colourno++) {
                        if (canvas.TextWidth(xnamelist.get_Strings(colourno)) > totalwidth) {
                            totalwidth = canvas.TextWidth(xnamelist.get_Strings(colourno));
                        }
                    }
                    rectwidth = totalwidth + 3 * FPadding + FSquare;
                    // For a non-empty list this compares the font height magnitude with FSquare.
                    // For an empty list both sides are zero, so the square size wins. Font.Height
                    // may be negative, hence Math.Abs.
                    if (xnamelist.Count * Math.Abs(canvas.Font.Height) > xnamelist.Count * FSquare) {
                        rectsposy = Math.Abs(canvas.Font.Height) + FPadding;
                    } else {
                        rectsposy = FSquare + FPadding;
                    }
                    // Example: row pitch 17 (font height 13 + padding 4), three entries and
                    // padding 4 give a height of 17 * 3 + 4 = 55.
                    rectheight = rectsposy * xnamelist.Count + FPadding;
                } else {
                    for (colourno = 0; colourno <= xnamelist.Count - 1; colourno++) {
                        totalwidth = totalwidth + canvas.TextWidth(xnamelist.get_Strings(colourno));
                    }
                    // Horizontal layout puts padding before each square and before each name, plus
                    // one at the end. Example: names 30 and 40 wide, padding 4, square 10 give 70
                    // + 4 * 5 + 2 * 10 = 110.
                    rectwidth = totalwidth + FPadding * (2 * xnamelist.Count + 1) + xnamelist.Count * FSquare;
                    if (xnamelist.Count * Math.Abs(canvas.Font.Height) > xnamelist.Count * FSquare) {
                        rectsposy = Math.Abs(canvas.Font.Height) + FPadding;
                    } else {
                        rectsposy = FSquare + FPadding;
                    }
                    rectheight = rectsposy + FPadding;
                }
                // Without a legend box, the outline is drawn in the background colour so it blends
                // into the fill.
                if (FShowLegendBox == true) {
                    canvas.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FLegendTextColour);
                } else {
                    canvas.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FLegendBGColour);
                }
                // posxmod/posymod shift the box so that FLegendX/FLegendY becomes the named point
                // of the box, for example its right edge for the Right cases. Every later
                // coordinate subtracts the same offsets.
                switch (FLegendAlign) {
          case drawgraphnet.TTextAlign.taTopLeft : {
            posxmod = 0;
            posymod = 0;
            break;
          }
          
          case drawgraphnet.TTextAlign.taTopCentre : {
            posxmod = rectwidth / 2;
            posymod = 0;
            break;
          }
          
          case drawgraphnet.TTextAlign.taTopRight : {
            posxmod = rectwidth;
            posymod = 0;
            break;
          }
          
          case drawgraphnet.TTextAlign.taBaselineLeft : {
            posxmod = 0;
            posymod = rectheight / 2;
            break;
          }
          
          case drawgraphnet.TTextAlign.taBaselineCentre : {
            posxmod = rectwidth / 2;
            posymod = rectheight / 2;
            break;
          }
          
          case drawgraphnet.TTextAlign.taBaselineRight : {
            posxmod = rectwidth;
            posymod = rectheight / 2;
            break;
          }
          
          case drawgraphnet.TTextAlign.taBottomLeft : {
            posxmod = 0;
            posymod = rectheight;
            break;
          }
          
          case drawgraphnet.TTextAlign.taBottomCentre : {
            posxmod = rectwidth / 2;
            posymod = rectheight;
            break;
          }
          
          case drawgraphnet.TTextAlign.taBottomRight : {
            posxmod = rectwidth;
            posymod = rectheight;
            break;
          }
          
        }
                canvas.Rectangle(FLegendX - posxmod, FLegendY - posymod, FLegendX + rectwidth - posxmod, FLegendY + rectheight - posymod);
                // posy is the vertical centre of the first row. Math.Round rounds halves to even,
                // so with a pitch of 17 and padding of 4, 10.5 becomes 10.
                posy = (int)(FLegendY + (long)System.Math.Round((double)(rectsposy + FPadding) / 2));
                posx = 0;
                if (FLegendVertical == true) {
                    for (colourno = 0; colourno <= xnamelist.Count - 1; colourno++) {
                        // The pen and brush are reset for every entry, because the text step
                        // changes the brush back to the background colour.
                        canvas.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FLegendTextColour);
                        canvas.Brush.Color = csNetUtilities.Units.csNetUtilities.StringToDelphiColour(xcolourlist.get_Strings(colourno));
                        // The square is centred on posy. The name's top sits half a font height
                        // above posy, less one pixel.
                        canvas.Rectangle(FLegendX + FPadding - posxmod, (int)(posy - (long)System.Math.Round((double)FSquare / 2) - posymod), FLegendX + FPadding + FSquare - posxmod, (int)(posy - (long)System.Math.Round((double)FSquare / 2) + FSquare - posymod));
                        canvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FLegendBGColour);
                        canvas.TextOut(FLegendX + 2 * FPadding + FSquare - posxmod, (int)(posy - (long)System.Math.Round(Math.Abs(canvas.Font.Height) / 2d) - posymod - 1), xnamelist.get_Strings(colourno));
                        if ((FUseImageMap == true) && (FIMLegend == true)) {
                            // Two image-map areas are added per entry, the square and the name's
                            // measured extent, both tagged with the entry's index in the filtered
                            // list.
                            AddRectIMArea(FLegendX + FPadding - posxmod, (int)(posy - (long)System.Math.Round((double)FSquare / 2) - posymod), FLegendX + FPadding + FSquare - posxmod, (int)(posy - (long)System.Math.Round((double)FSquare / 2) + FSquare - posymod), colourno);
                            AddRectIMArea(FLegendX + 2 * FPadding + FSquare - posxmod, (int)(posy - (long)System.Math.Round(Math.Abs(canvas.Font.Height) / 2d) - posymod), FLegendX + 2 * FPadding + FSquare + canvas.TextWidth(xnamelist.get_Strings(colourno)) - posxmod, (int)(posy + (long)System.Math.Round(Math.Abs(canvas.Font.Height) / 2d) - posymod - 1), colourno);
                        }
                        // Rows advance by the same pitch used to size the box, so they fill its
                        // computed height.
                        posy = posy + rectsposy;
                    }
                } else {
                    for (colourno = 0; colourno <= xnamelist.Count - 1; colourno++) {
                        canvas.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FLegendTextColour);
                        canvas.Brush.Color = csNetUtilities.Units.csNetUtilities.StringToDelphiColour(xcolourlist.get_Strings(colourno));
                        // posx holds the total width of the names already drawn. Each square sits
                        // after i squares, 2i + 1 paddings and those names. Example from the
                        // 110-wide case: the second square starts 4 * 3 + 10 + 30 = 52 right of
                        // the box, and its name starts at 66.
                        canvas.Rectangle(FLegendX + FPadding * (2 * colourno + 1) + FSquare * colourno + posx - posxmod, FLegendY + (rectheight - FSquare) / 2 - posymod, FLegendX + FPadding * (2 * colourno + 1) + FSquare * colourno + posx + FSquare - posxmod, FLegendY + (rectheight - FSquare) / 2 + FSquare - posymod);
                        canvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FLegendBGColour);
                        // Vertically the name is positioned from posy, the same as in the vertical
                        // layout, while the square is centred in the box height with integer
                        // division.
                        canvas.TextOut(FLegendX + FPadding * (2 * colourno + 2) + FSquare * (colourno + 1) + posx - posxmod, (int)(posy - (long)System.Math.Round(System.Math.Abs(canvas.Font.Height) / 2d) - posymod - 1), xnamelist.get_Strings(colourno));
                        if ((FUseImageMap == true) && (FIMLegend == true)) {
                            AddRectIMArea(FLegendX + FPadding * (2 * colourno + 1) + FSquare * colourno + posx - posxmod, FLegendY + (rectheight - FSquare) / 2 - posymod, FLegendX + FPadding * (2 * colourno + 1) + FSquare * colourno + posx + FSquare - posxmod, FLegendY + (rectheight - FSquare) / 2 + FSquare - posymod, colourno);
                            AddRectIMArea(FLegendX + FPadding * (2 * colourno + 2) + FSquare * (colourno + 1) + posx - posxmod, (int)(posy - (long)System.Math.Round(Math.Abs(canvas.Font.Height) / 2d) - posymod), FLegendX + FPadding * (2 * colourno + 2) + FSquare * (colourno + 1) + posx + canvas.TextWidth(xnamelist.get_Strings(colourno)) - posxmod, (int)(posy - (long)System.Math.Round(Math.Abs(canvas.Font.Height) / 2d) + (long)System.Math.Round((double)Math.Abs(canvas.Font.Height)) - posymod - 1), colourno);
                        }
                        // This must run after drawing, so the next entry is shifted by exactly
                        // this name's width.
                        posx = posx + canvas.TextWidth(xnamelist.get_Strings(colourno));
                    }
                }
          } finally {
            xnamelist.Free();
            xcolourlist.Free();
          }
        }
      }
        
        /// <summary>
        /// Draws the title regardless of any visibility flag. The brush colour set here stays on
        /// the canvas, while the brush style and Windows text alignment are restored after drawing.
        /// </summary>
        internal void DrawTitle()
        {
      Borland.Vcl.TCanvas canvas;
      Borland.Vcl.TBrushStyle oldstyle;
        
      canvas = FBitmap.Canvas;
        oldstyle = canvas.Brush.Style;
        csNetUtilities.Units.csNetUtilities.NetFontToDelphiFont(canvas.Font, FTitleFont);
        canvas.Font.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FTitleColour);
        // A transparent title uses a clear brush so the text background is not painted; otherwise
        // the title background colour fills behind the text.
        if (FTitleTransparent == true) {
            canvas.Brush.Style = Borland.Vcl.TBrushStyle.bsClear;
        } else {
            canvas.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FTitleBGColour);
        }
        uint xsavedtextalign;
        // The current alignment is saved so it can be restored; only its low byte is kept.
        xsavedtextalign = (uint)(byte)Borland.Vcl.Units.Windows.GetTextAlign(canvas.Handle);
        
        // Sets the device-context text alignment so that (FTitleX, FTitleY) is treated as the
        // point named by TitleTextAlign. If none of the cases match, the alignment is left
        // unchanged.
        switch (TitleTextAlign) {
          case drawgraphnet.TTextAlign.taTopLeft : {
            Borland.Vcl.Units.Windows.SetTextAlign(canvas.Handle, 0);
            break;
          }
          
          case drawgraphnet.TTextAlign.taTopCentre : {
            Borland.Vcl.Units.Windows.SetTextAlign(canvas.Handle, 6);
            break;
          }
          
          case drawgraphnet.TTextAlign.taTopRight : {
            Borland.Vcl.Units.Windows.SetTextAlign(canvas.Handle, 2);
            break;
          }
          
          case drawgraphnet.TTextAlign.taBaselineLeft : {
            Borland.Vcl.Units.Windows.SetTextAlign(canvas.Handle, 24);
            break;
          }
          
          case drawgraphnet.TTextAlign.taBaselineCentre : {
            Borland.Vcl.Units.Windows.SetTextAlign(canvas.Handle, 30);
            break;
          }
          
          case drawgraphnet.TTextAlign.taBaselineRight : {
            Borland.Vcl.Units.Windows.SetTextAlign(canvas.Handle, 26);
            break;
          }
          
          case drawgraphnet.TTextAlign.taBottomLeft : {
            Borland.Vcl.Units.Windows.SetTextAlign(canvas.Handle, 8);
            break;
          }
          
          case drawgraphnet.TTextAlign.taBottomCentre : {
            Borland.Vcl.Units.Windows.SetTextAlign(canvas.Handle, 14);
            break;
          }
          
          case drawgraphnet.TTextAlign.taBottomRight : {
            Borland.Vcl.Units.Windows.SetTextAlign(canvas.Handle, 10);
            break;
          }
          
    }
        canvas.TextOut(FTitleX, FTitleY, FTitle);
        // Restoring the alignment keeps later TextOut calls on this canvas, such as the legend's,
        // working from their top-left points.
        Borland.Vcl.Units.Windows.SetTextAlign(canvas.Handle, xsavedtextalign);
        canvas.Brush.Style = oldstyle;
      }
    }

}
