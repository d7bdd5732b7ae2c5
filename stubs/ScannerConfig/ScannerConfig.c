/* Stand-in for the native scanner-driver set-up library ScannerConfig.dll, which part 019
 * (ScannerConfigUtil) calls. It keeps each configuration it is given as a line in a store
 * file (setting SCANNERCONFIG_STORE, default $HOME/.ScannerConfig), reports it on stderr,
 * and answers ScannerConfig_VRSRunning from the setting SCANNERCONFIG_VRS_RUNNING. */
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define QC_LATER_SOURCE "QC Later"

static const char *store_path(void)
{
	static char path[4096];
	const char *p = getenv("SCANNERCONFIG_STORE");
	if (p && *p)
		return p;
	p = getenv("HOME");
	snprintf(path, sizeof path, "%s/.ScannerConfig", p ? p : ".");
	return path;
}

/* Appends one line to the store; returns 0, or the system error number. */
static int keep(const char *line)
{
	FILE *f = fopen(store_path(), "a");
	if (!f)
		return errno ? errno : -1;
	fprintf(f, "%s\n", line);
	fclose(f);
	fprintf(stderr, "ScannerConfig: %s\n", line);
	return 0;
}

int ScannerConfig_ConfigScanner(const char *scannerName, const char *driverName, int icDefault, int warnDriverNotInstalled)
{
	char line[8192];
	if (!scannerName || !*scannerName)
		return 87; /* invalid parameter: no scanner named */
	snprintf(line, sizeof line, "ConfigScanner\t%s\t%s\ticDefault=%d\twarnDriverNotInstalled=%d",
		scannerName, driverName ? driverName : "", icDefault, warnDriverNotInstalled);
	return keep(line);
}

/* Creates the "QC later" source once; creating it again leaves the one there. */
int ScannerConfig_CreateQCLaterSource(void)
{
	char line[512];
	const char *source = "Source\t" QC_LATER_SOURCE;
	FILE *f = fopen(store_path(), "r");
	if (f) {
		while (fgets(line, sizeof line, f)) {
			line[strcspn(line, "\n")] = 0;
			if (strcmp(line, source) == 0) {
				fclose(f);
				fprintf(stderr, "ScannerConfig: %s (already there)\n", source);
				return 0;
			}
		}
		fclose(f);
	}
	return keep(source);
}

int ScannerConfig_VRSRunning(void)
{
	const char *v = getenv("SCANNERCONFIG_VRS_RUNNING");
	return v && *v && strcmp(v, "0") != 0 ? 1 : 0;
}
