using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using At.Soldera.Sms2.Shared.Utils.Extensions.Assertion;
using At.Soldera.Sms2.Shared.Utils.Extensions.Sys;
using At.Soldera.Sms2.Shared.Utils.Extensions.Sys.Collections;

namespace At.Soldera.Sms2.Ssd.Shared.Utils.AbstractEnum
{
	/// Store of all enum values assigned as final class attributes.
	/// Per instance there should be only one single instance of each enum type TEnum.
    /// 
	/// This class has been factored out of AbstractEnum to ease open close principle.
	/// Let developers construct more than one subclass of these prototype values, e.g. constructed from XML, deserialized.
	internal class EnumStore<TEnum>
		where TEnum : AbstractEnum<TEnum>
	{
		/// mapping
		private readonly Dictionary<string, TEnum> map = new Dictionary<string, TEnum>();

		/// ordered by ordinal
		private readonly List<TEnum> orderedList = new List<TEnum>();

		/// cache 2010-07-29
		private readonly List<FieldInfo> enumFields;

		private IList<TEnum> readonlyValues;

		internal EnumStore(List<FieldInfo> enumFieldInfos)
		{
			enumFields = enumFieldInfos;
		}

		/// Enum instance's name, not final to be lazy initialized within static enum constants.
		internal string GetEntryName(TEnum enumEntry)
		{
			Console.WriteLine("\neval name of entry " + enumEntry.FormatRaw());
			string name = null;
			try
			{
				foreach (var fieldInfo in enumFields)
				{
					Console.WriteLine("\nCheck  " + fieldInfo.Name + " == entry " + enumEntry.FormatRaw());
					// equals maybe too expensive, assuming enum entries live before ScanClassMembers# gets its chance
					if (ReferenceEquals(fieldInfo.GetValue(null), enumEntry))
					{
						Console.WriteLine("   Match!, oridnal=" + enumEntry.Ordinal);
						name = fieldInfo.Name;
						break;
					}
				}

				if (name == null)
					throw new ArgumentException("An enum entry in " + enumEntry.GetType() +
					                            " is null, not initialized (e.g. access to properties in constructor, like ToString()) or is not decalred as 'public static readonly' or cannot be evaluated by FieldInfo.GetValue(): " +
					                            enumEntry.FormatRaw()
						);
			}
			catch (Exception e)
			{
				throw new ArgumentException("Cannot eval name of " + enumEntry.FormatRaw(), e);
			}
			return name;
		}

		public int GetCount()
		{
			if (orderedList.IsEmpty())
				foreach (FieldInfo fieldInfo in enumFields)
				{
					// will (indirectly) add the non-null values to our ordered collections
					TEnum value = (TEnum) fieldInfo.GetValue(null);
					if (value != null)
						value.Name.AssertNotBlank();
				}

			return orderedList.Count;
		}

		public int Add(TEnum entry)
		{
			orderedList.Add(entry);
			return orderedList.Count - 1;
		}

		public TEnum GetByName(string name)
		{
			if (name != null && !map.ContainsKey(name))
				foreach (FieldInfo fieldInfo in enumFields)
				{
					TEnum value = (TEnum) fieldInfo.GetValue(null);
					if (value != null)
						map[fieldInfo.Name] = value;
				}
			return map.Get(name);
		}

		/// Making returned type safe.
		public IList<TEnum> GetValues()
		{
			return readonlyValues ?? (readonlyValues = orderedList.AsReadOnly());
		}
	}
}
