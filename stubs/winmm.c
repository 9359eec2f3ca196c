/*
 * Stand-in on Linux for the Windows WinMM.dll: PlaySound(data, hMod, flags), as Form1.StartDepart
 * calls it with SND_MEMORY, so data is a whole WAV file in memory. There is no sound device here,
 * so it plays nothing: it reads the sound's length from the RIFF header and, without SND_ASYNC,
 * returns only once that length has passed, as the real call does.
 */
#include <stdio.h>
#include <string.h>
#include <time.h>

#define SND_ASYNC 0x0001

static unsigned long lit32(const unsigned char *p)
{
	return p[0] | p[1] << 8 | p[2] << 16 | (unsigned long)p[3] << 24;
}

int PlaySound(const unsigned char *data, void *hMod, unsigned int flags)
{
	unsigned long fin, pos = 12, taille, octetsParSeconde = 0, donnees = 0, ms;
	struct timespec attente;

	if (data == NULL || memcmp(data, "RIFF", 4) != 0 || memcmp(data + 8, "WAVE", 4) != 0)
		return 0;
	fin = lit32(data + 4) + 8;
	while (pos + 8 <= fin && donnees == 0)
	{
		taille = lit32(data + pos + 4);
		if (memcmp(data + pos, "fmt ", 4) == 0)
			octetsParSeconde = lit32(data + pos + 16);
		else if (memcmp(data + pos, "data", 4) == 0)
			donnees = taille;
		pos += 8 + taille + (taille & 1);
	}
	if (octetsParSeconde == 0)
		return 0;
	ms = (unsigned long)((unsigned long long)donnees * 1000 / octetsParSeconde);
	fprintf(stderr, "PlaySound: %lu ms, %s\n", ms, (flags & SND_ASYNC) ? "async" : "sync");
	if (!(flags & SND_ASYNC))
	{
		attente.tv_sec = ms / 1000;
		attente.tv_nsec = (long)(ms % 1000) * 1000000L;
		nanosleep(&attente, NULL);
	}
	return 1;
}
