// The web part tests share one served site and its licence file, and the installer tests its log.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
