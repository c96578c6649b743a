namespace melroza
{
    using System;
    using SelmeVia.Protocols.Flag;

    /// <summary>
    /// Informace o FLAG vodomeru
    /// </summary>
    public class FlagMeterInfo
    {
        /// <summary>
        /// Je nebo neni potreba budit vodomer pred cetenim
        /// </summary>
        private Boolean _WakeUp;

        /// <summary>
        /// Registr, kde je ulozen identifikacni string vodomeru
        /// </summary>
        private String _RegMeterID;

        /// <summary>
        /// Registr, kde je ulozen hlavni stav vodomeru
        /// </summary>
        private String _RegMainCounter;

        /// <summary>
        /// Delka prijimanych dat v bytech
        /// </summary>
        private Int32 _DataLength;

        /// <summary>
        /// Je nebo neni potreba budit vodomer pred cetenim
        /// </summary>
        public Boolean WakeUp { get { return _WakeUp; } }

        /// <summary>
        /// Registr, kde je ulozen identifikacni string vodomeru
        /// </summary>
        public String RegMeterID { get { return _RegMeterID; } }

        /// <summary>
        /// Registr, kde je ulozen hlavni stav vodomeru
        /// </summary>
        public String RegMainCounter { get { return _RegMainCounter; } }

        /// <summary>
        /// Delka prijimanych dat v bytech
        /// </summary>
        public Int32 DataLength { get { return _DataLength; } }


        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="aMeterType">Typ vodomeru</param>
        public FlagMeterInfo(Int16 aMeterType)
        {
            switch (aMeterType)
            {
                case 20:                                    // Milochlum  a MCC
                case 21:                                    // Milochlum cipkovy
                    this._WakeUp = false;
                    this._RegMeterID = "0.0";
                    this._RegMainCounter = "6.8";
                    this._DataLength = 80;
                    break;

                case 22:                                    // enzyme
                    this._WakeUp = true;
                    this._RegMeterID = "9.20";
                    this._RegMainCounter = "6.8";
                    this._DataLength = 2000;            
                    break;

                case 163:                                   // Enzyme iPERL
                case 164:                                   // Actaris Apollo eMeter
                    this._WakeUp = true;
                    this._RegMeterID = "9.20";
                    this._RegMainCounter = "6.8";
                    this._DataLength = 10500;
                    break;

                case 156:                                   // ACT Domino
                    this._WakeUp = true;
                    this._RegMeterID = "0.0";
                    this._RegMainCounter = "6.8";
                    this._DataLength = 2000;
                    break;

                case 830:                                   // (DALSI, p5, polaris)
                    this._WakeUp = false;
                    this._RegMeterID = "C.1.0";
                    this._RegMainCounter = "1.8.0";
                    this._DataLength = 1200;
                    break;


                default:                                    // Take worst decision
                    this._WakeUp = false;
                    this._RegMeterID = "";
                    this._RegMainCounter = "";
                    this._DataLength = 1000;

                    break;
            } // switch
        } // constructor
    }        
}
