// Tests share process-wide settings (serialization, Lucene boot), so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
