// Stand-in for the front's plug-in API: the small value types that the plug-in uses.
using System;

namespace Brarovo.Front.Api
{
	/// <summary>
	/// A value or nothing.
	/// </summary>
	public struct Maybe<T>
	{
		private readonly T value;

		private Maybe(T value)
		{
			this.value = value;
			HasValue = true;
		}

		public static Maybe<T> Empty => default(Maybe<T>);

		public bool HasValue { get; }

		public T Value
		{
			get
			{
				if (!HasValue)
					throw new InvalidOperationException("Maybe has no value.");
				return value;
			}
		}

		public static implicit operator Maybe<T>(T value) => new Maybe<T>(value);
	}

	public sealed class Pair<TFirst, TSecond>
	{
		public Pair(TFirst first, TSecond second)
		{
			First = first;
			Second = second;
		}

		public TFirst First { get; }
		public TSecond Second { get; }
	}

	public static class Tuples
	{
		public static Pair<TFirst, TSecond> Pair<TFirst, TSecond>(TFirst first, TSecond second) =>
			new Pair<TFirst, TSecond>(first, second);
	}

	/// <summary>
	/// A point in time on a monotonic clock.
	/// </summary>
	public struct TimeStamp
	{
		private static readonly DateTime Start = DateTime.UtcNow;
		private static readonly System.Diagnostics.Stopwatch Clock = System.Diagnostics.Stopwatch.StartNew();

		private readonly long ticks;

		private TimeStamp(long ticks)
		{
			this.ticks = ticks;
		}

		public static TimeStamp Now() => new TimeStamp(Start.Ticks + Clock.Elapsed.Ticks);

		/// <summary>
		/// Earlier than any other time stamp.
		/// </summary>
		public static TimeStamp GetOldestTime() => new TimeStamp(0);

		public static TimeSpan operator -(TimeStamp later, TimeStamp earlier) => TimeSpan.FromTicks(later.ticks - earlier.ticks);
	}
}
