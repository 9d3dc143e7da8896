/*
 * Wraps a palette bitmap of 1, 4 or 8 bits per pixel as a VCL graphic and writes it out as a
 * single-image GIF. Assign copies the bitmap and fills a 256-slot colour table and a depth from
 * its pixel format. The transparency setters read that table. SaveToStream then writes the header,
 * screen descriptor, colour table, control extension, image descriptor, LZW data and trailer in
 * that order. Instances come only from a constructor that checks a fixed identifier string, which
 * TGIFOutClass.CreateInstance passes through.
 */
namespace gifoutput
{
	using global::System;
	using global::System.ComponentModel;
	using global::Borland.Delphi;
	using global::Borland.Vcl;
	/// <summary>
	///  TGIFOut
	/// </summary>
	[global::Borland.Delphi.TUnitName("gifoutput")]
	public class TGIFOut : global::Borland.Vcl.TGraphic, IDisposable
	{
		/// <summary>
		/// Owned copy of the assigned image; created in the constructor, replaced by Assign(null)
		/// and freed by Dispose.
		/// </summary>
		internal global::Borland.Vcl.TBitmap FBitmap;
		internal bool FIsTransparent;
		/// <summary>
		/// Palette index of the transparent colour, kept alongside its colour value in FTransTColor
		/// by both transparency setters.
		/// </summary>
		internal byte FTransColour;
		internal global::Borland.Vcl.TColor FTransTColor;
		internal global::gifoutput.TGIFColourDepth FGIFColourDepth;
		/// <summary>
		/// Palette size code: the table holds 2^(FGCTSize+1) entries, so 0, 3 and 7 give 2, 16 and
		/// 256.
		/// </summary>
		internal byte FGCTSize;
		/// <summary>
		/// Always 256 slots; only the first NumGCTEntries are meaningful for the current depth.
		/// </summary>
		internal global::Borland.Vcl.TColor[] FGlobalColourTable;
		protected internal override void AssignTo(global::System.MarshalByRefObject Dest)
		{
			// Only a TBitmap target receives the held image; any other target goes to the base
			// handling.
			if (Dest is global::Borland.Vcl.TBitmap) 
			{
				((global::Borland.Vcl.TBitmap)Dest).Assign(FBitmap);
			}
			else
			{
				base.AssignTo(Dest);
			}
		}
		protected internal override void Draw(global::Borland.Vcl.TCanvas ACanvas, [global::System.Runtime.InteropServices.In] global::Borland.Vcl.TRect Rect)
		{
		}
		protected internal void SetTransColour(byte Value)
		{
			// The index must fall below 2^(FGCTSize+1), for example below 16 when FGCTSize is 3.
			global::System.Double PaletteSize_ = (global::System.Double)((uint)(FGCTSize+1));
			global::System.Double Colours = global::System.Math.Pow(2, PaletteSize_);
			if ((uint)Value >= (uint)Colours) 
			{
				throw new global::Borland.Vcl.EInvalidGraphic("Index out of range");
			}
			else
			{
				FTransColour = Value;
				// Reads the colour from the table through the indexer, so set the table before
				// choosing the index.
				FTransTColor = this[Value];
			}
		}
		protected internal void SetTransTColor(global::Borland.Vcl.TColor Value)
		{
			Int32 I_ = 0;
			Int32 Limit = 0;
			global::System.Double PaletteSize_ = (global::System.Double)((uint)(FGCTSize+1));
			global::System.Double Colours = global::System.Math.Pow(2, PaletteSize_);
			// Limit becomes the last valid index, for example 15 for a 16-entry table.
			Limit = ((Int32)Math.Round(Colours))-1;
			I_ = 0;
			if (Limit >= I_) 
			{
				// Loops from index 0 up to the old Limit inclusive. The first matching entry wins.
				// If nothing matches, both transparency fields keep their previous values.
				Limit = Limit+1;
				do {
					if (this[((byte)(I_))] == Value) 
					{
						FTransTColor = this[((byte)(I_))];
						FTransColour = ((byte)(I_));
						break;
					}
					I_ = unchecked(I_+1);
				} while (!(I_ == Limit));
			}
		}
		protected internal bool Disposed_;
		protected internal override bool GetEmpty()
		{
			bool Result;
			// Only the height is checked; a bitmap with zero width but nonzero height counts as
			// non-empty.
			if (FBitmap.Height == 0) 
			{
				Result = true;
			}
			else
			{
				Result = false;
			}
			return Result;
		}
		protected internal override int GetHeight()
		{
			return FBitmap.Height;
		}
		protected internal override void SetHeight(int Value)
		{
		}
		protected internal override int GetWidth()
		{
			return FBitmap.Width;
		}
		protected internal override void SetWidth(int Value)
		{
		}
		protected internal ushort GetNumGCTEntries()
		{
			global::System.Double PaletteSize_ = (global::System.Double)((uint)(FGCTSize+1));
			global::System.Double Colours = global::System.Math.Pow(2, PaletteSize_);
			// Returns 2, 16 or 256 for the three depths Assign sets; Math.Round turns the Math.Pow
			// result into an exact count.
			return (global::System.UInt16)(checked ((long)(global::System.Math.Round(Colours))));
		}
		protected internal global::Borland.Vcl.TColor GetGCTEntry(byte Index)
		{
			return FGlobalColourTable[Index];
		}
		protected internal void SetGCTEntry(byte Index, global::Borland.Vcl.TColor Value)
		{
			FGlobalColourTable[Index] = Value;
		}
		public TGIFOut(String ID) : base()
		{
			// The table is allocated before the identifier check, so it exists even when the
			// constructor then throws.
			FGlobalColourTable = new global::Borland.Vcl.TColor[256];
			// Ordinal, case-sensitive match against a fixed string; any other ID, including null,
			// is rejected.
			if (String.CompareOrdinal(ID, "{CA18C347-C83B-458C-8599-9E2134556EAE}") != 0) 
			{
				throw new global::Borland.Vcl.EInvalidOperation("Class cannot be called directly.");
			}
			FBitmap = new global::Borland.Vcl.TBitmap();
		}
		public virtual void Dispose()
		{
			// The flag makes repeated Dispose calls free the bitmap only once.
			if (!Disposed_) 
			{
				FBitmap.Free();
				Disposed_ = true;
			}
		}
		public override void LoadFromClipboardFormat(ushort AFormat, int AData, [global::Borland.Vcl.HPALETTE] uint APalette)
		{
		}
		public override void LoadFromStream(global::Borland.Vcl.TStream Stream)
		{
		}
		public override void SaveToClipboardFormat(ref ushort AFormat, ref int AData, [global::Borland.Vcl.HPALETTE] ref uint APalette)
		{
		}
		public override void SaveToStream(global::Borland.Vcl.TStream Stream)
		{
			byte ColourBits;
			global::gifoutput.TGIFOutput Encoder;
			byte Trailer;
			// Builds the whole GIF in memory first, so Stream receives nothing if any step throws.
			global::Borland.Vcl.TMemoryStream MS = new global::Borland.Vcl.TMemoryStream();
			try
			{
				global::gifoutput.Units.gifoutput.WriteGIFHeader(MS);
				// ColourBits matches the FGCTSize set in Assign for the same depth: 0, 3 or 7.
				switch (FGIFColourDepth)
				{
					case global::gifoutput.TGIFColourDepth.gcd1bit:
						ColourBits = 0;
						break;
					case global::gifoutput.TGIFColourDepth.gcd4bit:
						ColourBits = 3;
						break;
					case global::gifoutput.TGIFColourDepth.gcd8bit:
						ColourBits = 7;
						break;
					default:
						ColourBits = 7;
						break;
				}
				// Height is passed before Width and both are cut to 16 bits.
				global::gifoutput.Units.gifoutput.WriteGIFLSD(ref MS, (ushort)Height, (ushort)Width, true, ColourBits, GCTSize, 0);
				global::gifoutput.Units.gifoutput.WriteGIFGCM(ref MS, FGlobalColourTable, ColourBits);
				// Receives the whole object, so the control extension can draw on its transparency
				// properties.
				global::gifoutput.Units.gifoutput.WriteGIFGCE(ref MS, this);
				global::gifoutput.Units.gifoutput.WriteGIFImageDesc(ref MS, (ushort)Height, (ushort)Width, 0, 0);
				Encoder = new global::gifoutput.TGIFOutput();
				try
				{
					Encoder.GetLZWStream(ref MS, FBitmap);
				}
				finally
				{
					Encoder.Dispose();
				}
				// 59 is the GIF trailer byte that ends the data stream.
				Trailer = 59;
				MS.Write(Trailer, 1);
				// Rewinds the memory stream so CopyFrom copies all of it from the start.
				MS.Position = 0;
				Stream.CopyFrom(MS, MS.Size);
			}
			finally
			{
				MS.Free();
			}
		}
		public override void Assign(global::System.MarshalByRefObject Source)
		{
			// Assigning an object to itself is skipped, because the copy would otherwise start
			// from its own bitmap.
			if (Object.Equals(Source, this))
			{
				return;
			}
			if (Source == null)
			{
				// A null source swaps in a new blank bitmap but leaves the depth, palette and
				// transparency fields unchanged.
				FBitmap.Free();
				FBitmap = new global::Borland.Vcl.TBitmap();
			}
			else if (Source is global::Borland.Vcl.TBitmap)
			{
				FBitmap.Assign(Source);
				// Only palette formats are accepted; the bitmap has already been copied when other
				// formats, such as 24-bit, throw.
				switch (FBitmap.PixelFormat)
				{
					case global::Borland.Vcl.TPixelFormat.pf1bit:
						FGCTSize = 0;
						FGIFColourDepth = global::gifoutput.TGIFColourDepth.gcd1bit;
						global::gifoutput.Units.gifoutput.GetColourMap(FBitmap, ref FGlobalColourTable);
						break;
					case global::Borland.Vcl.TPixelFormat.pf4bit:
						FGCTSize = 3;
						FGIFColourDepth = global::gifoutput.TGIFColourDepth.gcd4bit;
						global::gifoutput.Units.gifoutput.GetColourMap(FBitmap, ref FGlobalColourTable);
						break;
					case global::Borland.Vcl.TPixelFormat.pf8bit:
						FGCTSize = 7;
						FGIFColourDepth = global::gifoutput.TGIFColourDepth.gcd8bit;
						global::gifoutput.Units.gifoutput.GetColourMap(FBitmap, ref FGlobalColourTable);
						break;
					default:
						throw new global::Borland.Vcl.EInvalidGraphic("Invalid assignment - wrong colour depth.");
				}
			}
			else
			{
				throw new global::Borland.Vcl.EInvalidGraphic("Invalid assignment.");
			}
		}
		[System.ComponentModel.BrowsableAttribute(false)]
		public bool IsTransparent
		{
			get
			{
				return FIsTransparent;
			}
			set
			{
				FIsTransparent = value;
			}
		}
		[System.ComponentModel.BrowsableAttribute(false)]
		public byte TransColour
		{
			get
			{
				return FTransColour;
			}
			set
			{
				SetTransColour(value);
			}
		}
		[System.ComponentModel.BrowsableAttribute(false)]
		public global::Borland.Vcl.TColor TransTColor
		{
			get
			{
				return FTransTColor;
			}
			set
			{
				SetTransTColor(value);
			}
		}
		[System.ComponentModel.BrowsableAttribute(false)]
		public byte GCTSize
		{
			get
			{
				return FGCTSize;
			}
		}
		[System.ComponentModel.BrowsableAttribute(false)]
		public global::Borland.Vcl.TColor[] GlobalColourTable
		{
			get
			{
				// Returns a copy, so changing the returned array does not alter the held table.
				global::Borland.Vcl.TColor[] Copy = new global::Borland.Vcl.TColor[256];
				global::System.Array.Copy(FGlobalColourTable, Copy, 256);
				return Copy;
			}
			set
			{
				// Copies exactly 256 entries; Array.Copy throws if the given array is shorter.
				global::System.Array.Copy(value, FGlobalColourTable, 256);
			}
		}
		[System.ComponentModel.BrowsableAttribute(false)]
		public ushort NumGCTEntries
		{
			get
			{
				return this.GetNumGCTEntries();
			}
		}
		[global::System.Runtime.CompilerServices.IndexerName("GCTEntry")]
		[System.ComponentModel.BrowsableAttribute(false)]
		public global::Borland.Vcl.TColor this[byte Index]
		{
			get
			{
				return this.GetGCTEntry(Index);
			}
			set
			{
				SetGCTEntry(Index, value);
			}
		}
		/// <summary>
		/// Makes sure the unit class with the writer helpers is initialized before this class is
		/// used.
		/// </summary>
		static TGIFOut()
		{
		   global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::gifoutput.Units.gifoutput).TypeHandle);
		}
		[System.CLSCompliantAttribute(false)]
		[System.Runtime.InteropServices.ComVisibleAttribute(false)]
		public class TGIFOutClass : global::Borland.Vcl.TGraphic.TGraphicClass
		{
			public static global::gifoutput.TGIFOut.TGIFOutClass Instance;
			public TGIFOutClass() : base()
			{
				FInstanceTypeHandle = typeof(global::gifoutput.TGIFOut).TypeHandle;
				FClassParent = global::Borland.Vcl.TGraphic.TGraphicClass.Instance;
			}
			static TGIFOutClass()
			{
				// Creates the single shared Instance, then makes sure TGIFOut's own static setup
				// has run.
				Instance = new global::gifoutput.TGIFOut.TGIFOutClass();
				global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::gifoutput.TGIFOut).TypeHandle);
			}
			public virtual Object CreateInstance(String ID)
			{
				return new global::gifoutput.TGIFOut(ID);
			}
		}
	}
}
