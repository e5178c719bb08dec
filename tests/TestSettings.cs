using Xunit;

// The tests share the program's static state (GlobalClass) and WinForms; run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
