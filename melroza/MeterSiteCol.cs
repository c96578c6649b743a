namespace melroza
{
    public class MeterSiteCol
    {
        public const int ID = 0;
        public const int MAN = 1;
        public const int COUNTER = 2;
        public const int MTRID = 3;
        public const int FABNO = 4;
        public const int CHANNEL = 5;
        public const int MTRCNF = 6;
        public const int DT = 7;
        public const int VALUE = 8;
        public const int UNIT = 9;
        public const int SITEID = 10;
        public const int CSTNAME = 11;
        public const int CSTNO = 12;
        public const int STREET = 13;
        public const int STREETNO1 = 14;
        public const int STREETNO2 = 15;
        public const int LOCATION = 16;
        public const int SITERMK = 17;
        public const int ADC = 18;
        public const int ADC_DEV = 19;
        public const int SEQ = 20;
        public const int GPS = 21;
        public const int POINT = 22; //read point : created from mtrid "-" sitermk
        public const int POINTSEQ = 23;
        public const int POINTGPS = 24;
        public const int SITENO = 25;
        public const int IDrdt = 26; //ID + "_" + CYCLE_KEY
        public const int STATUS = 27; //S,C,L,0,E
     /********
     * -------------------------
     * TELEREADING
     * -------------------------
     *  R =RE-READ
     *                0x20 High bit : Channel #1 Active
     *                0x10 High bit : Channel #1 Active

     *                0x80 Low bit : Unit Battery Low
     *                0x40 Low bit : Unit Fraud & Tamper
     *                0x20 Low bit : Unit Tamper
     *                0x10 Low bit : Unit Broken
     *                0x08 Low bit : Unit No Response
     *                0x04 Low bit : Unit Dis-Connected
     *                
                Level Conection 
                0x10 Medium/Low : Active 
                0x20 Medium : Active
          ***********/
        public const int RE_MAN = 28;
        public const int RE_COUNTER = 29;
        public const int RE_MTRID = 30;
        public const int RE_FABNO = 31;
        public const int MANUAL = 32; //R2, Manual Entry
        public const int RE_MTRCNF = 33;
        public const int RE_DT = 34;
        public const int RE_VALUE = 35;
        public const int RE_UNIT = 36;
        public const int RDRID = 37; //Reader ID ,Code_SiteID_Shift_Seq
        public const int TEMPLATE = 38; // Template XX_1_060812_235959
        public const int EVENT = 39;
       public const int READOUT = 40;
       public const int LOG = 41;//Log LIST , seperate by  ;
       public const int POINTINDEX = 42;
       
    }
}
