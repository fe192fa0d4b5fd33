using System;
using System.Collections.Generic;
using At.Soldera.Sms2.Shared.Utils.Extensions.Assertion;
using At.Soldera.Sms2.Shared.Utils.Extensions.Sys;
using At.Soldera.Sms2.Shared.Utils.Extensions.Sys.Collections;

namespace At.Soldera.Sms2.Ssd.Shared.Utils.AbstractEnum
{
	/// <summary>
	/// Type-safe named enum with value.
	/// </summary>
	/// <typeparam name="TEnum">companion subclass</typeparam>
	public abstract class ValuedEnum<TEnum> : AbstractEnum<TEnum> where TEnum : ValuedEnum<TEnum>
	{
		/// Global storage of enums individually per enum type
		private static readonly Dictionary<int, TEnum> ValuedEnums = new Dictionary<int, TEnum>();

		/// Enum instance's value.
		public int Value { get; private set; }

		protected ValuedEnum(int value)
			: base()
		{
			TEnum e = ValuedEnums.Get(value);
			if (e != null)
				throw new ArgumentException("enum with value=" + value + " already existing: " + e.FormatRaw());
			this.Value = value;
			ValuedEnums[value] = (TEnum) this;
		}

		public static TEnum GetByValue(int value, TEnum defaultValue = null)
		{
			return ValuedEnums.Get(value) ?? defaultValue;
		}
	}
}
