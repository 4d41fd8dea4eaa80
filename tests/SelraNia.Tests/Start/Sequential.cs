// The tests of the parts set the program's one data folder (the static Data.Utils data path) each
// for itself, so the test classes run one after another, not side by side.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
