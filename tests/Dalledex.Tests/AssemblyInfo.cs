using Xunit;

// The engine stand-in is one process-wide world: tests that drive it run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
