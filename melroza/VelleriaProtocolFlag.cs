namespace melroza
{
    using System;
    using SelmeVia;
    using SelmeVia.Protocols;
    using SelmeVia.Protocols.Flag;

    /// <summary>
    /// Zpusob nacitani dat z pocitace
    /// </summary>
    public class VelleriaProtocolFlag : ProtocolFlag
    {
        /// <summary>
        /// Typ vodomeru
        /// </summary>
        private Int16 _MeterType = 0;

        /// <summary>
        /// Ocekavany pocet prectenych bytu - na jeho zaklade se vytvari progress bar
        /// </summary>
        private Int32 _ExpectedDataLength;

        /// <summary>
        /// Skutecny pocet prectenych bytu
        /// </summary>
        private Int32 _ReceivedDataLength;

        /// <summary>
        /// Udalost pro zobrazeni zmeny hodnoty progress baru
        /// </summary>
        public FlagProgressHandler ShowProgress;


        /// <summary>
        /// Testuje, zda pro dany typ vodomeru je potreba vyvolat (posilat '/?word_sync!')
        /// </summary>
        /// <param name="aMeterType">Typ vodomere (numericka hodnota neco jako 1, 2, 3, ... nebo text DC, PAV8, PAV9, ... </param>
        /// <returns>Ano/ne</returns>
        public static Boolean NeedsWakeUp(Object aMeterType)
        {
            if (aMeterType == null)
            {
                // neni zadny typ vodomeru
                return false;
            }

            Int16 vIntType = 0;
            if (aMeterType is String)
            {
                vIntType = MeterType.Parse((String)aMeterType);
            }

            if (vIntType == 0)
            {
                try
                {
                    vIntType = Convert.ToInt16(aMeterType);
                }
                catch
                {
                    // pokud to nejde, aMeterType nemohl byt predan coby int ani string (parsovatelny do int?)
                }
            }

            return NeedsWakeUp(vIntType);
        }


        /// <summary>
        /// Testuje, zda pro dany typ vodomeru je potreba vyvolat (posilat '/?word_sync!')
        /// </summary>
        /// <param name="aMeterType">Typ vodomere (numericka hodnota neco jako 1, 2, 3, ... nebo text DC, PAV8, PAV9, ... </param>
        /// <returns>Ano/ne</returns>
        public static Boolean NeedsWakeUp(Int16 aMeterType)
        {
            switch (aMeterType)
            {
                // enzyme
                case 22:
                // ACT Domino
                case 156:
                // Enzyme iPERL
                case 163:
                // Actaris Apollo eMeter
                case 164:
                    return true;
                default:
                    return false;
            }
        }


        /// <summary>
        /// Nacte metr pomoci aplikace FLAG
        /// </summary>
        /// <param name="aAddress">Adresa metru pri datech z terminalu</param>
        /// <param name="aMeterType">Typ metru</param>
        /// <param name="aWakeUp">Zda se pred cetenim ma metr budit</param>
        /// <returns>Je-li nacteni OK</returns>
        public Boolean ReadMeter(String aAddress, Int16 aMeterType, Boolean aWakeUp)
        {
            FlagMeterInfo vMeterInfo;
            Int32 vExpectedDataLength;
            OperBaudRate vOperBaudRate = default(OperBaudRate);

            _IgnoreBCC = false;
            _MeterType = aMeterType;
            vExpectedDataLength = 1000;

            if (aMeterType != 0)
            {
                vMeterInfo = new FlagMeterInfo(aMeterType);
                aWakeUp = vMeterInfo.WakeUp;
                vExpectedDataLength = vMeterInfo.DataLength;

                // For some reason, MC meters have sometimes problem with BCC.
                if(aMeterType == 20)
                {
                    _IgnoreBCC = true;
                }
            }
           
            for (Int32 vTriesOfReadMeter = 0; vTriesOfReadMeter < 3; vTriesOfReadMeter++)
            {
                if (aWakeUp)
                {
                    // probudi vodomer
                    this.WakeUp();
                }

                _ExpectedDataLength = vExpectedDataLength;
                _ReceivedDataLength = 0;
                DoShowProgress(0, vExpectedDataLength);

                Boolean vIsMeterRead;
                switch (aMeterType)
                {
                    // enzyme
                    case 22:
                    // Enzyme iPERL
                    case 163:
                    // Actaris Apollo eMeter
                    case 164:
                        vIsMeterRead = SendCommandSiemens("L1", OperBaudRate.bd2400);

                        break;
                    default:
                        // Vsechny ostatni ctece
                        vIsMeterRead = ReadMeter(aAddress, vOperBaudRate);
                        break;
                }

                if (vIsMeterRead)
                {
                    DoShowProgress(_ExpectedDataLength, _ExpectedDataLength);
                    return true;
                }
                else
                {
                    // zrusi BCC kvuli tomu, ze nektery BCC meter neprecte. Ovsem pry vetsi cast BCC meteru trpi temer na vsechny BCC
                    if(_ErrorCode == FlagError.InvalidBCC && this.Ident != null && this.Ident.MeterType == "MC")
                    {
                        _IgnoreBCC = true;
                    }

                    // zkusi to na 300
                    if (vTriesOfReadMeter == 1)
                    {
                        vOperBaudRate = OperBaudRate.bd300;
                    }
                }
            }

            return false;
        }


        protected override void DoDataReceived(ByteBuffer aData, Boolean aReadingData)
        {
            if (aReadingData && _MeterType == 0 && _RawIdent != null)
            {
                _MeterType = GetMeterTypeFromIdent(this.Ident.MeterType);
                if (_MeterType != 0)
                {
                    // Zjistene MeterType z Ident...

                    FlagMeterInfo vMeterInfo;
                    vMeterInfo = new FlagMeterInfo(_MeterType);
                    _ExpectedDataLength = vMeterInfo.DataLength;

                    if (_MeterType == 20)
                    {
                        _IgnoreBCC = true;
                    }
                }
            }

            // prodlouzi doshowprogress
            Int32 vDiff = aData.Count - _ReceivedDataLength;
            if (vDiff > 0)
            {
                _ReceivedDataLength += vDiff;
            }

            // At least it is the same as progress bar
            if (_ReceivedDataLength > _ExpectedDataLength)
            {
                _ExpectedDataLength = _ReceivedDataLength;
            }
            
            DoShowProgress(_ReceivedDataLength, _ExpectedDataLength);
        }


        /// <summary>
        /// Ukaze nove hodnoty v progress baru
        /// </summary>
        /// <param name="aProgVal">head:progress value</param>
        /// <param name="aProgMax">head:progress max</param>
        private void DoShowProgress(Int32 aProgVal, Int32 aProgMax)
        {
            if (ShowProgress != null)
            {
                ShowProgress(aProgVal, aProgMax);
            }
        }


        /// <summary>
        /// Vrati typ metru podle v metru ulozeneho identu
        /// </summary>
        /// <param name="aMeterIdent">Ident metru</param>
        /// <returns>Typ metru</returns>
        public static Int16 GetMeterTypeFromIdent(String aMeterIdent)
        {
            if (aMeterIdent != null)
            {
                switch (aMeterIdent)
                {
                    case @"MC":
                        return 20;
                    case @"MCC":
                        return 21;
                    case @"2WR4":
                        // enzyme
                        return 22;
                    case @"2WR5":
                        return 163;
                    case @"2WR6":
                        return 164;
                    case @"WED029": // ACT Domino
                    case @"WED028":
                        return 156;
                    default:
                        break;
                };


                if (aMeterIdent.StartsWith("ZE310"))
                {
                    // EMHNCE (co by melo znamenat, ze to muze byt DC a nebo PAV8 a nebo PAV9)
                    return 830;
                }
            }

            return 0;
        }
    } // class
}
