// Forms share one message loop and Application.OpenForms: the tests run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
