/*
 * Declares structural comparison and equality interfaces whose methods take a caller-supplied
 * comparer, plus an internal tuple interface exposing ToString.
 */
using System;
using System.Collections;

namespace UniRx
{
    public interface IStructuralComparable
    {
        int CompareTo(object other, IComparer comparer);
    }

    public interface IStructuralEquatable
    {
        bool Equals(object other, IEqualityComparer comparer);
        int GetHashCode(IEqualityComparer comparer);
    }

    internal interface ITuple
    {
        String ToString();
    }
}
