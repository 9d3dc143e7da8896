using System;
using static gifoutput.Units.gifoutput;

namespace gifoutput
{
	public enum TGIFColourDepth
	{
		gcd1bit,
		gcd4bit,
		gcd8bit
	}

	/// <summary>
	/// The LZW string table: HashSize slots, each holding a key above its 12-bit code, found by
	/// probing from HashKey(key) with NextHashKey. A slot holding HashEmpty is free.
	/// </summary>
	public class THashTable : IDisposable
	{
		internal int[] HashTable = new int[HashSize];

		public THashTable()
		{
			Clear();
		}

		public void Clear()
		{
			for (int I = 0; I < HashSize; I++)
				HashTable[I] = (int)HashEmpty;
		}

		public void Insert(int Key, short Code)
		{
			short HKey = HashKey(Key);
			while (HashTable[HKey] != (int)HashEmpty)
				HKey = NextHashKey(HKey);
			HashTable[HKey] = (Key << GIFCodeBits) | (Code & GIFCodeMask);
		}

		/// <summary>
		/// The code stored for Key, or -1 when Key is not in the table.
		/// </summary>
		public short Lookup(int Key)
		{
			short HKey = HashKey(Key);
			while (HashTable[HKey] != (int)HashEmpty)
			{
				if ((int)((uint)HashTable[HKey] >> GIFCodeBits) == Key)
					return (short)(HashTable[HKey] & GIFCodeMask);
				HKey = NextHashKey(HKey);
			}
			return -1;
		}

		public void Dispose()
		{
			HashTable = null;
		}
	}
}
