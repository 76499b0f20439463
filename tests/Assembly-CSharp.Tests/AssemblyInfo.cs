using Xunit;

// The game keeps its state in statics (singletons, the engine's scene): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
