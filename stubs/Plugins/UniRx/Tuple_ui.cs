// Stand-in for the UniRx plug-in (not UniRx): its two-item Tuple, for code that names UniRx.Tuple.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public partial struct Tuple<T1, T2> : IEquatable<Tuple<T1, T2>>
    {
        /// <summary>
        /// Unlike UniRx's Tuple, which also implements IComparable and the structural interfaces,
        /// this stub offers equality only.
        /// </summary>
        public Tuple(T1 item1, T2 item2)
        {
            Item1 = item1;
            Item2 = item2;
        }

        public T1 Item1 { get; }
        public T2 Item2 { get; }

        public bool Equals(Tuple<T1, T2> other) =>
            EqualityComparer<T1>.Default.Equals(Item1, other.Item1) && EqualityComparer<T2>.Default.Equals(Item2, other.Item2);
        public override bool Equals(object obj) => obj is Tuple<T1, T2> t && Equals(t);
        public override int GetHashCode() => HashCode.Combine(Item1, Item2);
        public override string ToString() => $"({Item1}, {Item2})";
        public static bool operator ==(Tuple<T1, T2> a, Tuple<T1, T2> b) => a.Equals(b);
        public static bool operator !=(Tuple<T1, T2> a, Tuple<T1, T2> b) => !a.Equals(b);
    }

    public static partial class Tuple
    {
        public static Tuple<T1, T2> Create<T1, T2>(T1 item1, T2 item2) => new Tuple<T1, T2>(item1, item2);
    }
}
