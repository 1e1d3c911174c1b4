// The game's state is static (GlobalParam, PlayerPrefs, live objects): no parallel runs.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
