// Several parts log through LoggerManager's static log4net loggers, and the P022 tests read what
// was logged: the test classes run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
