/*
 * Turns a paletted bitmap into GIF image data. GetInStream unpacks 1-, 4- or 8-bit rows into one
 * byte per pixel in InStream, and LZWCompress encodes that stream into variable-width codes in
 * OutStream. GetLZWStream then writes the minimum code size byte, the codes in length-prefixed
 * sub-blocks and a zero terminator to the caller's stream. InitTable and WriteCode keep their
 * working state in a TLZWState passed by reference, while code widths and the clear and end codes
 * live on the instance. GetInStream must run before LZWCompress because it sets CodeSize, which
 * InitTable reads.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Vcl;
using static gifoutput.Units.gifoutput;

namespace gifoutput
{
	[TUnitName("gifoutput")]
	public class TGIFOutput : System.IDisposable
	{
		/// <summary>
		/// Maps a key (prefix code shifted left 8 bits, OR'd with the next pixel byte) to the code
		/// assigned to that string; LZWCompress treats a negative Lookup result as absent.
		/// </summary>
		internal THashTable NewHashTable;

		/// <summary>
		/// Starting code width chosen by GetInStream from the pixel format; one more than the
		/// minimum code size written ahead of the data.
		/// </summary>
		internal System.Byte FCodeSize;

		/// <summary>
		/// Width in bits of the code WriteCode emits next; InitTable resets it to FCodeSize and
		/// LZWCompress raises it as the table grows.
		/// </summary>
		internal System.Byte FCurrentCodeSize;

		/// <summary>
		/// Clear code, 2 to the power FCodeSize minus 1; FEnd is one above it.
		/// </summary>
		internal ushort FClear;

		internal ushort FEnd;

		internal ushort FCurrentIndex;

		/// <summary>
		/// Filled by GetInStream with one byte per pixel; OutStream receives the packed codes. Both
		/// are owned here and freed by Dispose.
		/// </summary>
		internal TMemoryStream InStream;

		internal TMemoryStream OutStream;

		protected internal bool Disposed_;

		/// <summary>
		/// Fills InStream with one palette index per byte, row by row from row 0, and sets CodeSize
		/// for the format; any format other than 1, 4 or 8 bits per pixel throws EInvalidGraphic.
		/// </summary>
		internal void GetInStream(TBitmap bmpIn)
		{
			byte[] line;
			byte value;
			byte pixel;
			// One byte is produced per pixel, so the final size is known before any row is read.
			InStream.SetSize((long)(bmpIn.Height * bmpIn.Width));
			InStream.Position = 0L;
			switch (bmpIn.PixelFormat)
			{
				case TPixelFormat.pf1bit:
					CodeSize = 3;
					for (int row = 0; row < bmpIn.Height; row++)
					{
						// The row buffer holds ceil(Width / 8) bytes, the packed size of one row;
						// a width of 10 needs 2 bytes.
						if (bmpIn.Width < 8)
						{
							line = new byte[1];
						}
						else if (bmpIn.Width % 8 == 0)
						{
							line = new byte[bmpIn.Width / 8];
						}
						else
						{
							line = new byte[bmpIn.Width / 8 + 1];
						}
						Marshal.Copy(bmpIn[row], line, 0, line.Length);
						// Whole bytes are unpacked most significant bit first: masking with
						// 2^(7-bit) and shifting right by 7-bit leaves 0 or 1, so 0xA0 gives
						// 1,0,1,0,0,0,0,0.
						for (int col = 0; col < bmpIn.Width / 8; col++)
						{
							value = line[col];
							for (int bit = 0; bit < 8; bit++)
							{
								pixel = (byte)(value & (byte)Math.Round(Math.Pow(2.0, (double)(7 - bit))));
								pixel = (byte)(pixel >> (7 - bit));
								InStream.Write(pixel, 1);
							}
						}
						// Leftover pixels sit in the high bits of the last byte; a width of 10
						// takes the top 2 bits of line[1].
						if (bmpIn.Width % 8 != 0)
						{
							value = line[bmpIn.Width / 8];
							for (int bit = 0; bit < bmpIn.Width % 8; bit++)
							{
								pixel = (byte)(value & (byte)Math.Round(Math.Pow(2.0, (double)(7 - bit))));
								pixel = (byte)(pixel >> (7 - bit));
								InStream.Write(pixel, 1);
							}
						}
					}
					break;

				case TPixelFormat.pf4bit:
					CodeSize = 5;
					for (int row = 0; row < bmpIn.Height; row++)
					{
						if (bmpIn.Width < 2)
						{
							line = new byte[1];
						}
						else if (bmpIn.Width % 2 == 0)
						{
							line = new byte[bmpIn.Width / 2];
						}
						else
						{
							line = new byte[bmpIn.Width / 2 + 1];
						}
						Marshal.Copy(bmpIn[row], line, 0, line.Length);
						for (int col = 0; col < bmpIn.Width / 2; col++)
						{
							// The high nibble is the left pixel, so 0x3C yields 3 then 12.
							byte high = (byte)(line[col] >> 4);
							byte low = (byte)(line[col] & 15);
							InStream.Write(high, 1);
							InStream.Write(low, 1);
						}
						// An odd width leaves one pixel in the high nibble of the last byte; the
						// low nibble is not read.
						if (bmpIn.Width % 2 != 0)
						{
							pixel = (byte)(line[bmpIn.Width / 2] >> 4);
							InStream.Write(pixel, 1);
						}
					}
					break;

				case TPixelFormat.pf8bit:
					// Each byte is already an index, so rows are copied straight through; a
					// starting width of 9 gives a clear code of 256.
					CodeSize = 9;
					for (int row = 0; row < bmpIn.Height; row++)
					{
						line = new byte[bmpIn.Width < 0 ? 0 : bmpIn.Width];
						Marshal.Copy(bmpIn[row], line, 0, line.Length);
						for (int col = 0; col < bmpIn.Width; col++)
						{
							pixel = line[col];
							InStream.Write(pixel, 1);
						}
					}
					break;

				default:
					throw new EInvalidGraphic("File format not supported.");
			}
		}

		/// <summary>
		/// Greedy LZW: the current string is a prefix code plus one byte, looked up in the hash
		/// table. A hit extends the string; a miss adds a new entry, emits the prefix and restarts
		/// from that byte.
		/// </summary>
		internal void LZWCompress()
		{
			InStream.Position = 0L;
			// OutStream is sized to the input length first and trimmed to the bytes actually
			// written at the end.
			OutStream.SetSize(InStream.Size);
			OutStream.Position = 0L;
			TLZWState state = new TLZWState();
			state.Finished = false;
			TGIFOutput.InitTable(ref state, this);
			state.FilledBits = 0;
			state.CurrentDataOut = 0;
			// The code stream opens with a clear code at the starting width.
			state.DataOut = ClearCode;
			uint codeLimit = (uint)Math.Round(Math.Pow(2.0, (double)FCurrentCodeSize));
			TGIFOutput.WriteCode(ref state, this);
			ushort prefix = 0;
			// The first pixel becomes the initial prefix.
			InStream.Read(ref prefix, 1);
			char value = '\0';
			while (InStream.Position < InStream.Size)
			{
				InStream.Read(ref value, 1);
				// Example: prefix 6 and byte 2 give 6 << 8 | 2 = 1538.
				int key = (int)prefix << 8 | (int)value;
				short code = NewHashTable.Lookup(key);
				if (code >= 0)
				{
					prefix = (ushort)code;
				}
				else
				{
					NewHashTable.Insert(key, (short)state.FreeEntry);
					// The width grows when the code numbered codeLimit + 1 is assigned. Starting
					// at width 3, the clear code is 4 and entries start at 6; adding entry 9 moves
					// the width to 4, so the prefix written next already uses 4 bits.
					if (state.FreeEntry == codeLimit + 1u)
					{
						this.FCurrentCodeSize++;
						codeLimit = (uint)Math.Round(Math.Pow(2.0, (double)FCurrentCodeSize));
					}
					state.FreeEntry = (ushort)(state.FreeEntry + 1u);
					state.DataOut = prefix;
					TGIFOutput.WriteCode(ref state, this);
					prefix = (ushort)value;
					// Once the next free code reaches TableMaxMaxCode, a clear code is sent at the
					// current width, and the table, width and free entry restart from their
					// starting values.
					if (state.FreeEntry == TableMaxMaxCode)
					{
						state.DataOut = ClearCode;
						TGIFOutput.WriteCode(ref state, this);
						TGIFOutput.InitTable(ref state, this);
						codeLimit = (uint)Math.Round(Math.Pow(2.0, (double)FCurrentCodeSize));
					}
				}
			}
			// A decoder adds its table entries one code later than the encoder, so the last prefix
			// and the end code are written at the widths it reads them at.
			state.DataOut = prefix;
			if (state.FreeEntry == codeLimit + 1u)
				this.FCurrentCodeSize++;
			TGIFOutput.WriteCode(ref state, this);
			// Setting Finished makes WriteCode write out the last partly filled byte after the end
			// code.
			state.Finished = true;
			state.DataOut = EndCode;
			if (state.FreeEntry == codeLimit)
				this.FCurrentCodeSize++;
			TGIFOutput.WriteCode(ref state, this);
			OutStream.SetSize(OutStream.Position);
		}

		public TGIFOutput() : base()
		{
			this.NewHashTable = new THashTable();
			this.InStream = new TMemoryStream();
			this.OutStream = new TMemoryStream();
		}

		public virtual void Dispose()
		{
			// Disposed_ makes repeated calls free the owned objects only once.
			if (!this.Disposed_)
			{
				this.NewHashTable.Dispose();
				this.InStream.Free();
				this.OutStream.Free();
				this.Disposed_ = true;
			}
		}

		/// <summary>
		/// Runs the whole pipeline on ABitmap and appends to AStream: a byte of CodeSize - 1, then
		/// the code bytes in sub-blocks each led by its length, then a zero byte. With 600 code
		/// bytes this writes blocks of 254, 254 and 92; with exactly 508, only the two full blocks
		/// come before the zero.
		/// </summary>
		public void GetLZWStream(ref TMemoryStream AStream, TBitmap ABitmap)
		{
			this.GetInStream(ABitmap);
			this.LZWCompress();
			this.OutStream.Position = 0;
			byte value = (byte)(this.CodeSize - 1);
			AStream.Write(value, 1);
			AStream.SetSize(AStream.Size + this.OutStream.Size / 255L * 255L);
			while (this.OutStream.Size - this.OutStream.Position >= 254L)
			{
				value = 254;
				AStream.Write(value, 1);
				AStream.CopyFrom(this.OutStream, 254L);
			}
			value = (byte)(this.OutStream.Size - this.OutStream.Position);
			if (value != 0)
			{
				AStream.Write(value, 1);
				AStream.SetSize(AStream.Size + this.OutStream.Size - this.OutStream.Position);
				AStream.CopyFrom(this.OutStream, this.OutStream.Size - this.OutStream.Position);
			}
			value = 0;
			AStream.Write(value, 1);
		}

		[Browsable(false)]
		public System.Byte CodeSize
		{
			get
			{
				return this.FCodeSize;
			}
			set
			{
				this.FCodeSize = value;
			}
		}

		[Browsable(false)]
		public System.Byte CurrentCodeSize
		{
			get
			{
				return this.FCurrentCodeSize;
			}
			set
			{
				this.FCurrentCodeSize = value;
			}
		}

		/// <summary>
		/// InitTable sets ClearCode and EndCode; LZWCompress and WriteCode read them while
		/// encoding.
		/// </summary>
		[Browsable(false)]
		public ushort ClearCode
		{
			get
			{
				return this.FClear;
			}
			set
			{
				this.FClear = value;
			}
		}

		[Browsable(false)]
		public ushort EndCode
		{
			get
			{
				return this.FEnd;
			}
			set
			{
				this.FEnd = value;
			}
		}

		[Browsable(false)]
		public ushort CurrentIndex
		{
			get
			{
				return this.FCurrentIndex;
			}
			set
			{
				this.FCurrentIndex = value;
			}
		}

		/// <summary>
		/// Free, ClassType and the static class-reference methods below forward to TObjectHelper,
		/// passing this instance or the TGIFOutputClass reference as Self.
		/// </summary>
		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return: TAliasType(typeof(TClass))]
		public TClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[TMethodAttribute(4U)]
		public static string ClassName(TGIFOutput.TGIFOutputClass Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethodAttribute(4U)]
		public static bool ClassNameIs(TGIFOutput.TGIFOutputClass Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethodAttribute(4U)]
		[return: TAliasType(typeof(TClass))]
		public static TClass ClassParent(TGIFOutput.TGIFOutputClass Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethodAttribute(4U)]
		public static Type ClassInfo(TGIFOutput.TGIFOutputClass Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethodAttribute(4U)]
		public static bool InheritsFrom(TGIFOutput.TGIFOutputClass Self, TClass AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethodAttribute(4U)]
		public static MemberInfo MethodAddress(TGIFOutput.TGIFOutputClass Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethodAttribute(4U)]
		public static string MethodName(TGIFOutput.TGIFOutputClass Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		/// <summary>
		/// Runs the gifoutput unit's class constructor before this class is first used, so
		/// unit-level state is set up ahead of encoding.
		/// </summary>
		static TGIFOutput()
		{
			RuntimeHelpers.RunClassConstructor(typeof(global::gifoutput.Units.gifoutput).TypeHandle);
		}

		/// <summary>
		/// Empties the string table and derives the special codes from CodeSize. With CodeSize 5,
		/// ClearCode is 16, EndCode is 17, the first free entry is 18, and the current width
		/// returns to 5.
		/// </summary>
		private static void InitTable([In] ref TGIFOutput.TLZWState state, [In] TGIFOutput Self)
		{
			Self.NewHashTable.Clear();
			double exponent = Self.CodeSize - 1;
			Self.ClearCode = (ushort)Math.Round(Math.Pow(2.0, exponent));
			Self.EndCode = (ushort)(Self.ClearCode + 1);
			state.FreeEntry = (ushort)(Self.ClearCode + 2);
			Self.CurrentCodeSize = Self.CodeSize;
		}

		/// <summary>
		/// Appends DataOut least significant bit first, CurrentCodeSize bits wide, packing into
		/// CurrentDataOut and writing each byte once it fills. written counts bits of the code
		/// placed so far, and flushed counts those already shifted out of DataOut. Example: with 6
		/// bits filled and the 3-bit code 101, the low bits 01 fill bits 6 and 7 and the byte is
		/// written; DataOut becomes 1 and fills bit 0, leaving 1 bit filled.
		/// </summary>
		private static void WriteCode([In] ref TGIFOutput.TLZWState state, [In] TGIFOutput Self)
		{
			byte written = 0;
			byte flushed = 0;
			do
			{
				ushort shifted = (ushort)(state.DataOut << state.FilledBits);
				// The cast to byte keeps only the bits that fit in the current byte; the rest
				// remain in DataOut for the next pass.
				state.CurrentDataOut = (byte)(shifted | state.CurrentDataOut);
				if (8 - (int)state.FilledBits < (int)Self.CurrentCodeSize)
				{
					written = (byte)(written + (8 - state.FilledBits));
					if (written > Self.CurrentCodeSize)
					{
						written = Self.CurrentCodeSize;
					}
				}
				else
				{
					written = Self.CurrentCodeSize;
				}
				state.FilledBits = (byte)(state.FilledBits + written - flushed);
				if (state.FilledBits >= 8)
				{
					state.FilledBits = 0;
					Self.OutStream.Write(state.CurrentDataOut, 1);
					state.CurrentDataOut = 0;
					state.DataOut = (ushort)(state.DataOut >> (written - flushed));
					flushed = written;
				}
			}
			while (written < Self.CurrentCodeSize);
			// At the end of the stream, a byte left partly filled by the last code is written.
			if (state.Finished && state.FilledBits != 0)
			{
				Self.OutStream.Write(state.CurrentDataOut, 1);
				state.FilledBits = 0;
			}
		}

		/// <summary>
		/// Bit-packing and table state for one LZWCompress run: FreeEntry is the next code to
		/// assign, DataOut the code being written, CurrentDataOut the byte being filled, and
		/// FilledBits the number of its low bits in use.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		private struct TLZWState
		{
			public bool Finished;

			public ushort FreeEntry;

			public ushort DataOut;

			public byte CurrentDataOut;

			public byte FilledBits;
		}

		/// <summary>
		/// Class-reference object for TGIFOutput: its static constructor creates the shared
		/// Instance, and CreateInstance builds a new encoder.
		/// </summary>
		[ComVisibleAttribute(false), CLSCompliantAttribute(false)]
		public class TGIFOutputClass : TClass
		{
			public static TGIFOutput.TGIFOutputClass Instance;

			public TGIFOutputClass() : base()
			{
				this.FInstanceTypeHandle = typeof(TGIFOutput).TypeHandle;
			}

			static TGIFOutputClass()
			{
				Instance = new TGIFOutput.TGIFOutputClass();
				RuntimeHelpers.RunClassConstructor(typeof(TGIFOutput).TypeHandle);
			}

			public virtual object CreateInstance()
			{
				return new TGIFOutput();
			}
		}
	}
}
