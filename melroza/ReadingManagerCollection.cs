/*
 * Maps channel numbers to reading managers and answers whether a channel has one. The constructor
 * fills a fixed table of eight slots. The indexer and IsSupporterd check a channel against that
 * table, while the named properties read fixed slots directly.
 */
using System;
using SelmeVia;


namespace melroza
{
    /// <include file='Specification.xml' path='Alreno_Specification/ReadingManagerCollection/Class()'/>
    public class ReadingManagerCollection
    {
        /// <summary>
        /// Message used by the indexer's ArgumentException, which appends the rejected channel
        /// number to it.
        /// </summary>
        private static string rsChannelIsNotSupported
        {
            get { return "Channel is not supported."; }
        }

        /// <include file='Specification.xml' path='Alreno_Specification/ReadingManagerCollection/Field()'/>
        private ReadingManager[] managers;

        /// <include file='Specification.xml' path='Alreno_Specification/ReadingManagerCollection/Constructor()'/>
        public ReadingManagerCollection()
        {
            // The array index is the channel number, so the slot order below is the channel
            // assignment. Slot 6 stays null, so IsSupporterd(6) returns false and the indexer
            // rejects channel 6.
            managers = new ReadingManager[8];
            for (int i = 0; i < managers.Length; i++)
                managers[i] = null;

            managers[0] = new ReadingManagerManual();
            managers[1] = new ReadingManagerMBus();
            managers[2] = new ReadingManagerScout();
            managers[3] = new ReadingManagerFlag();
            managers[4] = new ReadingManagerAlreno();
            managers[5] = new ReadingManagerRamar();
            managers[6] = null;
            managers[7] = new ReadingManagerAlrenoRF();
        }

        /// <include file='Specification.xml' path='Alreno_Specification/ReadingManagerCollection/Item/Property()'/>
        /// <exception cref="System.ArgumentException">Raised if an invalid channel is specified.</exception>
        public ReadingManager this[short i]
        {
            // Calls IsSupporterd before indexing, so an out-of-range or empty channel raises
            // ArgumentException rather than IndexOutOfRangeException or returning null. For
            // example, channel 6 gives "Channel is not supported. (6).".
            get
            {
                if (IsSupporterd(i) == false)
                    throw new ArgumentException(rsChannelIsNotSupported + " (" + i.ToString() + ").");

                return managers[i];
            }
        }

        /// <include file='Specification.xml' path='Alreno_Specification/ReadingManagerCollection/IsSupporterd/Method()'/>
        public bool IsSupporterd(short i)
        {
            // Checks the range first so the null test that follows never indexes outside the eight
            // slots; negative channels are rejected here as well.
            if (i < 0 || i >= managers.Length)
                return false;

            if (managers[i] == null)
                return false;

            return true;
        }

        /// <include file='Specification.xml' path='Alreno_Specification/ReadingManagerCollection/Manual/Property()'/>
        public ReadingManagerManual Manual
        {
            // The named properties skip IsSupporterd and read their slot directly. The 'as' cast
            // yields null if the slot holds a different manager type.
            get { return managers[0] as ReadingManagerManual; }
        }

        /// <include file='Specification.xml' path='Alreno_Specification/ReadingManagerCollection/MBus/Property()'/>
        public ReadingManagerMBus MBus
        {
            get { return managers[1] as ReadingManagerMBus; }
        }

        /// <include file='Specification.xml' path='Alreno_Specification/ReadingManagerCollection/Scout/Property()'/>
        public ReadingManagerScout Scout
        {
            get { return managers[2] as ReadingManagerScout; }
        }

        /// <include file='Specification.xml' path='Alreno_Specification/ReadingManagerCollection/Flag/Property()'/>
        public ReadingManagerFlag Flag
        {
            get { return managers[3] as ReadingManagerFlag; }
        }

        /// <include file='Specification.xml' path='Alreno_Specification/ReadingManagerCollection/Ramar/Property()'/>
        public ReadingManagerRamar Ramar
        {
            get { return managers[5] as ReadingManagerRamar; }
        }

        /// <include file='Specification.xml' path='Alreno_Specification/ReadingManagerCollection/AlrenoRF/Property()'/>
        public ReadingManagerAlrenoRF AlrenoRF
        {
            get { return managers[7] as ReadingManagerAlrenoRF; }
        }
    }
}
