/*
 * Stand-in on Linux for the Windows Kernel32.dll performance counter that BMX.Stopwatch reads:
 * the monotonic clock in nanoseconds, so the frequency is 1,000,000,000 counts per second.
 */
#include <time.h>

int QueryPerformanceCounter(long long *compte)
{
	struct timespec t;

	clock_gettime(CLOCK_MONOTONIC, &t);
	*compte = (long long)t.tv_sec * 1000000000LL + t.tv_nsec;
	return 1;
}

int QueryPerformanceFrequency(long long *frequence)
{
	*frequence = 1000000000LL;
	return 1;
}
