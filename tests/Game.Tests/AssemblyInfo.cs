// The game keeps its state in statics and the engine stand-in runs one scene at a time: tests run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
