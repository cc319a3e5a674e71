using Xunit;

// The game is full of singletons: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
