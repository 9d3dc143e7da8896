/*
 * Writes the fixed-layout blocks of a GIF file into a TMemoryStream, and reads a bitmap's palette
 * into TColor values. A caller writes the signature, then the logical screen descriptor, the
 * global colour table, and per image the graphic control extension and image descriptor.
 * GetColourMap asks NewGetDIBColorTable for the palette, with red in the low byte, and WriteGIFGCM
 * emits it as red, green, blue triples. HashKey and NextHashKey compute slots and probe steps over
 * a table of HashSize entries, with limits taken from the constants.
 */
using Borland.Vcl.Units;
using Borland.Vcl;
using System;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using static Borland.Vcl.TFontStyles;
using static Borland.Vcl.TReplaceFlags;

namespace gifoutput.Units
{
    public sealed class gifoutput
    {
        static gifoutput()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Graphics).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Windows).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Classes).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Units.Math).TypeHandle);
            Initialization();
        }

        /// <summary>
        /// HashKeyMax and HashKeyMask equal 2^13 − 1 for 13 key bits. GIFCodeMax and GIFCodeMask
        /// equal 2^12 − 1 for 12-bit codes, and TableMaxMaxCode is 2^12. HashSize is the modulus in
        /// HashKey and the wrap value in NextHashKey.
        /// </summary>
        public const byte HashKeyBits = 13;
        public const ushort HashSize = 8009;
        public const ushort HashKeyMax = 8191;
        public const ushort HashKeyMask = 8191;
        public const ushort GIFCodeMax = 4095;
        public const ushort GIFCodeMask = 4095;
        public const uint HashEmpty = 1048575;
        public const byte GIFCodeBits = 12;
        public const ushort TableMaxMaxCode = 4096;
        public const ushort TableMaxFill = 4095;

        /// <summary>
        /// The six bytes are the ASCII signature "GIF89a".
        /// </summary>
        public static void WriteGIFHeader(TMemoryStream AStream)
        {
            var b = (byte)(71);
            AStream.Write(b, 1);
            b = (byte)(73);
            AStream.Write(b, 1);
            b = (byte)(70);
            AStream.Write(b, 1);
            b = (byte)(56);
            AStream.Write(b, 1);
            b = (byte)(57);
            AStream.Write(b, 1);
            b = (byte)(97);
            AStream.Write(b, 1);
        }

        /// <summary>
        /// Width is written before Height, despite the parameter order. In the packed byte, bit 7
        /// flags a global colour table, bits 4–6 take ColourDepth and bits 0–2 take GCTSize. For
        /// example, HasGCT with 7 and 7 gives 0xF7. Neither value is masked, so both must be 0..7.
        /// The background index and a zero aspect byte follow.
        /// </summary>
        public static void WriteGIFLSD(ref TMemoryStream AStream, ushort Height, ushort Width, bool HasGCT, byte ColourDepth, byte GCTSize, byte BGColour)
        {
            AStream.Write(Width, 2);
            AStream.Write(Height, 2);
            var b = (byte)(0);
            if (HasGCT)
            {
                b = (byte)(b | 128);
            }
            b = (byte)(b | (ushort)((ushort)(ColourDepth) << 4));
            if (HasGCT)
            {
                b |= GCTSize;
            }
            AStream.Write(b, 1);
            AStream.Write(BGColour, 1);
            b = (byte)(0);
            AStream.Write(b, 1);
        }

        public static void GetColourMap(TBitmap ABitmap, ref TColor[] AColourMap)
        {
            int Count;
            var RGBQuadStructs = new uint[256];
            switch (ABitmap.PixelFormat)
            {
                case TPixelFormat.pf1bit:
                    {
                        Count = 2;
                    }
                    break;
                case TPixelFormat.pf4bit:
                    {
                        Count = 16;
                    }
                    break;

                default:
                    {
                        Count = 256;
                    }
                    break;
            }
            NewGetDIBColorTable(ABitmap, 0, (ushort)(Count), ref RGBQuadStructs);
            Count--;
            var I = 0;
            if (Count >= I)
            {
                Count++;
                do
                {
                    AColourMap[I] = (TColor)(Windows.RGB((byte)(RGBQuadStructs[I]), (byte)(RGBQuadStructs[I] >> 8), (byte)(RGBQuadStructs[I] >> 16)));
                    I++;
                } while (I != Count);
            }
        }
        private static class UnitTypes
        {
            private static int[] THashArray;
            private static THashTable THashTable;
            private static TGIFColourDepth TGIFColourDepth;
            private static TColor[] TColourMap;
            private static tagRGBQUAD[] TRGBQuadArray;
            private static uint[] RGBQuadStructs;
            private static TGIFOut TGIFOut;
            private static TGIFOutput TGIFOutput;
        }

        /// <summary>
        /// This acts only for formats up to pf8bit. A fresh bitmap's canvas probes whether the
        /// display is palette-based. If so, the entries are read from the saved BMP bytes;
        /// otherwise GetDIBColorTable is used and each value's byte order is swapped. Both paths
        /// fill indices 0 to PalMax − 1 with red in the low byte. RGBArray needs at least PalMax
        /// entries.
        /// </summary>
        public static void NewGetDIBColorTable(TBitmap bmp, ushort PalMin, ushort PalMax, ref uint[] RGBArray)
        {
            ushort I;
            TMemoryStream BitmapStream;
            ushort Limit;
            TBitmap Probe;
            TBitmap BitmapCopy;
            byte Red = default, Green = default, Blue = default;
            if (bmp.PixelFormat <= TPixelFormat.pf8bit)
            {
                Probe = new TBitmap();
                try
                {
                    if ((Windows.GetDeviceCaps(Probe.Canvas.Handle, Windows.RASTERCAPS) & Windows.RC_PALETTE) == Windows.RC_PALETTE)
                    {
                        BitmapCopy = new TBitmap();
                        BitmapStream = new TMemoryStream();
                        try
                        {
                            BitmapCopy.Assign(bmp);
                            BitmapCopy.SaveToStream(BitmapStream);
                            // 54 skips the 14-byte file header and the 40-byte info header. Each
                            // entry is blue, green, red and a skipped byte; red goes into the low
                            // byte, as in the branch below.
                            BitmapStream.Position = 54;

                            Limit = (ushort)(PalMax - 1);
                            I = (ushort)(0);
                            if (Limit >= I)
                            {
                                Limit++;
                                do
                                {
                                    BitmapStream.Read(ref Blue, 1);
                                    BitmapStream.Read(ref Green, 1);
                                    BitmapStream.Read(ref Red, 1);
                                    RGBArray[I] = (uint)(Red) + ((uint)(Green) << 8) + ((uint)(Blue) << 16);
                                    BitmapStream.Position += 1;
                                    I++;
                                } while (I != Limit);
                            }
                        }
                        finally
                        {
                            BitmapStream.Free();
                            BitmapCopy.Free();
                        }
                    }
                    else
                    {
                        Windows.GetDIBColorTable(bmp.Canvas.Handle, PalMin, PalMax, RGBArray);
                        Limit = (ushort)(PalMax - 1);
                        I = (ushort)(0);
                        if (Limit >= I)
                        {
                            Limit++;
                            do
                            {
                                // An RGBQUAD read as a uint has red at bits 16–23 and blue low.
                                // Swapping them turns 0x112233 (R=0x11, B=0x33) into 0x332211,
                                // matching the other branch.
                                RGBArray[I] = (uint)((byte)(RGBArray[I] >> 16)) + ((uint)((byte)(RGBArray[I] >> 8)) << 8) + ((uint)((byte)(RGBArray[I])) << 16);
                                I++;
                            } while (I != Limit);
                        }
                    }
                }
                finally
                {
                    Probe.Free();
                }
            }
        }

        /// <summary>
        /// Example: Key 0x1234 (4660) shifted right by 4 gives 0x0123. XOR gives 0x1317 (4887), and
        /// 4887 % 8009 stays 4887. A negative Key gives a negative result, because C# % keeps the
        /// dividend's sign.
        /// </summary>
        public static short HashKey(int Key)
        {
            return (short)(((int)((uint)Key >> 4) ^ Key) % HashSize);
        }

        /// <summary>
        /// For HKey in 1..8008 the result is 2·HKey modulo 8009. For example, 5000 gives 1991 and
        /// 1991 gives 3982. HKey 0 uses step 1 and wraps to 8008.
        /// </summary>
        public static short NextHashKey(short HKey)
        {
            short Step = (short)(HashSize - HKey);
            if (HKey == 0)
            {
                Step = 1;
            }
            HKey -= Step;
            if (HKey < 0)
            {
                HKey += (short)HashSize;
            }
            return HKey;
        }

        public static void WriteGIFGCM(ref TMemoryStream AStream, TColor[] ColourMap, byte ColourDepth)
        {
            ColourMap = (TColor[])ColourMap.Clone();
            // Writes 2^(ColourDepth+1) entries; ColourDepth 7 gives 256 entries and 768 bytes.
            // ColourMap must hold that many. The bytes come out in low-to-high order, which means
            // red, green, blue.
            var n = (int)(System.Math.Round(System.Math.Pow(2, (ColourDepth + 1))) - 1);
            var b = 0;
            if (n >= b)
            {
                n++;
                do
                {
                    AStream.Write((byte)((int)ColourMap[b]), 1);
                    AStream.Write((byte)((int)ColourMap[b] >> 8), 1);
                    AStream.Write((byte)((int)ColourMap[b] >> 16), 1);
                    b++;
                } while (b != n);
            }
        }

        /// <summary>
        /// 0x21 and 0xF9 introduce a graphic control extension with a 4-byte body. Bit 0 of the
        /// packed byte flags transparency. Then come a two-byte zero delay, the transparent index
        /// as one byte, and the 0 block terminator.
        /// </summary>
        public static void WriteGIFGCE(ref TMemoryStream AStream, TGIFOut GIFImage)
        {
            var b = (byte)(33);
            AStream.Write(b, 1);
            b = (byte)(249);
            AStream.Write(b, 1);
            b = (byte)(4);
            AStream.Write(b, 1);
            b = (byte)(0);
            if (GIFImage.IsTransparent)
            {
                b |= 1;
            }
            AStream.Write(b, 1);
            var f = (ushort)(0);
            AStream.Write(f, 2);
            AStream.Write(GIFImage.TransColour, 1);
            b = (byte)(0);
            AStream.Write(b, 1);
        }

        /// <summary>
        /// 44 is the image separator. Position and size follow, width before height. The final 0
        /// means no local colour table and no interlacing.
        /// </summary>
        public static void WriteGIFImageDesc(ref TMemoryStream AStream, ushort Height, ushort Width, ushort ImageLeft, ushort ImageTop)
        {
            var b = (byte)(44);
            AStream.Write(b, 1);
            AStream.Write(ImageLeft, 2);
            AStream.Write(ImageTop, 2);
            AStream.Write(Width, 2);
            AStream.Write(Height, 2);
            b = (byte)(0);
            AStream.Write(b, 1);
        }

        public static void Initialization()
        {
        }
    }
}
