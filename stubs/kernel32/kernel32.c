/* Stand-in for kernel32.dll, which Linux does not have: only the two functions that
 * Numerics.MathUtilities calls, with the Windows signatures. src/App.config maps kernel32.dll
 * to this library under Mono. The counter is the monotonic clock in ticks of 100 ns, so the
 * frequency is 10,000,000 per second. */
#include <time.h>

short QueryPerformanceCounter(long long *count)
{
    struct timespec now;
    clock_gettime(CLOCK_MONOTONIC, &now);
    *count = (long long)now.tv_sec * 10000000LL + now.tv_nsec / 100;
    return 1;
}

short QueryPerformanceFrequency(long long *frequency)
{
    *frequency = 10000000LL;
    return 1;
}
