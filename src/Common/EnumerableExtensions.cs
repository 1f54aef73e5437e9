/*
 * Builds a left outer join over two sequences. Each outer item is paired with every inner item
 * that shares its key, or with an empty Maybe when none match. A second overload projects those
 * pairs through a selector.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brarovo.Front.Api.WebServer.Common
{
	public static class EnumerableExtensions
	{
		public static IEnumerable<Pair<TOuter, Maybe<TInner>>> LeftOuterJoin<TOuter, TInner, TKey>(
			this IEnumerable<TOuter> outer,
			IEnumerable<TInner> inner,
			Func<TOuter, TKey> outerKeySelector,
			Func<TInner, TKey> innerKeySelector)
		{
			if (outer == null)
				throw new ArgumentNullException(nameof(outer));
			if (inner == null)
				throw new ArgumentNullException(nameof(inner));
			if (outerKeySelector == null)
				throw new ArgumentNullException(nameof(outerKeySelector));
			if (innerKeySelector == null)
				throw new ArgumentNullException(nameof(innerKeySelector));

			// Because the method is an iterator, the argument checks above and this read of the
			// whole inner sequence into a lookup happen on first enumeration, not at the call.
			var groupedInner = inner.ToLookup(innerKeySelector);
			foreach (var outerItem in outer)
			{
				var key = outerKeySelector(outerItem);
				if (groupedInner.Contains(key))
				{
					// Example: outer keys [1, 2] and inner keys [1, 1] yield two pairs for 1 and
					// one empty pair for 2, in outer order.
					foreach (var innerItem in groupedInner[key])
						yield return new Pair<TOuter, Maybe<TInner>>(outerItem, innerItem);
				}
				else
				{
					yield return new Pair<TOuter, Maybe<TInner>>(outerItem, Maybe<TInner>.Empty);
				}
			}
		}

		/// <summary>
		/// The same join, with each pair projected by <paramref name="resultSelector"/>.
		/// </summary>
		public static IEnumerable<TResult> LeftOuterJoin<TOuter, TInner, TKey, TResult>(
			this IEnumerable<TOuter> outer,
			IEnumerable<TInner> inner,
			Func<TOuter, TKey> outerKeySelector,
			Func<TInner, TKey> innerKeySelector,
			Func<Pair<TOuter, Maybe<TInner>>, TResult> resultSelector)
		{
			return outer.LeftOuterJoin(inner, outerKeySelector, innerKeySelector).Select(resultSelector);
		}
	}
}
