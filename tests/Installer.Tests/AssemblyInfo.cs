using Xunit;

// The libraries keep process-wide state (usage-log settings, DI containers, the log singleton).
[assembly: CollectionBehavior(DisableTestParallelization = true)]
