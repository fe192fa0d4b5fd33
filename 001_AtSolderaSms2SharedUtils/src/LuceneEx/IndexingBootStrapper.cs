/*
 * Registers the sort and criterion class hierarchies with protobuf-net's default runtime model, so
 * fields typed as a base class serialize and deserialize as the right subclass. Boot must run
 * before such data is written or read.
 */
using ProtoBuf.Meta;

namespace At.Soldera.Sms2.Shared.Utils.LuceneEx
{
    /// <summary>
    /// setup the serialization requirements
    /// </summary>
    public static class IndexingBootStrapper
    {
        #region Methods

        public static void Boot()
        {
            ConfigureProto();
        }

        private static void ConfigureProto()
        {
            // Each number is the field tag that marks a subclass in the stream, grouped by level:
            // 100s for sorts, 200s for CriterionBase, 300s for leaves and 400s for junctions.
            // Changing one breaks reading data written with the old tag.
            RuntimeTypeModel.Default.Add(typeof (SortBase), true)
                .AddSubType(100, typeof (SortAscending))
                .AddSubType(110, typeof (SortDescending));

            RuntimeTypeModel.Default.Add(typeof (CriterionBase), true)
                .AddSubType(200, typeof (Filter))
                .AddSubType(210, typeof (FilterCriterion))
                .AddSubType(220, typeof (JunctionCriterion));

            RuntimeTypeModel.Default.Add(typeof (FilterCriterion), true)
                .AddSubType(300, typeof (ExactCriterion))
                .AddSubType(310, typeof (ContainsCriterion))
                .AddSubType(320, typeof (StartsWithCriterion))
                .AddSubType(330, typeof (EndsWithCriterion))
                .AddSubType(340, typeof (WildcardCriterion))
                .AddSubType(350, typeof (PhraseCriterion))
                .AddSubType(360, typeof (BetweenCriterion));

            RuntimeTypeModel.Default.Add(typeof (JunctionCriterion), true)
                .AddSubType(400, typeof (ConjunctionCriterion))
                .AddSubType(410, typeof (DisjunctionCriterion));
        }

        #endregion
    }
}
