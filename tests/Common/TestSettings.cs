// Tests share the process's current directory (DeviceLine) and the serial ports: run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
