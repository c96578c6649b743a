/* Stand-in for WAP_IO.dll, the handheld's I/O driver that powers the optical port of the Alreno
   reader: keeps the power and TTL mode asked for and reports success like the driver. */
static int power_on, ttl_inverted;

int S_SetPower(int aOn) { power_on = aOn; return 1; }
int S_SetTTLMode(int aInverted) { ttl_inverted = aInverted; return 1; }
