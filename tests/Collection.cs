using Xunit;

/// <summary>The game runs on one engine stand-in per process: its tests run one at a time.</summary>
[CollectionDefinition("game", DisableParallelization = true)]
public class GameCollection { }
