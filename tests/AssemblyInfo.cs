using Xunit;

// The tests share the D-PDU API stand-in's licence grant and settings: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
