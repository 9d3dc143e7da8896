// Stand-in for Borland's VCL for .NET Classes unit (streams, string lists and the unit's global
// hooks), written from this project's callers; it holds only the members they use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace Borland.Vcl
{
    public delegate void TNotifyEvent(object Sender);

    public enum TDuplicates
    {
        dupIgnore,
        dupAccept,
        dupError
    }

    /// <summary>
    /// A list of strings. Unsorted it keeps the order of Add and Insert; Sorted keeps it in
    /// case-insensitive order, and Duplicates then decides what Add does with a string already
    /// held. A string of the form Name=Value can be looked up by its name.
    /// </summary>
    public class TStringList
    {
        private readonly List<string> FItems = new List<string>();
        private bool FSorted;

        public TDuplicates Duplicates = TDuplicates.dupIgnore;

        public int Count
        {
            get { return FItems.Count; }
        }

        public bool Sorted
        {
            get { return FSorted; }
            set
            {
                if (value && !FSorted)
                    FItems.Sort(CompareStrings);
                FSorted = value;
            }
        }

        public string this[int Index]
        {
            get { return get_Strings(Index); }
        }

        private static int CompareStrings(string A, string B)
        {
            return string.Compare(A, B, CultureInfo.CurrentCulture, CompareOptions.IgnoreCase);
        }

        public string get_Strings(int Index)
        {
            return FItems[Index];
        }

        /// <summary>
        /// The part of the string before its first '=', or the whole string when it has none.
        /// </summary>
        public string get_Names(int Index)
        {
            string S = FItems[Index] ?? "";
            int P = S.IndexOf('=');
            return P < 0 ? S : S.Substring(0, P);
        }

        public int Add(string S)
        {
            if (!FSorted)
            {
                FItems.Add(S);
                return FItems.Count - 1;
            }
            int Index = Find(S, out bool Found);
            if (Found)
            {
                if (Duplicates == TDuplicates.dupIgnore)
                    return Index;
                if (Duplicates == TDuplicates.dupError)
                    throw new InvalidOperationException("String list does not allow duplicates");
            }
            FItems.Insert(Index, S);
            return Index;
        }

        public void Insert(int Index, string S)
        {
            if (FSorted)
                throw new InvalidOperationException("Operation not allowed on sorted list");
            FItems.Insert(Index, S);
        }

        public void Clear()
        {
            FItems.Clear();
        }

        public int IndexOf(string S)
        {
            if (FSorted)
            {
                int Index = Find(S, out bool Found);
                return Found ? Index : -1;
            }
            return FItems.FindIndex(Item => CompareStrings(Item, S) == 0);
        }

        public int IndexOfName(string Name)
        {
            for (int I = 0; I < FItems.Count; I++)
            {
                if (CompareStrings(get_Names(I), Name) == 0 && (FItems[I] ?? "").IndexOf('=') >= 0)
                    return I;
            }
            return -1;
        }

        /// <summary>
        /// The text after the '=' of the first Name=Value string with that name, or '' when none.
        /// </summary>
        public string get_Values(string Name)
        {
            int Index = IndexOfName(Name);
            if (Index < 0)
                return "";
            string S = FItems[Index];
            return S.Substring(S.IndexOf('=') + 1);
        }

        /// <summary>
        /// Binary search of the sorted list: the index of S when Found, else where it belongs.
        /// </summary>
        private int Find(string S, out bool Found)
        {
            int Low = 0;
            int High = FItems.Count - 1;
            Found = false;
            while (Low <= High)
            {
                int Mid = (Low + High) / 2;
                int Cmp = CompareStrings(FItems[Mid], S);
                if (Cmp < 0)
                    Low = Mid + 1;
                else
                {
                    High = Mid - 1;
                    if (Cmp == 0)
                        Found = true;
                }
            }
            return Low;
        }

        public void Free()
        {
            FItems.Clear();
        }
    }

    /// <summary>
    /// A stream of bytes. The typed Read and Write take the value's bytes, low byte first, and
    /// move only Count of them, as Delphi's untyped buffers do.
    /// </summary>
    public abstract class TStream
    {
        public abstract long Position { get; set; }

        public abstract long Size { get; }

        public abstract void SetSize(long NewSize);

        protected abstract int ReadBytes(byte[] Buffer, int Offset, int Count);

        protected abstract void WriteBytes(byte[] Buffer, int Offset, int Count);

        private int ReadValue(ref ulong Value, int Count)
        {
            byte[] Buffer = new byte[Count];
            int Done = ReadBytes(Buffer, 0, Count);
            for (int I = 0; I < Done; I++)
                Value = (Value & ~(0xFFUL << (8 * I))) | ((ulong)Buffer[I] << (8 * I));
            return Done;
        }

        private void WriteValue(ulong Value, int Count, int Width)
        {
            byte[] Buffer = new byte[Count];
            for (int I = 0; I < Math.Min(Count, Width); I++)
                Buffer[I] = (byte)(Value >> (8 * I));
            WriteBytes(Buffer, 0, Count);
        }

        public int Read(ref byte Value, int Count)
        {
            ulong V = Value;
            int Done = ReadValue(ref V, Math.Min(Count, 1));
            Value = (byte)V;
            return Done;
        }

        public int Read(ref ushort Value, int Count)
        {
            ulong V = Value;
            int Done = ReadValue(ref V, Math.Min(Count, 2));
            Value = (ushort)V;
            return Done;
        }

        public int Read(ref char Value, int Count)
        {
            ulong V = Value;
            int Done = ReadValue(ref V, Math.Min(Count, 2));
            Value = (char)V;
            return Done;
        }

        public int Read(ref byte[] Buffer, int Count)
        {
            return ReadBytes(Buffer, 0, Count);
        }

        public void Write(byte Value, int Count)
        {
            WriteValue(Value, Count, 1);
        }

        public void Write(ushort Value, int Count)
        {
            WriteValue(Value, Count, 2);
        }

        public void Write(byte[] Buffer, int Count)
        {
            WriteBytes(Buffer, 0, Count);
        }

        /// <summary>
        /// Copies Count bytes from Source's position onwards; a Count of 0 copies all of Source.
        /// </summary>
        public long CopyFrom(TStream Source, long Count)
        {
            if (Count == 0)
            {
                Source.Position = 0;
                Count = Source.Size;
            }
            byte[] Buffer = new byte[Count];
            int Done = Source.ReadBytes(Buffer, 0, (int)Count);
            WriteBytes(Buffer, 0, Done);
            return Done;
        }

        public void Free()
        {
            SetSize(0);
        }
    }

    public class TMemoryStream : TStream
    {
        private readonly System.IO.MemoryStream FData = new System.IO.MemoryStream();

        public override long Position
        {
            get { return FData.Position; }
            set { FData.Position = value; }
        }

        public override long Size
        {
            get { return FData.Length; }
        }

        public override void SetSize(long NewSize)
        {
            FData.SetLength(NewSize);
        }

        protected override int ReadBytes(byte[] Buffer, int Offset, int Count)
        {
            return FData.Read(Buffer, Offset, Count);
        }

        protected override void WriteBytes(byte[] Buffer, int Offset, int Count)
        {
            FData.Write(Buffer, Offset, Count);
        }

        public byte[] ToArray()
        {
            return FData.ToArray();
        }
    }
}

namespace Borland.Vcl.Units
{
    /// <summary>
    /// The Classes unit's global hooks, which a host application assigns.
    /// </summary>
    public sealed class Classes
    {
        public static Action<TDataModule> AddDataModule;
        public static Action<TDataModule> RemoveDataModule;
        public static TNotifyEvent ApplicationHandleException;
        public static readonly ReaderWriterLock GlobalNameSpace = new ReaderWriterLock();
    }
}
