/*
 * STAND-IN for Kernel32.dll's console calls, which Linux lacks: CommandLine.Handler calls
 * AttachConsole before it prints. The process already writes to the console it was started from,
 * so both calls only report success. The test build compiles this into Kernel32.dll.so.
 */
int AttachConsole(int processId)
{
    (void) processId;
    return 1;
}

int FreeConsole(void)
{
    return 1;
}
