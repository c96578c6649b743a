/*
 * Result codes for SIRT operations: zero is success, and each failure has its own negative value
 * from -1 to -11.
 */
namespace SelmeVia.Protocols.AlrenoRF
{
	public enum SIRTError
	{
		no_error				=  0,
		wrong_sirt_type			= -1,
		wrong_p12_checksum		= -2,
		no_measurement			= -3,
		cannot_open_device		= -7,		
		device_error			= -4,
		channel_busy			= -5,
		card_in_use				= -6,	
		buffer_overflow			= -8,

		modem_connection_failed	= -9,
		modem_network_congested	= -10,
		modem_system_busy		= -11,
	}
	

}
