/*
 * Carries the ContraRequestState of a finished background load to subscribers of the wizard's
 * completion event. The constructor sets the state once, and the property exposes it read-only.
 */
using System;

namespace mitedex
{
    public class ContraventionRequestArgs : EventArgs
    {
        #region Field Variables

        private ContraRequestState contraventionrequest;

        #endregion

        #region Properties

        public ContraRequestState RequestState
        {
            get
            {
                return this.contraventionrequest;
            }
        }

        #endregion

        #region Constructor(s)

        public ContraventionRequestArgs( ContraRequestState RequestState )
        {
            this.contraventionrequest = RequestState;
        }

        #endregion
    }
}
