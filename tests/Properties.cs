// Trinity keeps its random target in a static field, and the play tests share port 54321 and the console.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
