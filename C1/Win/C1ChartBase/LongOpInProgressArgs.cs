using System;

namespace C1.Win.C1ChartBase
{
	 /// <summary>
	 /// Class that represents arguments for the <see cref="C1.Win.C1ChartBase.IOnLongOpInProgressProvider.OnLongOpInProgress" /> method
	 /// of <see cref="C1.Win.C1ChartBase.IOnLongOpInProgressProvider" /> interface.
	 /// </summary>
	 public class LongOpInProgressArgs: EventArgs
    {
        /// <summary>
        /// If you can terminate the operation set to true/otherwise false.
        /// </summary>
        public bool CancelIfPossible;

        /// <summary>
        /// The constructor
        /// </summary>
	 	public LongOpInProgressArgs()
	 	{
	 	}

    }
}
