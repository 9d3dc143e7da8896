/*
 * A chart object collects series, labels, image-map areas and extra lines into lists, then exports
 * a rendered picture. Each output method calls GetGraph first and then reads the shared FBitmap.
 * That picture can come back as a System.Drawing Bitmap, a MemoryStream, a byte array, a file or
 * an HTTP response body, encoded as GIF, PNG, JPEG, TIFF or BMP. GraphX and GraphY turn pixel
 * positions back into graph units using origin, offset and per-line pixel values held on the
 * instance. The expected order is: add data, set the layout properties, then call an output
 * method; ClearData resets the data lists for reuse.
 */
namespace drawgraphnet {
	using Borland.Delphi;
	using Borland.Vcl;
	using gifoutput;
	using System;
	using System.ComponentModel;
	
	public partial class DrawGraph
		: System.IDisposable {
		/// <summary>
		/// Empties every data list and zeroes the derived scale and bar values, so the next output
		/// call starts from no data. Layout and style settings, the axis label lists and
		/// FUseImageMap are left as they are.
		/// </summary>
		public void ClearData()
		{
		    NameList.Clear();
		    ValueList.Clear();
		    ColourList.Clear();
		    XList.Clear();
		    YList.Clear();
		    LNameList.Clear();
		    LColourList.Clear();
		    // TextList is dropped rather than cleared, so TextListCount must be reset with it; the
		    // two are kept in step by hand.
		    TextList = null;
		    TextListCount = 0;
		    LineGraphTextListCount = 0;
		    LineGraphTextList = null;
		    IMURLList.Clear();
		    IMTitleList.Clear();
		    IMAreaExtra.Clear();
		    StackedNameList.Clear();
		    StackedValueList.Clear();
		    StackedColourList.Clear();
		    StackedGroupList.Clear();
		    ExtraLines.Clear();
		
		    // These hold figures worked out or read back during drawing, not user settings, so
		    // they are reset along with the data they came from.
		    FXPixelsPerUnit = 0;
		    FYPixelsPerUnit = 0;
		    FFirstBarPos = 0;
		    FLastBarPos = 0;
		    FReadXGrad = 0;
		    FReadXTop = 0;
		    FReadYGrad = 0;
		    FReadYTop = 0;
		    FReadBarGap = 0;
		    FReadBarWidth = 0;
		}
		
		/// <summary>
		/// The three lists are parallel: the URL, title and extra text for one area share the same
		/// index, so each call adds to all three. Any call turns on image-map output, and ClearData
		/// empties the lists but does not turn it off.
		/// </summary>
		public void AddMapArea(string URL, string Title, string Extra)
		{
		    FUseImageMap = true;
		    IMURLList.Add(URL);
		    IMTitleList.Add(Title);
		    IMAreaExtra.Add(Extra);
		}
		
		/// <summary>
		/// Grows the array by exactly one slot per call and fills the new last slot. For example,
		/// after three calls LineGraphTextListCount is 3 and the newest item sits at index 2.
		/// </summary>
		public void AddLineGraphText(string Value, float X, float Y, float Angle)
		{
		    LineGraphTextListCount++;
		    TTextItem[] Items = LineGraphTextList;
		    // The array is resized through a local copy because Array.Resize needs a ref variable.
		    // When the list is null, as after ClearData, Resize allocates a new array of the
		    // requested length.
		    System.Array.Resize(ref Items, LineGraphTextListCount);
		    LineGraphTextList = Items;
		    LineGraphTextList[LineGraphTextListCount-1].Value = Value;
		    LineGraphTextList[LineGraphTextListCount-1].X = X;
		    LineGraphTextList[LineGraphTextListCount-1].Y = Y;
		    LineGraphTextList[LineGraphTextListCount-1].Angle = Angle;
		}
		
		/// <summary>
		/// Kept apart from ClearData, so axis labels can survive a data reset or be cleared on
		/// their own.
		/// </summary>
		public void ClearAxisLabels()
		{
		    XAxisValues.Clear();
		    YAxisValues.Clear();
		}

		/// <summary>
		/// Reads the bitmap's current contents and converts the VCL colour to a .NET colour. Unlike
		/// the output methods, it does not call GetGraph, so the picture must already have been
		/// drawn.
		/// </summary>
		public System.Drawing.Color PixelColor(int X, int Y)
		{
		    return csNetUtilities.Units.csNetUtilities.DelphiColourToNetColour(FBitmap.Canvas[X, Y]);
		}
		
		/// <summary>
		/// Inverts the pixel mapping on the X axis: the pixel's distance from the origin is divided
		/// by the pixels per grid line and then shifted by the X offset. For example, FXOffset 0,
		/// FOriginX 50, XLinePX 20 and PixelX 150 give (150 - 50) / 20 = 5.
		/// </summary>
		public double GraphX(int PixelX)
		{
		    double GraphX= default;
		    // With no scale set yet, every pixel maps to 0 instead of dividing by zero.
		    if (XLinePX == 0)
		    {
		        GraphX = 0;
		    }
		    else
		    {
		        GraphX = FXOffset + (PixelX - FOriginX) / XLinePX;
		        // Any result that is not finite is reported as an OverflowException, not returned.
		        if (double.IsInfinity(GraphX) || double.IsNaN(GraphX))
		        {
		            throw new OverflowException();
		        }
		    }
		    return GraphX;
		}
		
		/// <summary>
		/// The Y counterpart of GraphX. For example, FYOffset 0, FOriginY 300, YLinePX 10 and
		/// PixelY 250 give 0 - (250 - 300) / 10 = 5.
		/// </summary>
		public double GraphY(int PixelY)
		{
		    double GraphY= default;
		    if (YLinePX == 0)
		    {
		        GraphY = 0;
		    }
		    else
		    {
		        // The pixel term is subtracted because pixel rows count downward while graph Y
		        // values rise upward, so pixels above the origin give positive values.
		        GraphY = FYOffset - (PixelY - FOriginY) / YLinePX;
		        if (double.IsInfinity(GraphY) || double.IsNaN(GraphY))
		        {
		            throw new OverflowException();
		        }
		    }
		    return GraphY;
		}

		/// <summary>
		/// Stores the line as one comma-separated text record rather than drawing it now. The
		/// colour is converted to a VCL TColor first, so the record holds its integer form.
		/// </summary>
		public void AddExtraLine(int X1, int Y1, int X2, int Y2, int Thickness, Borland.Vcl.TPenStyle PenStyle, System.Drawing.Color Colour)
		{
		    Borland.Vcl.TColor VCLColour= default;
		    string Line= default;
		    VCLColour = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(Colour);
		    // There are seven fields: X1, Y1, X2, Y2, thickness, the pen style's ordinal and the
		    // colour as an integer. For example, 10, 20, 110, 20 and thickness 2 give
		    // "10,20,110,20,2," followed by those two numbers.
		    Line = checked(Convert.ToString(X1) + ",")
		         + Convert.ToString(Y1) + ","
		         + Convert.ToString(X2) + ","
		         + Convert.ToString(Y2) + ","
		         + Convert.ToString(Thickness) + ","
		         + Convert.ToString(((sbyte)(byte) PenStyle)) + ","
		         + Convert.ToString((int)VCLColour);
		    ExtraLines.Add(Line);
		}
		
		/// <summary>
		/// Renders the graph and wraps FBitmap's handle in a new System.Drawing Bitmap on every
		/// call; the caller owns and must dispose it.
		/// </summary>
		public System.Drawing.Bitmap GraphToBitmap()
		{
		    GetGraph();
		    return System.Drawing.Image.FromHbitmap(FBitmap.Handle);
		}
		
		/// <summary>
		/// The returned MemoryStream belongs to the caller. ImageType selects the format: 1 is GIF,
		/// 2 PNG, 3 JPEG, 4 TIFF, and any other value BMP.
		/// </summary>
		public System.IO.MemoryStream GraphToStream(int ImageType)
		{
		    System.IO.MemoryStream GraphToStream= default;
		    byte[] ByteArray= default;
		    System.Drawing.Imaging.ImageFormat ImageFormat= default;
		
		
		    GetGraph();
		    if (ImageType == 1) // GIF
		    {
		        // In the VCL TPixelFormat order, pf1bit up to but not including pf15bit are the
		        // palette formats. Only those go to TGIFOut; device, high-colour and custom
		        // formats use the System.Drawing GIF encoder, which here ignores the transparency
		        // settings.
		        if ((FBitmap.PixelFormat < TPixelFormat.pf1bit) || (FBitmap.PixelFormat >= TPixelFormat.pf15bit))
		        {
		            System.Drawing.Bitmap Image = System.Drawing.Image.FromHbitmap(FBitmap.Handle);
		            System.IO.MemoryStream MS = new System.IO.MemoryStream();
		            try
		            {
		                Image.Save(MS, System.Drawing.Imaging.ImageFormat.Gif);
		                GraphToStream = MS;
		            }
		            finally
		            {
		                TObjectHelper.Free(Image);
		            }
		        }
		        else // Workaround bug in System.Drawing.Image.Save so it works on 8-bit images
		        {
		            // TGIFOut copies FBitmap and applies FTransparent and FTransColour itself, so
		            // transparency is honoured on this GIF path.
		            TGIFOut GIFImage = new TGIFOut("{CA18C347-C83B-458C-8599-9E2134556EAE}");
		            TMemoryStream MS = new TMemoryStream();
		            try
		            {
		                GIFImage.Assign(FBitmap);
		                GIFImage.IsTransparent = FTransparent;
		                GIFImage.TransTColor = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FTransColour);
		                GIFImage.SaveToStream(MS);
		                // The VCL stream is copied out into a byte array, because the VCL stream
		                // is freed in the finally block below and only a .NET MemoryStream is
		                // returned.
		                ByteArray = new byte[(int)MS.Size];
		                // The position goes back to the start after SaveToStream left it at the
		                // end; otherwise Read would copy nothing.
		                MS.Position = 0;
		                MS.Read(ref ByteArray, (int)MS.Size);
		                // A MemoryStream built over the byte array starts at position 0, ready for
		                // the caller to read.
		                GraphToStream = new System.IO.MemoryStream(ByteArray);
		            }
		            finally
		            {
		                GIFImage.Free();
		                MS.Free();
		            }
		        }
		    }
		    else // Use the .NET Graphics library
		    {
		        System.Drawing.Bitmap Image = System.Drawing.Image.FromHbitmap(FBitmap.Handle);
		        try
		        {
		            // Select the image format
		            switch (ImageType)
		            {
		                case 2: // PNG
		                ImageFormat = System.Drawing.Imaging.ImageFormat.Png;
		                        // PNG is the only System.Drawing format here that applies the
		                        // transparent colour; JPEG, TIFF and BMP output ignore
		                        // FTransparent.
		                        if (FTransparent)
		                        {
		                            Image.MakeTransparent(FTransColour);
		                        }
		                break;
		                case 3: // JPEG
		                ImageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
		                break;
		                case 4: // TIFF
		                ImageFormat = System.Drawing.Imaging.ImageFormat.Tiff;
		                break;
		                default: // Windows BMP
		                ImageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
		                break;
		            }
		            System.IO.MemoryStream MS = new System.IO.MemoryStream();
		            Image.Save(MS, ImageFormat);
		            GraphToStream = MS;
		        }
		        finally
		        {
		            TObjectHelper.Free(Image);
		        }
		    }
		    return GraphToStream;
		}
		
		/// <summary>
		/// Writes the encoded graph straight into the current ASP.NET response, with a content type
		/// chosen from the same ImageType codes as GraphToArray.
		/// </summary>
		public void GraphToBrowser(int ImageType)
		{
		    string ContentType= default;
		    // This mapping must match the one in GraphToArray, or the declared content type would
		    // not describe the bytes sent.
		    switch (ImageType)
		    {
		        case 1: // GIF
		        ContentType = "image/gif";
		        break;
		        case 2: // PNG
		        ContentType = "image/png";
		        break;
		        case 3: // JPEG
		        ContentType = "image/jpeg";
		        break;
		        case 4: // TIFF
		        ContentType = "image/tiff";
		        break;
		        default: // Windows BMP
		        ContentType = "image/bmp";
		        break;
		    }
		
			// Open it in the browser
			System.Web.HttpContext.Current.Response.ContentType = ContentType;
			// HttpContext.Current is only set while a web request is being handled, so this method
			// works only inside a request. GraphToArray does the rendering and encoding.
			System.Web.HttpContext.Current.Response.BinaryWrite(GraphToArray(ImageType));
		}
		
		/// <summary>
		/// Same rendering, format choice and transparency rules as GraphToStream, but the result is
		/// a byte array and every intermediate stream and image is freed before returning.
		/// </summary>
		public byte[] GraphToArray(int ImageType)
		{
		    byte[] GraphToArray= default;
		    System.Drawing.Imaging.ImageFormat ImageFormat= default;
		
		    GetGraph();
		    if (ImageType==1) // GIF
		    {
		        if ((FBitmap.PixelFormat < TPixelFormat.pf1bit) || (FBitmap.PixelFormat >= TPixelFormat.pf15bit))
		        {
		            System.Drawing.Bitmap Image = System.Drawing.Image.FromHbitmap(FBitmap.Handle);
		            System.IO.MemoryStream MS = new System.IO.MemoryStream();
		            try
		            {
		                Image.Save(MS, System.Drawing.Imaging.ImageFormat.Gif);
		               // ToArray copies the whole buffer whatever the stream position, so no
		               // rewind is needed here, unlike the VCL path below.
		               GraphToArray = MS.ToArray();
		            }
		            finally
		            {
		                TObjectHelper.Free(Image);
		                TObjectHelper.Free(MS);
		            }
		        }
		        else // Workaround bug in System.Drawing.Image.Save so it works on 8-bit images
		        {
		            TGIFOut GIFImage = new TGIFOut("{CA18C347-C83B-458C-8599-9E2134556EAE}");
		            TMemoryStream MS = new Borland.Vcl.TMemoryStream();
		            try
		            {
		                GIFImage.Assign(FBitmap);
		                GIFImage.IsTransparent = FTransparent;
		                GIFImage.TransTColor = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FTransColour);
		                GIFImage.SaveToStream(MS);
		                GraphToArray = new byte[(int)MS.Size];
		                // Rewinds past the bytes SaveToStream just wrote, so Read fills the array
		                // from the first byte.
		                MS.Position = 0;
		                MS.Read(ref GraphToArray, (int)MS.Size);
		            }
		            finally
		            {
		                GIFImage.Free();
		                MS.Free();
		            }
		        }
		    }
		    else // Use the .NET Graphics library
		    {
		        System.Drawing.Bitmap Image = System.Drawing.Image.FromHbitmap(FBitmap.Handle);
		        try
		        {
		            // Select the image format
		            switch (ImageType)
		            {
		                case 2: // PNG
		                ImageFormat = System.Drawing.Imaging.ImageFormat.Png;
		                        if (FTransparent)
		                        {
		                            Image.MakeTransparent(FTransColour);
		                        }
		                break;
		                case 3: // JPEG
		                ImageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
		                break;
		                case 4: // TIFF
		                ImageFormat = System.Drawing.Imaging.ImageFormat.Tiff;
		                break;
		                default: // Windows BMP
		                ImageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
		                break;
		            }
		            // The inner try frees the stream even if Save throws, and the outer finally
		            // still frees the image.
		            System.IO.MemoryStream MS = new System.IO.MemoryStream();
		            try
		            {
		                Image.Save(MS, ImageFormat);
		                GraphToArray = MS.ToArray();
		            }
		            finally
		            {
		                TObjectHelper.Free(MS);
		            }
		        }
		        finally
		        {
		            TObjectHelper.Free(Image);
		        }
		    }
		    return GraphToArray;
		}
		
		/// <summary>
		/// Chooses the format from the file name's extension rather than an ImageType code, and
		/// writes directly to disk with no stream or array in between.
		/// </summary>
		public void GraphToFile(string FileName)
		{
		    string Extension= default;
		    System.Drawing.Imaging.ImageFormat ImageFormat= default;
		
		
		    GetGraph();
		    // The extension is lower-cased, so ".GIF" and ".gif" match. ".jpg" and ".jpeg" select
		    // JPEG. Any other extension, including none, falls through to BMP, while the file keeps
		    // the name given.
		    Extension = System.IO.Path.GetExtension(FileName).ToLower();
		    if (Extension==".gif") // GIF
		    {
		        // Same palette-format split as in GraphToStream: palette bitmaps are written by
		        // TGIFOut, and all others by the System.Drawing GIF encoder.
		        if ((FBitmap.PixelFormat < TPixelFormat.pf1bit) || (FBitmap.PixelFormat >= TPixelFormat.pf15bit))
		        {
		            System.Drawing.Bitmap Image = System.Drawing.Image.FromHbitmap(FBitmap.Handle);
		            try
		            {
		                Image.Save(FileName, System.Drawing.Imaging.ImageFormat.Gif);
		            }
		            finally
		            {
		                TObjectHelper.Free(Image);
		            }
		        }
		        else // Workaround bug in System.Drawing.Image.Save so it works on 8-bit images
		        {
		            TGIFOut GIFImage = new TGIFOut("{CA18C347-C83B-458C-8599-9E2134556EAE}");
		            try
		            {
		                GIFImage.Assign(FBitmap);
		                GIFImage.IsTransparent = FTransparent;
		                GIFImage.TransTColor = csNetUtilities.Units.csNetUtilities.NetColourToDelphiColour(FTransColour);
		                // TGIFOut writes the file itself with the transparency settings applied
		                // above.
		                GIFImage.SaveToFile(FileName);
		            }
		            finally
		            {
		                GIFImage.Free();
		            }
		        }
		    }
		    else // Use the .NET Graphics library
		    {
		        System.Drawing.Bitmap Image = System.Drawing.Image.FromHbitmap(FBitmap.Handle);
		        try
		        {
		            // Select the image format
		            if (Extension == ".png") // PNG
		            {
		                ImageFormat = System.Drawing.Imaging.ImageFormat.Png;
		                if (FTransparent)
		                {
		                    Image.MakeTransparent(FTransColour);
		                }
		            }
		            else if ((Extension == ".jpg") || (Extension == ".jpeg")) // JPEG
		            {
		                ImageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
		            }
		            else if ((Extension == ".tif") || (Extension == ".tiff")) // TIFF
		            {
		                ImageFormat = System.Drawing.Imaging.ImageFormat.Tiff;
		            }
		            else // Windows BMP
		            {
		                ImageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
		            }
		
		            // System.Drawing writes to the exact path given, even when an unknown
		            // extension led to BMP data.
		            Image.Save(FileName, ImageFormat);
		        }
		        finally
		        {
		            TObjectHelper.Free(Image);
		        }
		    }
		}
		
		/// <summary>
		/// A debugging procedure used to create the graph, but not do anything with it.
		/// </summary>
		public void DummyGraph()
		{
		    GetGraph();
		}
		/// <summary>
		/// Width (in pixels) of the image.
		/// </summary>
		[Browsable(false)]
		public short Width
		{
			// Setters in this group only store the value. Nothing is redrawn until an output
			// method calls GetGraph, so a changed setting shows up only in the next export.
			get { return FWidth; }
			set {FWidth = value;}
		}
		
		[Browsable(false)]
		public short Height
		{
			get { return FHeight; }
			set {FHeight = value;}
		}
		
		[Browsable(false)]
		public short CenterX
		{
			// CenterX and CenterY map onto the FCentreX and FCentreY fields.
			get { return FCentreX; }
			set {FCentreX = value;}
		}
		
		[Browsable(false)]
		public short CenterY
		{
			get { return FCentreY; }
			set {FCentreY = value;}
		}
		
		[Browsable(false)]
		public short PieDia
		{
			get { return FPieDia; }
			set {FPieDia = value;}
		}
		
		[Browsable(false)]
		public short Offset
		{
			get { return FOffset; }
			set {FOffset = value;}
		}
		
		[Browsable(false)]
		public System.Drawing.Color BGColor
		{
			get { return FBGColour; }
			set {FBGColour = value;}
		}
		
		[Browsable(false)]
		public System.Drawing.Color GraphPen
		{
			get { return FGraphPen; }
			set {FGraphPen = value;}
		}
		
		[Browsable(false)]
		public System.Drawing.Font LabelFont
		{
			get { return FLabelFont; }
			set {FLabelFont = value;}
		}
		
		[Browsable(false)]
		public System.Drawing.Color LabelColor
		{
			get { return FLabelColour; }
			set {FLabelColour = value;}
		}
		
		[Browsable(false)]
		public System.Drawing.Color LabelBGColor
		{
			get { return FLabelBGColour; }
			set {FLabelBGColour = value;}
		}
		
		[Browsable(false)]
		public bool LabelTransparent
		{
			get { return FLabelTransparent; }
			set {FLabelTransparent = value;}
		}
		
		[Browsable(false)]
		public bool ShowLabel
		{
			get { return FShowLabel; }
			set {FShowLabel = value;}
		}
		
		[Browsable(false)]
		public bool ShowPercent
		{
			get { return FShowPercent; }
			set {FShowPercent = value;}
		}
		
		[Browsable(false)]
		public bool ShowNumbers
		{
			get { return FShowNumbers; }
			set {FShowNumbers = value;}
		}
		
		[Browsable(false)]
		public short LegendX
		{
			get { return FLegendX; }
			set {FLegendX = value;}
		}
		
		[Browsable(false)]
		public short LegendY
		{
			get { return FLegendY; }
			set {FLegendY = value;}
		}
		
		[Browsable(false)]
		public short Square
		{
			get { return FSquare; }
			set {FSquare = value;}
		}
		
		[Browsable(false)]
		public short Padding
		{
			get { return FPadding; }
			set {FPadding = value;}
		}
		
		[Browsable(false)]
		public bool ShowLegend
		{
			get { return FShowLegend; }
			set {FShowLegend = value;}
		}
		
		[Browsable(false)]
		public bool ShowLegendBox
		{
			get { return FShowLegendBox; }
			set {FShowLegendBox = value;}
		}
		
		[Browsable(false)]
		public System.Drawing.Font LegendFont
		{
			get { return FLegendFont; }
			set {FLegendFont = value;}
		}
		
		[Browsable(false)]
		public System.Drawing.Color LegendColor
		{
			// LegendColor reads and writes FLegendTextColour, the legend's text colour, while
			// LegendBGColor below holds its background.
			get { return FLegendTextColour; }
			set {FLegendTextColour = value;}
		}
		
		[Browsable(false)]
		public System.Drawing.Color LegendBGColor
		{
			get { return FLegendBGColour; }
			set {FLegendBGColour = value;}
		}
		
		[Browsable(false)]
		public bool LegendVertical
		{
			get { return FLegendVertical; }
			set {FLegendVertical = value;}
		}
		
		[Browsable(false)]
		public bool LegendInvert
		{
			get { return FLegendInvert; }
			set {FLegendInvert = value;}
		}
		
		[Browsable(false)]
		public bool LegendHideEmptyNames
		{
			get { return FLegendHideEmptyNames; }
			set {FLegendHideEmptyNames = value;}
		}
		
		[Browsable(false)]
		public TTextAlign LegendAlign
		{
			get { return FLegendAlign; }
			set {FLegendAlign = value;}
		}
		
		[Browsable(false)]
		public short TitleX
		{
			get { return FTitleX; }
			set {FTitleX = value;}
		}
		
		[Browsable(false)]
		public short TitleY
		{
			get { return FTitleY; }
			set {FTitleY = value;}
		}
		
		[Browsable(false)]
		public System.Drawing.Font TitleFont
		{
			get { return FTitleFont; }
			set {FTitleFont = value;}
		}
		
		[Browsable(false)]
		public System.Drawing.Color TitleColor
		{
			get { return FTitleColour; }
			set {FTitleColour = value;}
		}
		
		[Browsable(false)]
		public bool TitleTransparent
		{
			get { return FTitleTransparent; }
			set {FTitleTransparent = value;}
		}
		
		[Browsable(false)]
		public string Title
		{
			get { return FTitle; }
			set {FTitle = value;}
		}
		
		[Browsable(false)]
		public System.Drawing.Color TitleBGColor
		{
			get { return FTitleBGColour; }
			set {FTitleBGColour = value;}
		}
		
		[Browsable(false)]
		public TTextAlign TitleTextAlign
		{
			get { return FTitleTextAlign; }
			set {FTitleTextAlign = value;}
		}
		
		[Browsable(false)]
		public System.Drawing.Font AxisTextFont
		{
			get { return FAxisTextFont; }
			set {FAxisTextFont = value;}
		}
		
		[Browsable(false)]
		public System.Drawing.Color AxisTextColor
		{
			get { return FAxisTextColour; }
			set {FAxisTextColour = value;}
		}
		
		[Browsable(false)]
		public System.Drawing.Color AxisTextBGColor
		{
			get { return FAxisTextBGColour; }
			set {FAxisTextBGColour = value;}
		}
		
		[Browsable(false)]
		public bool AxisTextTransparent
		{
			get { return FAxisTextTransparent; }
			set {FAxisTextTransparent = value;}
		}
		
		[Browsable(false)]
		public string XAxisText
		{
			get { return FXAxisText; }
			set {FXAxisText = value;}
		}
		
		[Browsable(false)]
		public string YAxisText
		{
			get { return FYAxisText; }
			set {FYAxisText = value;}
		}
		
		[Browsable(false)]
		public int Decimals
		{
			get { return FDecimals; }
			set {FDecimals = value;}
		}

		[Browsable(false)]
		public short OriginX
		{
			// OriginX and OriginY set the same fields that GraphX and GraphY subtract from pixel
			// positions, so changing them after a render shifts the values those methods return.
			get { return FOriginX; }
			set {FOriginX = value;}
		}

		[Browsable(false)]
		public short OriginY
		{
			get { return FOriginY; }
			set {FOriginY = value;}
		}

		[Browsable(false)]
		public short MaxX
		{
			get { return FMaxX; }
			set {FMaxX = value;}
		}

		[Browsable(false)]
		public short MaxY
		{
			get { return FMaxY; }
			set {FMaxY = value;}
		}

		[Browsable(false)]
		public int BarWidth
		{
			get { return FBarWidth; }
			set {FBarWidth = value;}
		}
		
		[Browsable(false)]
		public int BarGap
		{
			get { return FBarGap; }
			set {FBarGap = value;}
		}
		
		[Browsable(false)]
		public double YGrad
		{
			get { return FYGrad; }
			set {FYGrad = value;}
		}
		
		[Browsable(false)]
		public double YTop
		{
			get { return FYTop; }
			set {FYTop = value;}
		}

		/// <summary>
		/// Unlike its neighbours, this setter goes through SetRNDColor instead of assigning
		/// FRNDColour directly, so setting it may do more than store the value.
		/// </summary>
		[Browsable(false)]
		public int RNDColor
		{
			get { return FRNDColour; }
			set {SetRNDColor(value);}
		}

		[Browsable(false)]
		public bool LabelVertical
		{
			get { return FLabelVertical; }
			set {FLabelVertical = value;}
		}

		[Browsable(false)]
		public bool ShowGrid
		{
			get { return FShowGrid; }
			set {FShowGrid = value;}
		}
		
		[Browsable(false)]
		public Borland.Vcl.TPenStyle GridStyle
		{
			get { return FGridStyle; }
			set {FGridStyle = value;}
		}
		
		[Browsable(false)]
		public System.Drawing.Color GridColor
		{
			get { return FGridColour; }
			set {FGridColour = value;}
		}
		
		[Browsable(false)]
		public bool ShowBarTotal
		{
			get { return FShowBarTotal; }
			set {FShowBarTotal = value;}
		}

		/// <summary>
		/// TransColor and Transparent together drive transparency on the PNG path and the TGIFOut
		/// GIF path; the other formats ignore them.
		/// </summary>
		[Browsable(false)]
		public System.Drawing.Color TransColor
		{
			get { return FTransColour; }
			set {FTransColour = value;}
		}
		
		[Browsable(false)]
		public bool Transparent
		{
			get { return FTransparent; }
			set {FTransparent = value;}
		}

		[Browsable(false)]
		public double XTop
		{
			get { return FXTop; }
			set {FXTop = value;}
		}

		[Browsable(false)]
		public double XGrad
		{
			get { return FXGrad; }
			set {FXGrad = value;}
		}

		[Browsable(false)]
		public bool XValuesVertical
		{
			get { return FXValuesVertical; }
			set {FXValuesVertical = value;}
		}

		[Browsable(false)]
		public short LineWidth
		{
			get { return FLineWidth; }
			set {FLineWidth = value;}
		}
		
		[Browsable(false)]
		public TPointStyle PointStyle
		{
			get { return FPointStyle; }
			set {FPointStyle = value;}
		}
		
		[Browsable(false)]
		public short PointSize
		{
			get { return FPointSize; }
			set {FPointSize = value;}
		}

		/// <summary>
		/// XOffset and YOffset are the graph values added in GraphX and GraphY after scaling the
		/// pixel distance.
		/// </summary>
		[Browsable(false)]
		public double XOffset
		{
			get { return FXOffset; }
			set {FXOffset = value;}
		}

		[Browsable(false)]
		public double YOffset
		{
			get { return FYOffset; }
			set {FYOffset = value;}
		}

		/// <summary>
		/// The X and Y label lists used with these flags are emptied by ClearAxisLabels, not by
		/// ClearData.
		/// </summary>
		[Browsable(false)]
		public bool UseXAxisLabels
		{
			get { return FUseXAxisLabels; }
			set {FUseXAxisLabels = value;}
		}

		[Browsable(false)]
		public bool UseYAxisLabels
		{
			get { return FUseYAxisLabels; }
			set {FUseYAxisLabels = value;}
		}

		[Browsable(false)]
		public short XMarkSize
		{
			get { return FXMarkSize; }
			set {FXMarkSize = value;}
		}

		[Browsable(false)]
		public short YMarkSize
		{
			get { return FYMarkSize; }
			set {FYMarkSize = value;}
		}
		
		[Browsable(false)]
		public short XAxisNegative
		{
			get { return FXAxisNegative; }
			set {FXAxisNegative = value;}
		}

		[Browsable(false)]
		public short YAxisNegative
		{
			get { return FYAxisNegative; }
			set {FYAxisNegative = value;}
		}

		[Browsable(false)]
		public bool ShowLine
		{
			get { return FShowLine; }
			set {FShowLine = value;}
		}

		[Browsable(false)]
		public string Prefix
		{
			get { return FPrefix; }
			set {FPrefix = value;}
		}
		
		[Browsable(false)]
		public string PrefixX
		{
			get { return FPrefixX; }
			set {FPrefixX = value;}
		}
		
		[Browsable(false)]
		public string PrefixY
		{
			get { return FPrefixY; }
			set {FPrefixY = value;}
		}
		
		[Browsable(false)]
		public string Suffix
		{
			get { return FSuffix; }
			set {FSuffix = value;}
		}
		
		[Browsable(false)]
		public string SuffixX
		{
			get { return FSuffixX; }
			set {FSuffixX = value;}
		}
		
		[Browsable(false)]
		public string SuffixY
		{
			get { return FSuffixY; }
			set {FSuffixY = value;}
		}

		[Browsable(false)]
		public bool ShowSeparator
		{
			get { return FShowSeparator; }
			set {FShowSeparator = value;}
		}
		
		[Browsable(false)]
		public bool ShowSeparatorX
		{
			get { return FShowSeparatorX; }
			set {FShowSeparatorX = value;}
		}
		
		[Browsable(false)]
		public bool ShowSeparatorY
		{
			get { return FShowSeparatorY; }
			set {FShowSeparatorY = value;}
		}

		[Browsable(false)]
		public System.Drawing.Color PlotAreaColor
		{
			// Like the other properties, the plot area colour takes effect only at the next
			// render.
			get { return FPlotAreaColour; }
			set {FPlotAreaColour = value;}
		}

		[Browsable(false)]
		public System.Drawing.Font TextFont
		{
			get { return FTextFont; }
			set {FTextFont = value;}
		}
	} // DrawGraph
} // drawgraphnet
