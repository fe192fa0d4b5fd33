/*
 * Registers serializable types once per process: it gathers every type marked with a DataContract,
 * ProtoContract or CustomProtoContract attribute from the given assemblies and its own, and
 * publishes them as KnownTypes and their sorted DataContract namespaces. It then configures the
 * default protobuf-net RuntimeTypeModel: enums first, then each base type with its members and,
 * depth-first, its subtypes. Two counters run through the whole walk: propIndex hands out field
 * numbers and typeIndex hands out subtype numbers. Configure is the only entry point, and the lock
 * plus the done flag make later calls log a warning and return.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using log4net;
using log4net.Util;
using At.Soldera.Sms2.Shared.Base;

namespace At.Soldera.Sms2.Shared.Utils.Extensions
{
	// ReSharper disable InconsistentNaming
    public static class SerializationConfig
    {
		/// <summary>
		/// DeclaredOnly leaves out inherited properties, so each class in a hierarchy numbers only
		/// its own members, and inherited ones are reached through subtype registration. Only
		/// public properties are taken.
		/// </summary>
		private const BindingFlags PublicDeclaredProperties = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty | BindingFlags.SetProperty;
		/// <summary>
		/// Same as above but also takes non-public properties; used for ProtoMember and
		/// CustomProtoMember properties.
		/// </summary>
		private const BindingFlags AllDeclaredProperties 	= BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetProperty | BindingFlags.SetProperty;

		private static string[] namespaces = new string[0];
		/// <summary>
		/// Set only after all three configuration steps succeed, so a call that threw can be
		/// repeated.
		/// </summary>
		private static bool done = false;

		/// <summary>
		/// Guards done and the whole configuration run, since the default type model is
		/// process-wide.
		/// </summary>
		private static readonly object Sync = new object();
		private static readonly ILog Logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

		public static Type[] KnownTypes { get; private set; }

		public static string [] Namespaces 
        {
			get { return namespaces;  }
			private set { namespaces = value; }
		}

		/// <summary>
		/// A null assemblies array is treated as empty and null entries are skipped; this class's
		/// own assembly is always scanned. Exceptions are logged and rethrown, leaving done false.
		/// </summary>
		public static void Configure(bool autoMembers, params Assembly[] assemblies)
		{
			Logger.InfoFast("Lock 'SerializationConfig.Boot' waiting ...");

			lock (SerializationConfig.Sync)
			{
				Logger.InfoFast("Lock 'SerializationConfig.Boot' acqired");

				try
				{
					// A repeated call returns from inside the lock, so the "released" message
					// below is not logged for it.
					if (SerializationConfig.done) 
					{
						Logger.WarnFast("    SerializationConfig.Boot already run");
						return;
					}

					assemblies = assemblies ?? new Assembly[0];

					var candidates = assemblies.Where (a => a != null)
						.Concat(new[] {typeof (SerializationConfig).Assembly})
						.GetContractCandidates();
					
					candidates
						.ConfigureDataContracts();

					candidates
						.ConfigureNamespaces();

					candidates
						.ConfigureProtoBuf(autoMembers);

					SerializationConfig.done = true;
				}
				catch (Exception ex)
				{
					SerializationConfig.Logger.Error("Error in SerializationConfig.Confiure()", ex);
					throw;
				}
			}

			Logger.InfoFast("Lock 'SerializationConfig.Boot' released");
		}

		private static void ConfigureDataContracts(this IEnumerable<Type> contracts)
		{
			Logger.InfoFast("configuring DataContracts");

			// Holds every candidate, proto-only types included, not just DataContract types.
			SerializationConfig.KnownTypes = contracts.ToArray();

			Logger.InfoFast("DataContracts configured");
		}

		private static void ConfigureNamespaces(this IEnumerable<Type> contracts)
		{
			Logger.InfoFast("configuring Namespaces");

			// Types without a DataContract attribute are dropped; Distinct removes namespaces
			// shared by several types, and the sort gives a stable order.
			SerializationConfig.Namespaces = contracts
				.Select(i => i.GetCustomAttribute<DataContractAttribute>())
				.Where (i => i != null)
				.Select(i => i.Namespace)
				.Distinct()
				.OrderBy(i => i)
				.ToArray();

			Logger.InfoFast("Namespaces configured");
		}

		private static void ConfigureProtoBuf(this Type[] dataContracts, bool autoMembers)
		{
			Logger.InfoFast("configuring ProtoBuf");
      
			// AutoAddMissingTypes lets the model add types that are reached during serialization
			// but not registered here.
			global::ProtoBuf.Meta.RuntimeTypeModel.Default.AllowParseableTypes = true;
			global::ProtoBuf.Meta.RuntimeTypeModel.Default.AutoAddMissingTypes = true;
			global::ProtoBuf.Meta.RuntimeTypeModel.Default.AutoCompile = true;

			try
			{
				// Shared by every type below, so automatically chosen field numbers keep growing
				// from one type to the next rather than restarting at 1 per type.
				var propIndex = 0;
				var typeIndex = 10000; // sub type indices start high so they never clash with member indices
				
				// Enums are registered before anything else and sorted by name, so registration
				// order does not depend on assembly scan order.
				var enums =
					dataContracts
					.Where (i => i.IsEnum)
					.OrderBy (i => i.Name)
					.ToArray();

				// Configure ENUM types
				foreach (var type in enums)
				{
					global::ProtoBuf.Meta.RuntimeTypeModel.Default.Add (type, applyDefaultBehaviour: true);
					Trace.TraceInformation("added enum type {0}", type.FullName);
				}

				var types = 
					dataContracts
					.Except (enums)
					.OrderBy (i => i.Name)
					.ToArray();

				// Value types cannot be subclassed, so custom value-type contracts are added as
				// roots explicitly next to what GetSubClasses returns for object.
				var customTypes =
					types
					.Where (i => i.IsValueType && i.GetCustomAttribute<CustomProtoContractAttribute>() != null)
					.ToList();

				var baseTypes = 
					customTypes
					.Concat (typeof(object).GetSubClasses(types))
					.Distinct()
					.ToList();

				foreach (var type in baseTypes)
				{
					global::ProtoBuf.Meta.RuntimeTypeModel.Default.Add (type, applyDefaultBehaviour: true);
					Trace.TraceInformation("added base type {0}", type.FullName);
					
					type.ConfigureMembers(autoMembers, ref propIndex);
					// Called after ConfigureMembers because it reads the type's MetaType, which
					// the Add above created.
					type.ConfigureProtoSubClasses(candidates: types, autoMembers: autoMembers, typeIndex: ref typeIndex, propIndex: ref propIndex);
				}

				// Any failure from the loop or the compile is logged and rethrown to Configure;
				// the finally block logs "configured" in both cases.
				global::ProtoBuf.Meta.RuntimeTypeModel.Default.CompileInPlace();
			}
			catch (Exception ex)
			{
				Logger.WarnFormatFast("Cannot compile ProtoBuf serializer: {0}", ex.Message);
				throw;
			}
			finally
			{
				Logger.InfoFast("ProtoBuf configured");

			}
		}
	
		/// <summary>
		/// Recurses depth-first through the hierarchy. Each subtype takes the next typeIndex: the
		/// first subtype found gets 10001, its own first subtype 10002, then the next sibling
		/// 10003. Each subtype's members are numbered from the shared propIndex before its subtypes
		/// are visited.
		/// </summary>
		private static void ConfigureProtoSubClasses
			(this Type type, Type[] candidates, bool autoMembers, ref int typeIndex, ref int propIndex)
		{
			try
			{
				var meta = global::ProtoBuf.Meta.RuntimeTypeModel.Default[type];
				var subclasses = type.GetSubClasses(candidates);

				foreach (var t in subclasses)
				{
					typeIndex += 1;
					meta.AddSubType (typeIndex, t);
					Trace.TraceInformation("added subtype {0} with index {1}", t.FullName, typeIndex);
					t.ConfigureMembers (autoMembers, ref propIndex);
					t.ConfigureProtoSubClasses (candidates, autoMembers, ref typeIndex, ref propIndex);
				}
			}
			catch (Exception ex)
			{
				Logger.WarnFormatFast("Error in ConfigureProtoSubClasses: {0}", ex.Message);
				throw;
			}
		}

		/// <summary>
		/// A CustomProtoContract type is given only its CustomProtoMember properties. Other types
		/// go through three passes. The member getters make the passes disjoint, since a property
		/// with a ProtoMember or CustomProtoMember attribute is excluded from the earlier passes.
		/// </summary>
		private static void ConfigureMembers(this Type type, bool autoMembers, ref int propIndex)
		{
			try
			{
				var defaultMeta = global::ProtoBuf.Meta.RuntimeTypeModel.Default;
				var meta = defaultMeta[type];
                var b = type.GetCustomAttribute<CustomProtoContractAttribute>();
                if (b != null)
                {
                    meta.ConfigureCustomProtoMembers(autoMembers, ref propIndex);
                }
                else
                {
				    meta.ConfigureDataContractMembers(autoMembers, ref propIndex);
				    meta.ConfigureProtoMembers(autoMembers, ref propIndex);
				    meta.ConfigureCustomProtoMembers(autoMembers, ref propIndex);
                }
			}
			catch (Exception ex)
			{
				Logger.WarnFormatFast("Error in ConfigureMembers: {0}", ex.Message);
				throw;
			}
		}

		/// <summary>
		/// The DataMember attribute is never null here because GetDataMembers only returns
		/// properties that carry it.
		/// </summary>
		private static void ConfigureDataContractMembers (this global::ProtoBuf.Meta.MetaType meta, bool autoMembers, ref int propIndex)
		{
			var members = GetDataMembers (meta.Type);
			// numbers that members give themselves, which no unordered member may take, as none may
			// take the number of a field already added
			var orders = autoMembers ? new int[0] : members.Select(i => i.GetCustomAttribute<DataMemberAttribute>().Order).ToArray();

			foreach (var member in members)
			{
				var customAttr = member.GetCustomAttribute<DataMemberAttribute>();
				var m = meta
					.GetFields()
					.FirstOrDefault(i => i.Name == member.Name);

				// A field found by name, for instance one added by the default behaviour, keeps
				// its number and only has its flags updated below.
				if (m == null)
				{
					// Order < 1 counts as "no order given", which is the DataMember default.
					if (autoMembers || customAttr.Order < 1)
					{
						var taken = meta.GetFields().Select(i => i.FieldNumber).Concat(orders).ToArray();
						do propIndex += 1; while (taken.Contains(propIndex));
						m = meta.AddField(propIndex, member.Name);
						Trace.TraceInformation("added {0}.{1} with index {2}", meta.Type.FullName, member.Name, propIndex);
					}
					else
					{
						m = meta.AddField(customAttr.Order, member.Name);
						Trace.TraceInformation("added {0}.{1} with index {2}", meta.Type.FullName, member.Name, customAttr.Order);
					}
				}
				// Properties typed as object need type information written with the value, so
				// DynamicType is switched on.
				if (m.MemberType == typeof (object))
				{
					m.DynamicType = true;
				}

				m.IsRequired = customAttr.IsRequired;
			}
		}
	
		/// <summary>
		/// Tags &lt; 1 or autoMembers take propIndex + 1 directly; this pass builds no set of
		/// numbers already in use.
		/// </summary>
		private static void ConfigureProtoMembers (this global::ProtoBuf.Meta.MetaType meta, bool autoMembers, ref int propIndex)
		{
			var members = GetProtoMembers (meta.Type);

			foreach (var member in members)
			{
				var customAttr = member.GetCustomAttribute<ProtoBuf.ProtoMemberAttribute>();
				var m = meta
					.GetFields()
					.FirstOrDefault (i => i.Name == member.Name);

				if (m == null)
				{
					if (autoMembers || customAttr.Tag < 1)
					{
						propIndex += 1;
						m = meta.AddField (propIndex, member.Name);
						Trace.TraceInformation("added {0}.{1} with index {2}", meta.Type.FullName, member.Name, propIndex);
                    }
					else
					{
						m = meta.AddField (customAttr.Tag, member.Name);
						Trace.TraceInformation("added {0}.{1} with index {2}", meta.Type.FullName, member.Name, customAttr.Tag);
					}
				}

				m.AsReference = customAttr.AsReference;
				// DynamicType is on if the attribute asks for it or the property is typed as
				// object.
				m.DynamicType = customAttr.DynamicType || (m.MemberType == typeof(object));
				
				m.DataFormat = customAttr.DataFormat;
				m.IsPacked = customAttr.IsPacked;
				m.IsRequired = customAttr.IsRequired;
			}
		}
	
		/// <summary>
		/// Works like the DataMember pass, using the CustomProtoMember Order, and also copies
		/// DefaultValue onto the field.
		/// </summary>
		private static void ConfigureCustomProtoMembers(this global::ProtoBuf.Meta.MetaType meta, bool autoMembers, ref int propIndex)
		{
			var members = GetCustomProtoMembers(meta.Type);
			// numbers that members give themselves, which no unordered member may take, as none may
			// take the number of a field already added
			var orders = autoMembers ? new int[0] : members.Select(i => i.GetCustomAttribute<CustomProtoMemberAttribute>().Order).ToArray();

			foreach (var member in members)
			{
				var customAttr = member.GetCustomAttribute<CustomProtoMemberAttribute>();
				var m = meta
					.GetFields()
					.FirstOrDefault (i => i.Name == member.Name);

				if (m == null)
				{
					if (autoMembers || customAttr.Order < 1)
					{
						var taken = meta.GetFields().Select(i => i.FieldNumber).Concat(orders).ToArray();
						do propIndex += 1; while (taken.Contains(propIndex));
						m = meta.AddField (propIndex, member.Name);
						Trace.TraceInformation("added {0}.{1} with index {2}", meta.Type.FullName, member.Name, propIndex);
					}
					else
					{
						m = meta.AddField (customAttr.Order, member.Name);
						Trace.TraceInformation("added {0}.{1} with index {2}", meta.Type.FullName, member.Name, customAttr.Order);
					}
				}

				m.IsRequired = customAttr.IsRequired;
				m.DefaultValue = customAttr.DefaultValue;
				if (m.MemberType == typeof (object))
				{
					m.DynamicType = true;
				}
			}
		}
	
		private static Type[] GetContractCandidates(this IEnumerable<Assembly> assemblies)
		{
			// Distinct on the assemblies stops this class's assembly from being scanned twice if
			// the caller passed it too. Assembly.GetTypes can throw when a type fails to load, and
			// that exception reaches Configure's handler.
			return assemblies.Distinct().SelectMany(i => i.GetTypes()).Distinct()
				.Where (i => 
                    (i.GetCustomAttribute<DataContractAttribute>() != null) ||
                    (i.GetCustomAttribute<ProtoBuf.ProtoContractAttribute>() != null) ||
                    (i.GetCustomAttribute<CustomProtoContractAttribute>() != null))
				.ToArray();
		}

		/// <summary>
		/// Like GetContractCandidates but keeps only DataContract types.
		/// </summary>
		private static Type[] GetDataContracts(this IEnumerable<Assembly> assemblies)
		{
			return assemblies.Distinct().SelectMany(i => i.GetTypes()).Distinct()
				.Where (i => i.GetCustomAttribute<DataContractAttribute>() != null)
				.ToArray();
		}

		private static void PrepareSerializer(this Type targetType)
		{
			// Looks up a public static generic method named PrepareSerializer on Serializer,
			// closes it over targetType and invokes it with no arguments.
			var method = typeof (Serializer).GetMethod("PrepareSerializer", BindingFlags.Static| BindingFlags.Public );
			method.MakeGenericMethod(targetType).Invoke(null, null);
		}

		/// <summary>
		/// Ordering by Order and then Name makes field numbering repeatable between runs for the
		/// same set of types.
		/// </summary>
		private static PropertyInfo[] GetDataMembers (this Type type)
		{
			return 
				type
					.GetProperties (PublicDeclaredProperties)
					.Where (
						p => p.GetCustomAttribute<DataMemberAttribute>() != null 
							 && p.GetCustomAttribute<ProtoBuf.ProtoMemberAttribute>() == null 
							 && p.GetCustomAttribute<CustomProtoMemberAttribute>() == null 
							 && p.CanRead
							 && p.CanWrite
					)
					.OrderBy (p => p.GetCustomAttribute<DataMemberAttribute>().Order)
					.ThenBy (p => p.Name)
					.ToArray();
		}

		/// <summary>
		/// Ordered by Tag then Name, so automatically numbered members receive their numbers in
		/// that order.
		/// </summary>
		private static PropertyInfo[] GetProtoMembers (this Type type)
		{
			return 
				type
					.GetProperties (AllDeclaredProperties)
					.Where (
						p => p.GetCustomAttribute<ProtoBuf.ProtoMemberAttribute>() != null 
                            && p.GetCustomAttribute<CustomProtoMemberAttribute>() == null 
							&& p.CanRead
							&& p.CanWrite
					)
					.OrderBy (p => p.GetCustomAttribute<ProtoBuf.ProtoMemberAttribute>().Tag)
					.ThenBy (p => p.Name)
					.ToArray();
		}
	
		/// <summary>
		/// Any CustomProtoMember property is taken here even if it also carries DataMember or
		/// ProtoMember; the other getters leave such properties out.
		/// </summary>
		private static PropertyInfo[] GetCustomProtoMembers (this Type type)
		{
			return 
				type
					.GetProperties (AllDeclaredProperties)
					.Where (
						p => p.GetCustomAttribute<CustomProtoMemberAttribute>() != null 
							&& p.CanRead
							&& p.CanWrite
					)
					.OrderBy (p => p.GetCustomAttribute<CustomProtoMemberAttribute>().Order)
					.ThenBy (p => p.Name)
					.ToArray();
		}
	}
	// ReSharper restore InconsistentNaming
}
