using System;

namespace At.Soldera.Sms2.Shared.Utils
{
	/// Duration represents the time span since its erection.
	/// It uses a non-monotonic clock for counting.
	/// This class is thread-safe,
	/// slightly imprecise (because of its non-monotonic clock raster),
	/// and
	/// provides convenience methods for measuring life-times of algorithms.
	///
	public class Duration
	{
		private volatile uint start;
       //         ^- Tick Count is UInt32 with a span of ~ 49 days

		public int Now
		{
			get
			{
				uint actu = (uint) Environment.TickCount;
				uint prev = this.start;
				// start is valid for 49 days after its assignment
				uint diff = actu < prev ? ~(prev - actu) + 1 : actu - prev;
				int diffN = (int) diff;
				return (diffN < 0) ? int.MaxValue : diffN;
			}
		}

		public static Duration operator -(Duration d, int t)
		{
			d.start -= (uint) t;
			return d;
		}

		private readonly string preamble = String.Empty;
		private readonly string postamble = String.Empty;

		/// duration measurement inceptions immediately after construction
		public Duration()
		{
			start = (uint) Environment.TickCount;
		}

		/// duration measurement inceptions immediately after construction
		/// <param name="pre">log text before</param>
		/// <param name="post">log text after</param>
		public Duration(string pre, string post) : this()
		{
			preamble = pre;
			postamble = post;
		}

		public Duration Start()
		{
			start = (uint) Environment.TickCount;
			return this;
		}

		/// Returns a human readable representation of current duration
		public override string ToString()
		{
			// not min(...) preserves sign, so generate MaxValue
			int n = Now;

			string ms = preamble +
			            ((n <= 24*60*60*1000)
				            ? String.Format("{0:00}:{1:00}:{2:00}.{3:000}",
					            n/(60*60*1000), n/(60*1000)%60, n/1000%60, n%1000)
				            : String.Format("{0:00},{1:00}:{2:00}:{3:00}.{4:000}",
					            n/(60*60*1000)/24, n/(60*60*1000)%24,
					            n/(60*1000)%60, n/1000%60, n%1000));
			return ms + postamble;
		}
	}
}
