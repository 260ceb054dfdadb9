// WinForms tests abort when run in parallel.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
