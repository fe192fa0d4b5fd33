using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using At.Soldera.Sms2.Shared.Utils.Extensions;
using At.Soldera.Sms2.Shared.Utils.Extensions.Assertion;
using At.Soldera.Sms2.Shared.Utils.Extensions.Sys;
using At.Soldera.Sms2.Shared.Utils.Extensions.Sys.Collections;

namespace At.Soldera.Sms2.Ssd.Shared.Utils.AbstractEnum
{
	/// <summary>
	/// Abstract implementation of type-safe, comparable, reflective "enumeration classes" with
	/// additional support for forthcoming fancy stuff.
	/// </summary>
	/// <typeparam name="TEnum">type of subclass itself</typeparam>
	public abstract class AbstractEnum<TEnum> : IEquatable<TEnum>, IComparable<TEnum>
		where TEnum : AbstractEnum<TEnum>
	{
		/// Global storage of enums individually per enum type
		private static readonly Dictionary<Type, EnumStore<TEnum>> EnumsCache =
			new Dictionary<Type, EnumStore<TEnum>>();

		/// Enum instance's name, not final to be lazy initialized within specialized enum class instances.
		private string name;

		private readonly int ordinal;

		private readonly int hashCodeValue;

		private string formattedText;

		/// Enum entry name.
		public string Name
		{
			get
			{
				Console.WriteLine("\nGet_Name of " + FormatRaw());
				InitProperties();
				return name;
			}
		}

		/// Enum entry position.
		public int Ordinal
		{
			get { return ordinal; }
		}

		/// Init point of each enum instance, called automatically by subclasses.
		protected AbstractEnum()
		{
		    Console.WriteLine("AbstractEnum.<init> abstract enum created: " + FormatRaw());
			GetType().AssertEquals(GetEnumType(), "type <TEnum>");
			EnumStore<TEnum> enumStore = GetEnumStore();
			ordinal = enumStore.Add((TEnum) this);
			hashCodeValue = 29 + GetEnumType().GetHashCode() + 7 * (ordinal + 53);
		}

		protected virtual void InitProperties()
		{
			if (name != null) return;
			Console.WriteLine("    Init properties of " + FormatRaw());
			name = GetEnumStore().GetEntryName((TEnum) this);
			Console.WriteLine("    Ready init properties of " + Format());
		}

		private static EnumStore<TEnum> GetEnumStore()
		{
			var enumType = GetEnumType();
			var result = EnumsCache.Get(enumType);
			if (result == null)
			{
				Console.WriteLine("init enumstore for " + enumType);
				result = CreateEnumStore();
				EnumsCache.Add(enumType, result);
			}
			return result;
		}

		public static TEnum GetByName(string name, TEnum defaultValue = null)
		{
			EnumStore<TEnum> enumStore = GetEnumStore();
			return enumStore == null ? defaultValue : enumStore.GetByName(name) ?? defaultValue;
		}

		private static EnumStore<TEnum> CreateEnumStore()
		{
			var newEnumStore = new EnumStore<TEnum>(ScanClassMembers());
			return newEnumStore;
		}

		private static List<FieldInfo> ScanClassMembers()
		{
			var enumType = GetEnumType();
			var enumFields = enumType.GetFields(BindingFlags.Public | BindingFlags.DeclaredOnly |  BindingFlags.Static)
				              .Where(fieldInfo => fieldInfo.IsInitOnly && fieldInfo.FieldType == enumType).ToList();
			return enumFields;
		}

		/// extracted method to prove type info at runtime.
		public static Type GetEnumType()
		{
			return typeof (TEnum);
		}

		public override bool Equals(object obj)
		{
			return ReferenceEquals(this, obj);
		}

		public sealed override int GetHashCode()
		{
			return hashCodeValue;
		}

		public bool Equals(TEnum other)
		{
			return this == other;
		}

		public sealed override string ToString()
		{
			return formattedText ?? (formattedText = Format());
		}

		protected virtual string Format()
		{
			return new StringBuilder(GetEnumType().Name).Append('.').Append(Name).ToString();
		}

		public string FormatRaw()
		{
			return new StringBuilder(GetEnumType().Name).Append('#').Append(ordinal).ToString();
		}

		/// compare by name (instead of compare by ordinal).
		public virtual int CompareTo(TEnum other)
		{
			if (other == this) return 0;
			var otherEnumType = other.GetObjectType();
			if (GetType() != otherEnumType)
				throw new InvalidCastException("other's enum type " + otherEnumType + " is not my enum type " + GetType());
			return string.CompareOrdinal(Name, other.Name);
		}

		int IComparable<TEnum>.CompareTo(TEnum other)
		{
			return CompareTo(other);
		}

		/// restore the type and use it in lieu of < TEnum >.
		protected static int GetCount<T>()
			where T : TEnum
		{
			Type typeT = typeof (T).AssertEquals(GetEnumType(), "type <T>");
			Console.WriteLine("start get count of " + typeT);
			int count = GetEnumStore().GetCount();
			Console.WriteLine("end count of " + typeT + "=" + count);
			return count;
		}

		/// restore the type and use it in lieu of < TEnum >.
		protected static IList<TEnum> GetValues<T>()
			where T : TEnum
		{
			Type typeT = typeof (T).AssertEquals(GetEnumType(), "type <T>");
			Console.WriteLine("start get values of " + typeT);
			IList<TEnum> values = GetEnumStore().GetValues();
			Console.WriteLine("end values of " + typeT + "=" + values.ToArrayString());
			return values;
		}
	}
}
