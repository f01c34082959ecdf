// The engine stand-in keeps one static world: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
