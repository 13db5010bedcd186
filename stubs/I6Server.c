/*
 * Stand-in for I6Server, the Inline 6 server process. The program only looks for a running
 * process of this name (AdapterValidationTool.IsI6ServerRunning), so it just waits for ever.
 */
#include <unistd.h>

int main(void)
{
    for (;;)
        pause();
}
