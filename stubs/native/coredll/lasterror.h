/* Stand-in for coredll.dll (Windows CE system calls): the last-error value shared by the
   stand-in's files. coredll_set_last_error is defined in coredll.c, read by its GetLastError. */
#ifndef CORE_LASTERROR_H
#define CORE_LASTERROR_H
void coredll_set_last_error(int aError);
#endif
