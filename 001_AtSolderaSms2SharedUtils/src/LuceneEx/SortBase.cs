/*
 * Abstract base for a sort specification that holds a field name and a direction, and leaves
 * concrete subclasses to render that pair as a Lucene or SQL sort fragment. The KnownType
 * attributes let the data contract serializer resolve SortAscending and SortDescending where a
 * member is typed as SortBase.
 */
#region Using Directive
using System;
using System.Runtime.Serialization;
#endregion

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    #region Abstrakte Klasse SortBase
    /// <summary>
    /// Defines Sortieren
    /// <remarks>
    /// <list type="table">
    /// <term>Klassenname</term>
    /// <description>SortBase</description>
    /// </list>
    /// </remarks>
    /// </summary>
    [KnownType(typeof(SortAscending))]
    [KnownType(typeof(SortDescending))]
    [DataContract]
    [Serializable]
    public abstract class SortBase : ISort
    {
        #region Eigenschaften
        /// <summary>
        /// Sortier-Richtung
        /// </summary>
        [DataMember(Order = 1)]
        public SortDirections Direction { get; set; }

        /// <summary>
        /// Feldname
        /// </summary>
        [DataMember(Order = 2)]
        public string Name { get; set; }
        #endregion

        #region Konstruktoren
        /// <summary>
        /// Leaves Name null and Direction at the enum's zero default until they are assigned.
        /// </summary>
        protected SortBase()
        {
        }

        /// <summary>
        /// Sets only the field name, so Direction keeps its default here.
        /// </summary>
        protected SortBase(string name)
        {
            Name = name;
        }
        #endregion

        #region ToString - Methoden
        /// <summary>
        /// Each subclass renders Name and Direction in its own Lucene or SQL syntax.
        /// </summary>
        public abstract string ToLuceneString();

        public abstract string ToSqlString();
        #endregion
    }
    #endregion
}
