/*
 * Stand-in for the Windows INI functions of KERNEL32.DLL that General imports
 * (GetPrivateProfileString, WritePrivateProfileString), for running under Mono on Linux.
 * Preloaded with LD_PRELOAD: Mono sends kernel32 imports to the process's global symbols.
 * Section and key are matched without regard to case, values are trimmed, and '\' in the
 * file name is a path separator, as on Windows.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

static char *unix_path(const char *file)
{
	char *p = strdup(file), *c;
	for (c = p; *c; c++)
		if (*c == '\\')
			*c = '/';
	return p;
}

static char *trim(char *s)
{
	char *e = s + strlen(s);
	while (*s && isspace((unsigned char)*s))
		s++;
	while (e > s && isspace((unsigned char)e[-1]))
		*--e = '\0';
	return s;
}

/* The section's name if line is a section header, else NULL. */
static char *section_of(char *line)
{
	char *s = trim(line), *e;
	if (*s != '[' || !(e = strchr(s, ']')))
		return NULL;
	*e = '\0';
	return trim(s + 1);
}

/* True if line is "key=..." under the given key; *value is then the trimmed value. */
static int key_is(char *line, const char *key, char **value)
{
	char *eq = strchr(line, '=');
	if (!eq)
		return 0;
	*eq = '\0';
	int hit = strcasecmp(trim(line), key) == 0;
	*eq = '=';
	if (hit && value)
		*value = trim(eq + 1);
	return hit;
}

unsigned int GetPrivateProfileString(const char *app, const char *key, const char *def,
	char *ret, unsigned int size, const char *file)
{
	char *path = unix_path(file), line[4096], copy[4096], *value = NULL, *sec;
	char *found = NULL;
	int in = 0;
	FILE *f = fopen(path, "r");
	free(path);
	if (f) {
		while (!found && fgets(line, sizeof line, f)) {
			strcpy(copy, line);
			if ((sec = section_of(copy)))
				in = strcasecmp(sec, app) == 0;
			else if (in && key_is(line, key, &value))
				found = value;
		}
		fclose(f);
	}
	if (!found) {
		strncpy(copy, def ? def : "", sizeof copy - 1);
		copy[sizeof copy - 1] = '\0';
		found = trim(copy);
	}
	if (size == 0)
		return 0;
	size_t n = strlen(found);
	if (n > size - 1) {
		n = size - 1;
		/* do not cut a UTF-8 character in two */
		while (n > 0 && ((unsigned char)found[n] & 0xC0) == 0x80)
			n--;
	}
	memmove(ret, found, n);
	ret[n] = '\0';
	return (unsigned int)n;
}

int WritePrivateProfileString(const char *app, const char *key, const char *str, const char *file)
{
	char *path = unix_path(file), line[4096], copy[4096], *sec;
	char *out = NULL;
	size_t outlen = 0;
	FILE *mem = open_memstream(&out, &outlen), *f = fopen(path, "r");
	int in = 0, done = 0;
	long sec_end = -1;	/* where the found section's last line ends in out */

	if (f) {
		while (fgets(line, sizeof line, f)) {
			strcpy(copy, line);
			if ((sec = section_of(copy))) {
				in = strcasecmp(sec, app) == 0;
			} else if (in && !done && key_is(line, key, NULL)) {
				fprintf(mem, "%s=%s\n", key, str);
				done = 1;
				continue;
			}
			fputs(line, mem);
			if (line[strlen(line) - 1] != '\n')
				fputs("\n", mem);
			if (in && *trim(copy))
				sec_end = ftell(mem);
		}
		fclose(f);
	}
	fflush(mem);
	if (!done && sec_end < 0)
		fprintf(mem, "[%s]\n%s=%s\n", app, key, str);
	fclose(mem);

	f = fopen(path, "w");
	free(path);
	if (!f) {
		free(out);
		return 0;
	}
	if (!done && sec_end >= 0) {
		/* add the key after the section's last line */
		fwrite(out, 1, sec_end, f);
		fprintf(f, "%s=%s\n", key, str);
		fwrite(out + sec_end, 1, outlen - sec_end, f);
	} else {
		fwrite(out, 1, outlen, f);
	}
	free(out);
	return fclose(f) == 0;
}
