/*
 * Renders a vertical bar chart onto the bitmap's canvas from parallel string lists of names,
 * values and colours. It paints the background and plot area, hands the Y axis to DrawYAxis, then
 * sizes bars and gaps to fill the plot width. Each bar is then drawn with an optional value or
 * percentage total, a category label and image-map rectangles. Along the way it sets state that
 * other members read: TextBottom, the pixel-per-unit scales, the first and last bar centres, and
 * the FRead* copies of the layout it used. When there is at least one bar, the bar gap, bar width,
 * Y top and Y grad settings are restored at the end.
 */
using System;
using System.Drawing;

namespace drawgraphnet
{
    public partial class DrawGraph : System.IDisposable
    {
        /// <summary>
        /// Every entry in ValueList and ColourList is read at the same index as NameList, so both
        /// lists need at least NameList.Count entries. Values are parsed with StrToFloat on each
        /// use, so an entry it cannot parse raises an exception partway through drawing.
        /// </summary>
        internal void DrawBar() { int i=0; Borland.Vcl.TCanvas cv=null; int HSpace=0; double Percent=0; String format=null; short up=0; short down=0;
          // These four settings are captured before anything changes them. They are written back
          // after the bar loop.
          int BarGap = this.FBarGap;
          int BarWidth = this.FBarWidth;
          double YGrad = this.FYGrad;
          double YTop = this.FYTop;

          cv = this.FBitmap.Canvas;
          this.Total = 0;
          i = 0;
          int lastIndex = this.NameList.Count-1;
          if (NameList.Count > 0)
          for (;;)
          {
            // Absolute values are summed so that mixed signs do not cancel. For values 10, -30 and
            // 60 the total is 100, which gives percentages of 10, 30 and 60.
            this.Total += Math.Abs(Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i)));
            if (i == lastIndex) break;
            i++;
          }

          // The whole bitmap is cleared to the background colour, then the plot rectangle is
          // filled. That rectangle runs from FMaxY-FYAxisNegative pixels above the origin to
          // FYAxisNegative+1 pixels below it.
          cv.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FBGColour);
          cv.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FBGColour);
          cv.Rectangle(0,0,this.FWidth,this.FHeight);

          cv.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FPlotAreaColour);
          cv.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FPlotAreaColour);
          cv.Rectangle(this.FOriginX,(this.FOriginY-(this.FMaxY-this.FYAxisNegative)),this.FOriginX+this.FMaxX,this.FOriginY+this.FYAxisNegative+1);

          cv.Pen.Width = 1;

          // The Y axis is drawn after the plot fill so that the fill does not paint over it. The
          // optional border and the X axis line follow after it.
          this.DrawYAxis(TGraphType.gtVBar);

          if (this.FShowPlotBorder)
          {
            cv.Pen.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FGraphPen);
            // A clear brush makes the border an outline only, without refilling the plot area.
            cv.Brush.Style = Borland.Vcl.TBrushStyle.bsClear;
            cv.Rectangle(this.FOriginX,(this.FOriginY-(this.FMaxY-this.FYAxisNegative)),this.FOriginX+this.FMaxX,this.FOriginY+this.FYAxisNegative+1);

          }

          // The X axis sits at FOriginY, which is where zero bar height lies.
          cv.PenPos = Borland.Vcl.Units.Types.Point(this.FOriginX,this.FOriginY);
          cv.LineTo(this.FOriginX+this.FMaxX,this.FOriginY);

          // TextBottom starts at the bottom of the plot area. Labels and totals below the axis
          // push it further down, and other members can use it to place content below the chart.
          this.TextBottom = this.FOriginY+this.FYAxisNegative;

          if (this.NameList.Count>0)
          {
            // When both width and gap are zero, the plot width is split evenly into bars and gaps.
            // For FMaxX=400 and 4 bars, 400/8 = 50 gives width 50 and gap 50. The check 50*3 +
            // 51*4 = 354 <= 400 then passes, so the width becomes 51.
            if ((this.FBarWidth==0) && (this.FBarGap==0))
            {
              this.FBarWidth = (int)csNetUtilities.Units.csNetUtilities.RoundUpDown((double)this.FMaxX/(2*this.NameList.Count),false);
              this.FBarGap = this.FBarWidth;
              if ((this.FBarGap*(this.NameList.Count-1))+((this.FBarWidth+1)*this.NameList.Count)<=this.FMaxX) this.FBarWidth++;
            }
            // If only the gap is given, the width fills the space left after count gaps. If only
            // the width is given, the gap fills the space left after count bars. After the block
            // above both values are non-zero, so these two lines do not fire.
            if ((this.FBarWidth==0) && (this.FBarGap!=0)) this.FBarWidth = (int)csNetUtilities.Units.csNetUtilities.RoundUpDown((double)(this.FMaxX-this.NameList.Count*this.FBarGap)/this.NameList.Count,false);
            if ((this.FBarWidth!=0) && (this.FBarGap==0)) this.FBarGap = (int)csNetUtilities.Units.csNetUtilities.RoundUpDown((double)(this.FMaxX-this.NameList.Count*this.FBarWidth)/this.NameList.Count,false);
            // HSpace is the leftover horizontal space. Half of it is used as the left margin,
            // which centres the group of bars. In the example above it is 400 - (51*4 + 50*3) =
            // 46, so the bars start 23 pixels right of the origin.
            HSpace = this.FMaxX-((this.FBarWidth*this.NameList.Count)+(this.FBarGap*(this.NameList.Count-1)));
            // Totals of negative bars print below the axis, so half a font height of extra room is
            // reserved.
            if ((this.FYAxisNegative>0) && (this.FShowNumbers)) this.TextBottom = this.TextBottom+(Math.Abs(cv.Font.Height)/2);

            // up is the pixel height above the axis. The loop below reuses it as a one-pixel
            // offset.
            up = (short)(this.FMaxY-this.FYAxisNegative);
            // The Y scale is zero when YTop equals YOffset, which avoids dividing by zero. It is
            // taken from the negative region when YTop is below zero and from the region above the
            // axis otherwise. For example, 200 pixels above the axis, YTop 100 and offset 0 give 2
            // pixels per unit.
            if (Math.Abs(this.FYTop-this.FYOffset)==0.0F) this.FYPixelsPerUnit = 0;
            else if (this.FYTop<0) this.FYPixelsPerUnit = this.FYAxisNegative/Math.Abs(this.FYTop-this.FYOffset);
            else this.FYPixelsPerUnit = up/Math.Abs(this.FYTop-this.FYOffset);
            // The X scale is the bar pitch, and the first and last positions are the horizontal
            // centres of the outer bars.
            this.FXPixelsPerUnit = this.FBarWidth+this.FBarGap;
            this.FFirstBarPos = (int)((Math.Round(HSpace/2d))+this.FOriginX+Math.Round(this.FBarWidth/2d));
            this.FLastBarPos = (int)((Math.Round(HSpace/2d))+this.FOriginX+Math.Round(this.FBarWidth/2d)+(this.FBarGap*(this.NameList.Count-1))+(this.FBarWidth*(this.NameList.Count-1)));
            // The FRead* fields expose the values actually used for this draw. The settings
            // themselves are reset at the end, so a zero setting is auto-sized again on the next
            // call.
            this.FReadYTop = this.FYTop;
            this.FReadYGrad = this.FYGrad;
            this.FReadBarGap = this.FBarGap;
            this.FReadBarWidth = this.FBarWidth;

            // i runs from 1 to the bar count and indexes the lists with i-1.
            i = 1;
            int lastBar = this.NameList.Count;
            if (NameList.Count >= 1)
            for (;;)
            {
              // With a zero total every percentage is 0, which avoids dividing by zero.
              if (this.Total!=0) Percent = Math.Abs(Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1)))*(100.0/this.Total);
              else Percent = 0;
              cv.Brush.Color = csNetUtilities.Units.csNetUtilities.StringToDelphiColour(this.ColourList.get_Strings(i-1));
              // Values below the offset get down=0 and up=1, so the bar runs from the axis line
              // down to the scaled depth plus one pixel. Other values get down=1 and up=0, so the
              // bar runs from one pixel below the axis up to the scaled height.
              if (Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1))<this.FYOffset)
              {
                down = 0;
                up = 1;
              }
              else
              {
                down = 1;
                up = 0;
              }
              if (this.FShowPercent)
              {
                // The bar's left edge is HSpace/2 + (gap+width)*(i-1) + FOriginX, and the right
                // edge adds one width. With the example layout, bar 2 spans FOriginX+124 to
                // FOriginX+175. In percent mode the height comes from Percent rather than from the
                // raw value.
                cv.Rectangle((int)Math.Round(HSpace/2d)+this.FBarGap*(i-1)+this.FBarWidth*(i-1)+this.FOriginX,this.FOriginY+down,(int)Math.Round(HSpace/2d)+this.FBarGap*(i-1)+(this.FBarWidth*i)+this.FOriginX,(int)(this.FOriginY-(Math.Round((Percent-this.FYOffset)*this.FYPixelsPerUnit))+up));
                // The image-map area uses exactly the drawn rectangle and the bar's index.
                if (this.FUseImageMap && this.FIMDataArea)
                {
                  this.AddRectIMArea((int)Math.Round(HSpace/2d)+this.FBarGap*(i-1)+this.FBarWidth*(i-1)+this.FOriginX,this.FOriginY+down,(int)Math.Round(HSpace/2d)+this.FBarGap*(i-1)+(this.FBarWidth*i)+this.FOriginX,(int)(this.FOriginY-(Math.Round((Percent-this.FYOffset)*this.FYPixelsPerUnit))+up),i-1);
                }
              }
              else
              {
                cv.Rectangle((int)Math.Round(HSpace/2d)+this.FBarGap*(i-1)+this.FBarWidth*(i-1)+this.FOriginX,this.FOriginY+down,(int)Math.Round(HSpace/2d)+this.FBarGap*(i-1)+(this.FBarWidth*i)+this.FOriginX,(int)(this.FOriginY-(Math.Round((Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1))-this.FYOffset)*this.FYPixelsPerUnit))+up));
                if (this.FUseImageMap && this.FIMDataArea)
                {
                  this.AddRectIMArea((int)Math.Round(HSpace/2d)+this.FBarGap*(i-1)+this.FBarWidth*(i-1)+this.FOriginX,this.FOriginY+down,(int)Math.Round(HSpace/2d)+this.FBarGap*(i-1)+(this.FBarWidth*i)+this.FOriginX,(int)(this.FOriginY-(Math.Round((Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1))-this.FYOffset)*this.FYPixelsPerUnit))+up),i-1);
                }
              }
              // The brush is reset so that total text is drawn on the plot area colour, not on the
              // bar colour.
              cv.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FPlotAreaColour);

              format = this.GetFormatStr();
              if (this.FShowBarTotal)
              {
                // A total is skipped when the value equals the offset, unless FShowTotalIfZero is
                // set.
                if ((this.FShowTotalIfZero) || ((Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1))-this.FYOffset)!=0.0F))
                {
                  if (!this.FBarTotalVertical)
                  {
                    // Horizontal totals are centred on the bar using half the text width. They sit
                    // one pixel plus a text height above the bar top, or one pixel below the end
                    // of a negative bar.
                    if (this.FShowPercent) cv.TextOut((int)Math.Round(((HSpace/2d+this.FBarGap*(i-1)+(this.FBarWidth*(i-1))+this.FOriginX)+this.FBarWidth/2d)-(cv.TextWidth(Borland.Vcl.Units.SysUtils.FormatFloat(format,Percent)+"%")/2d)),this.FOriginY-(int)Math.Round((Percent-this.FYOffset)*this.FYPixelsPerUnit)-1-cv.TextHeight("X"),Borland.Vcl.Units.SysUtils.FormatFloat(format,Percent)+"%");
                    else if (Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1))<this.FYOffset)
                    {
                      cv.TextOut((int)Math.Round(((HSpace/2d+this.FBarGap*(i-1)+(this.FBarWidth*(i-1))+this.FOriginX)+this.FBarWidth/2d)-(cv.TextWidth(this.OutStr(Borland.Vcl.Units.SysUtils.FormatFloat(format,Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1)))))/2d)),(int)(this.FOriginY-Math.Round((Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1))-this.FYOffset)*this.FYPixelsPerUnit)+1),this.OutStr(Borland.Vcl.Units.SysUtils.FormatFloat(format,Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1)))));
                      // Negative totals can drop below the plot, so TextBottom grows to the bottom
                      // of the text.
                      if (this.TextBottom<(int)(this.FOriginY-Math.Round((Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1))-this.FYOffset)*this.FYPixelsPerUnit)+1+Math.Abs(cv.Font.Height))) this.TextBottom = (int)(this.FOriginY-Math.Round((Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1))-this.FYOffset)*this.FYPixelsPerUnit)+1+Math.Abs(cv.Font.Height));
                    }
                    else cv.TextOut((int)Math.Round(((HSpace/2d+this.FBarGap*(i-1)+(this.FBarWidth*(i-1))+this.FOriginX)+this.FBarWidth/2d)-(cv.TextWidth(this.OutStr(Borland.Vcl.Units.SysUtils.FormatFloat(format,Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1)))))/2d)),(int)(this.FOriginY-Math.Round((Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1))-this.FYOffset)*this.FYPixelsPerUnit)-1-cv.TextHeight("X")),this.OutStr(Borland.Vcl.Units.SysUtils.FormatFloat(format,Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1)))));
                  }
                  else
                  {
                    // An orientation of 900 rotates the text 90 degrees so it runs upwards from
                    // its reference point. Centring therefore uses the text height, and the text
                    // keeps a 3-pixel gap from the bar end.
                    cv.Font.Orientation = 900;
                    if (this.FShowPercent) cv.TextOut((int)Math.Round(((HSpace/2d+this.FBarGap*(i-1)+(this.FBarWidth*(i-1))+this.FOriginX)+this.FBarWidth/2d)-(cv.TextHeight(Borland.Vcl.Units.SysUtils.FormatFloat(format,Percent)+"%")/2d)),this.FOriginY-(int)Math.Round((Percent-this.FYOffset)*this.FYPixelsPerUnit)-3,Borland.Vcl.Units.SysUtils.FormatFloat(format,Percent)+"%");
                    else if (Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1))<this.FYOffset)
                    {
                      // For a bar below the offset, the reference point is placed 3 pixels plus
                      // the text width below the bar end. The rotated text then fills the space
                      // back up to that gap.
                      cv.TextOut((int)Math.Round(((HSpace/2d+this.FBarGap*(i-1)+(this.FBarWidth*(i-1))+this.FOriginX)+this.FBarWidth/2d)-(cv.TextHeight(this.OutStr(Borland.Vcl.Units.SysUtils.FormatFloat(format,Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1)))))/2d)),(int)(this.FOriginY-Math.Round((Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1))-this.FYOffset)*this.FYPixelsPerUnit)+3+cv.TextWidth(this.OutStr(Borland.Vcl.Units.SysUtils.FormatFloat(format,Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1)))))),this.OutStr(Borland.Vcl.Units.SysUtils.FormatFloat(format,Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1)))));
                      if (this.TextBottom<(int)(this.FOriginY-Math.Round((Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1))-this.FYOffset)*this.FYPixelsPerUnit)+3+cv.TextWidth(this.OutStr(Borland.Vcl.Units.SysUtils.FormatFloat(format,Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1))))))) this.TextBottom = (int)(this.FOriginY-Math.Round((Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1))-this.FYOffset)*this.FYPixelsPerUnit)+3+cv.TextWidth(this.OutStr(Borland.Vcl.Units.SysUtils.FormatFloat(format,Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1))))));
                    }
                    else cv.TextOut((int)Math.Round(((HSpace/2d+this.FBarGap*(i-1)+(this.FBarWidth*(i-1))+this.FOriginX)+this.FBarWidth/2d)-(cv.TextHeight(this.OutStr(Borland.Vcl.Units.SysUtils.FormatFloat(format,Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1)))))/2d)),(int)(this.FOriginY-Math.Round((Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1))-this.FYOffset)*this.FYPixelsPerUnit)-3),this.OutStr(Borland.Vcl.Units.SysUtils.FormatFloat(format,Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1)))));
                  }
                }
              }
              // The rotation is cleared after every bar because the vertical-label branch sets it
              // again itself.
              cv.Font.Orientation = 0;
              cv.Brush.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FLabelBGColour);
              // The brush style is saved so that label transparency applies only to this bar's
              // labels. It is restored before the next bar.
              Borland.Vcl.TBrushStyle oldBrushStyle = cv.Brush.Style;
              if (this.FLabelTransparent)
              {
                cv.Brush.Style = Borland.Vcl.TBrushStyle.bsClear;
              }

              if (this.FShowLabel)
              {
                if (!this.FLabelVertical)
                {
                  // Horizontal labels for values below the offset go above the axis, a font height
                  // plus 4 pixels up. The other labels go 3 pixels below it. The image-map
                  // rectangle spans the text's width and height.
                  if (Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1))<this.FYOffset)
                  {
                    cv.TextOut((int)Math.Round((((HSpace/2d+this.FBarGap*(i-1)+(this.FBarWidth*(i-1))+this.FOriginX)+this.FBarWidth/2d)-(cv.TextWidth(this.NameList.get_Strings(i-1))/2d))),this.FOriginY-4-Math.Abs(cv.Font.Height),this.NameList.get_Strings(i-1));
                    if (this.FUseImageMap && this.FIMLabel) this.AddRectIMArea((int)Math.Round((((HSpace/2d+this.FBarGap*(i-1)+(this.FBarWidth*(i-1))+this.FOriginX)+this.FBarWidth/2d)-(cv.TextWidth(this.NameList.get_Strings(i-1))/2d))),this.FOriginY-4-Math.Abs(cv.Font.Height),(int)Math.Round((((HSpace/2d+this.FBarGap*(i-1)+(this.FBarWidth*(i-1))+this.FOriginX)+this.FBarWidth/2d)+(cv.TextWidth(this.NameList.get_Strings(i-1))/2d))),this.FOriginY-3,i-1);
                  }
                  else
                  {
                    cv.TextOut((int)Math.Round((((HSpace/2d+this.FBarGap*(i-1)+(this.FBarWidth*(i-1))+this.FOriginX)+this.FBarWidth/2d)-(cv.TextWidth(this.NameList.get_Strings(i-1))/2d))),this.FOriginY+3,this.NameList.get_Strings(i-1));
                    if (this.FUseImageMap && this.FIMLabel) this.AddRectIMArea((int)Math.Round((((HSpace/2d+this.FBarGap*(i-1)+(this.FBarWidth*(i-1))+this.FOriginX)+this.FBarWidth/2d)-(cv.TextWidth(this.NameList.get_Strings(i-1))/2d))),this.FOriginY+3,(int)Math.Round((((HSpace/2d+this.FBarGap*(i-1)+(this.FBarWidth*(i-1))+this.FOriginX)+this.FBarWidth/2d)+(cv.TextWidth(this.NameList.get_Strings(i-1))/2d))),this.FOriginY+3+Math.Abs(cv.Font.Height),i-1);
                    // Only labels below the axis can extend TextBottom.
                    if (this.TextBottom<this.FOriginY+Math.Abs(cv.Font.Height)+3) this.TextBottom = this.FOriginY+Math.Abs(cv.Font.Height)+3;
                  }
                }
                else
                {
                  // Vertical labels take the label font and colour. The test below uses the
                  // value's sign rather than FYOffset, so with a non-zero offset the two label
                  // modes can place a label on different sides of the axis.
                  csNetUtilities.Units.csNetUtilities.NetFontToDelphiFont(cv.Font, this.FLabelFont);
                  cv.Font.Orientation = 900;
                  cv.Font.Color = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(this.FLabelColour);
                  if (Math.Sign(Borland.Vcl.Units.SysUtils.StrToFloat(this.ValueList.get_Strings(i-1)))<0)
                  {
                    // Labels for negative values start 3 pixels above the axis and run upwards.
                    // The image-map rectangle covers the text width above that point.
                    cv.TextOut((int)Math.Round((((HSpace/2d+this.FBarGap*(i-1)+(this.FBarWidth*(i-1))+this.FOriginX)+this.FBarWidth/2d)-(cv.TextHeight(this.NameList.get_Strings(i-1))/2d))),this.FOriginY-3,this.NameList.get_Strings(i-1));
                    if (this.FUseImageMap && this.FIMLabel) this.AddRectIMArea((int)Math.Round((((HSpace/2d+this.FBarGap*(i-1)+(this.FBarWidth*(i-1))+this.FOriginX)+this.FBarWidth/2d)-(cv.TextHeight(this.NameList.get_Strings(i-1))/2d))),this.FOriginY-3,(int)Math.Round((((HSpace/2d+this.FBarGap*(i-1)+(this.FBarWidth*(i-1))+this.FOriginX)+this.FBarWidth/2d)+(cv.TextHeight(this.NameList.get_Strings(i-1))/2d))),this.FOriginY-3-cv.TextWidth(this.NameList.get_Strings(i-1)),i-1);
                  }
                  else
                  {
                    // Labels for other values are anchored the text width plus 3 pixels below the
                    // axis, so the rotated text ends 3 pixels under it. TextBottom grows to that
                    // anchor.
                    cv.TextOut((int)Math.Round((((HSpace/2d+this.FBarGap*(i-1)+(this.FBarWidth*(i-1))+this.FOriginX)+this.FBarWidth/2d)-(cv.TextHeight(this.NameList.get_Strings(i-1))/2d))),this.FOriginY+3+cv.TextWidth(this.NameList.get_Strings(i-1)),this.NameList.get_Strings(i-1));
                    if (this.FUseImageMap && this.FIMLabel) this.AddRectIMArea((int)Math.Round((((HSpace/2d+this.FBarGap*(i-1)+(this.FBarWidth*(i-1))+this.FOriginX)+this.FBarWidth/2d)-(cv.TextHeight(this.NameList.get_Strings(i-1))/2d))),this.FOriginY+3+cv.TextWidth(this.NameList.get_Strings(i-1)),(int)Math.Round((((HSpace/2d+this.FBarGap*(i-1)+(this.FBarWidth*(i-1))+this.FOriginX)+this.FBarWidth/2d)+(cv.TextHeight(this.NameList.get_Strings(i-1))/2d))),this.FOriginY+3,i-1);
                    if (this.TextBottom<this.FOriginY+3+cv.TextWidth(this.NameList.get_Strings(i-1))) this.TextBottom = this.FOriginY+3+cv.TextWidth(this.NameList.get_Strings(i-1));
                  }
                  cv.Font.Orientation = 0;
                }
              }
              cv.Brush.Style = oldBrushStyle;
              if (i == lastBar) break;
              i++;
            }
            // This restore runs only when there was at least one bar. It undoes the auto-sizing
            // and any other change made to these four settings during the draw.
            this.FBarGap = BarGap;
            this.FBarWidth = BarWidth;
            this.FYGrad = YGrad;
            this.FYTop = YTop;
          }
        }
    }
}
