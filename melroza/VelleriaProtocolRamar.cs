/*
 * Adds hand-held reader steps on top of ProtocolRamar, setting the progress action text before
 * each one: a presence check retried up to AttemptCount times followed by setting the customer
 * number, reading one transponder by numeric ID, or sending a read-all command, while ResetReadout
 * clears the cached readout text.
 */
using System.Windows.Forms;
using System.IO.Ports;

using SelmeVia;
using SelmeVia.Protocols.Ramar;

namespace melroza
{
	public class VelleriaProtocolRamar : ProtocolRamar
	{
        public static byte CustomerNumber = 24;

	    private static string rsHandtrackInit
	    {
	        get { return Resources.VelleriaProtocolRamar_HandtrackInit; }
	    }

	    private static string rsReadingAllMeters
	    {
	        get { return Resources.VelleriaProtocolRamar_ReadingAllMeters; }
	    }

	    private static string rsReadingMeter
	    {
	        get { return Resources.VelleriaProtocolRamar_ReadingMeter; }
	    }

	    private int _AttemptCount = 3;

        public int AttemptCount
        {
            get { return _AttemptCount; }
        }

        public bool InitHandTrack()
        {
            FoProgress.ProtocolAction = rsHandtrackInit;
            com.ShowProgress(rsHandtrackInit);

            // The first successful presence check sets CustomerNumber and returns that result;
            // three failures return false without setting it.
            for (int i = 0; i < _AttemptCount; i++)
            {
                if (CheckHandtrackPresence())
                    return SetCustomerNumber(CustomerNumber);
            }

            return false;
        }

        public bool ReadOneMeter(string aTransponderID)
        {
            FoProgress.ProtocolAction = rsReadingMeter;
            return ReadTransponder(int.Parse(aTransponderID));
        }

        public bool ReadAllMeters()
        {
            FoProgress.ProtocolAction = rsReadingAllMeters;
            return SendCommand("I RP D");
        }

        public void ResetReadout()
        {
            _DataAsString = null;
        }
	}
}
