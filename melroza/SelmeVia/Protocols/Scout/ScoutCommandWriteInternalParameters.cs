/*
 * Builds the outgoing frame for a write-internal-parameters command: the constructors fill a
 * parameter list, and each read of AsByteBuffer rebuilds the frame from that list. The frame keeps
 * the first two bytes set up by the base command, writes the parameter count at index 1, and then
 * appends the bytes of each parameter in list order.
 */
using System.Collections.Generic;

namespace SelmeVia.Protocols.Scout
{
    public class ScoutCommandWriteInternalParameters : ScoutCommand
    {
        #region constants

        const int OFFSET_PARAM_COUNT = 1;
        const int OFFSET_PARAMS = 2;

        #endregion constants

        #region Properties

        public ScoutInternalParameterList Parameters
        {
            get { return _Parameters; }
        }


		/// <summary>
		/// Retourne la trame complète d'envoi de la commande sous forme de tableau d'octet
		/// </summary>
		/// <returns>Tableau d'octets représentant la trame complète d'envoi de la commande</returns>
        public override ByteBuffer AsByteBuffer
        {
            // The buffer is trimmed first so that repeated reads give the same frame instead of
            // appending the parameters a second time. The count is cast to byte, so in an
            // unchecked context 256 parameters would write 0.
            get
            {
                //Nettoie la liste
                if (_ByteBuffer.Count > OFFSET_PARAMS)
                {
                    _ByteBuffer.RemoveRange(OFFSET_PARAMS, _ByteBuffer.Count - OFFSET_PARAMS);
                }

                //Indique le nombre de paramètres
                _ByteBuffer[OFFSET_PARAM_COUNT] = (byte)_Parameters.Count;

                //Ajoute les paramètres
                for (int lIndex = 0; lIndex < _Parameters.Count; lIndex++)
                {
                    //Ajoute le paramètre
                    _ByteBuffer.Add(_Parameters[lIndex].AsBytes);
                }

                return _ByteBuffer;
            }
        }
        #endregion Properties

        private ScoutInternalParameterList _Parameters = new ScoutInternalParameterList();

        /// <summary>
        /// Builder of ScoutCommand
        /// </summary>
		public ScoutCommandWriteInternalParameters()
			: base(ScoutCommand.APPLCMD.WRITE_INTERNAL_PARAMETERS, 2)
		{
        }

        public ScoutCommandWriteInternalParameters(ScoutInternalParameterID aParamID, object aParamValue)
            : base(ScoutCommand.APPLCMD.WRITE_INTERNAL_PARAMETERS, 2)
        {
            _Parameters.Add(new ScoutInternalParameter(aParamID, aParamValue));
        }

        public ScoutCommandWriteInternalParameters(ScoutInternalParameter[] aParams)
            : base(ScoutCommand.APPLCMD.WRITE_INTERNAL_PARAMETERS, 2)
        {
            _Parameters.AddRange(aParams);
        }

        public ScoutCommandWriteInternalParameters(ScoutInternalParameter[] aParams, int aParamCount)
            : base(ScoutCommand.APPLCMD.WRITE_INTERNAL_PARAMETERS, 2)
        {
            // Only the first aParamCount entries are taken, so a larger array can be passed along
            // with the length actually used. A count of zero or less adds nothing, and a count
            // above aParams.Length throws IndexOutOfRangeException.
            for (int lIndex = 0; lIndex < aParamCount; lIndex++)
            {
                _Parameters.Add(aParams[lIndex]);
            }
        }
    }
}
