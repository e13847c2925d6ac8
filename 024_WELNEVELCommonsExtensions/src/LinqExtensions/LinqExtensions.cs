using System;
using System.Collections.Generic;
using System.Linq;
using WELNEVEL.Commons.Extensions.SystemExtensions;

namespace WELNEVEL.Commons.Extensions.LinqExtensions
{
   /// <summary>
   /// Sequence helpers; each method enumerates its source exactly once.
   /// </summary>
   public static class LinqExtensions
   {
      /// <summary>
      /// Extension for ForEach operation on an IEnumerable&lt;T&gt;.
      /// </summary>
      /// <typeparam name="T">The type
      /// </typeparam>
      /// <param name="source">The IEnumerable&lt;T&gt; source to enumerate.
      /// </param>
      /// <param name="action">The action to perform on each element.
      /// </param>
      /// <exception cref="ArgumentNullException">If the source IEnumerable or the action is null.
      /// </exception>
      public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
      {
         // Both arguments are checked before enumeration starts, so a null action is reported even
         // for an empty source.
         source.ThrowIfNull(() => source);
         action.ThrowIfNull(() => action);

         // Runs eagerly in source order. An exception from the action stops the loop, and earlier
         // calls stay applied.
         foreach (var obj in source)
            action(obj);
      }

      /// <summary>
      /// Returns the minimal element of the given sequence, based on
      /// the given projection, using Comparer&lt;TKey&gt;.Default to compare projected values.
      /// </summary>
      /// <remarks>
      /// If more than one element has the minimal projected value, the first
      /// one encountered will be returned.
      /// </remarks>
      /// <typeparam name="TSource">Type of the source sequence</typeparam>
      /// <typeparam name="TKey">Type of the projected element</typeparam>
      /// <param name="source">Source sequence</param>
      /// <param name="selector">Selector to use to pick the results to compare</param>
      /// <returns>The minimal element, according to the projection.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="source"/> or <paramref name="selector"/> is null</exception>
      /// <exception cref="InvalidOperationException"><paramref name="source"/> is empty</exception>
      public static TSource MinBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> selector)
      {
         // Comparer<TKey>.Default needs TKey to be comparable, or comparing throws once a second
         // element is reached. A single-element sequence is never compared.
         return source.MinBy(selector, Comparer<TKey>.Default);
      }

      /// <summary>
      /// Returns the minimal element of the given sequence, based on
      /// the given projection and the specified comparer for projected values. 
      /// </summary>
      /// <remarks>
      /// If more than one element has the minimal projected value, the first
      /// one encountered will be returned.
      /// </remarks>
      /// <typeparam name="TSource">Type of the source sequence</typeparam>
      /// <typeparam name="TKey">Type of the projected element</typeparam>
      /// <param name="source">Source sequence</param>
      /// <param name="selector">Selector to use to pick the results to compare</param>
      /// <param name="comparer">Comparer to use to compare projected values</param>
      /// <returns>The minimal element, according to the projection.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="source"/>, <paramref name="selector"/>
      /// or <paramref name="comparer"/> is null</exception>
      /// <exception cref="InvalidOperationException"><paramref name="source"/> is empty</exception>
      public static TSource MinBy<TSource, TKey>(this IEnumerable<TSource> source,
         Func<TSource, TKey> selector,
         IComparer<TKey> comparer)
      {
         source.ThrowIfNull("source");
         selector.ThrowIfNull("selector");
         comparer.ThrowIfNull("comparer");
         // The using disposes the enumerator even when the selector or comparer throws.
         using (IEnumerator<TSource> sourceIterator = source.GetEnumerator())
         {
            if (!sourceIterator.MoveNext())
            {
               // An empty sequence throws instead of returning default(TSource), which could be
               // mistaken for a real element.
               throw new InvalidOperationException("Sequence was empty");
            }
            // The first element seeds the minimum, so no sentinel key is needed and the selector
            // runs once per element.
            TSource min = sourceIterator.Current;
            var minKey = selector(min);
            while (sourceIterator.MoveNext())
            {
               var candidate = sourceIterator.Current;
               var candidateProjected = selector(candidate);
               // Strictly less keeps the earliest element on ties: keys 3, 1, 1 return the second
               // element, not the third.
               if (comparer.Compare(candidateProjected, minKey) < 0)
               {
                  min = candidate;
                  minKey = candidateProjected;
               }
            }
            return min;
         }
      }
   }
}
