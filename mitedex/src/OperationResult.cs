/*
 * Carries the outcome of a data request: counts of inserted, updated and deleted rows, an insert
 * ID and a state text. Values are set only through the constructors and are read through get-only
 * properties, so a result cannot change after it is built.
 */
using System;
namespace mitedex
{
    public class OperationResult
    {
        // attributes
        #region Attributes
        private int rowsinserted = 0;
        private int rowsupdated = 0;
        private int rowsdeleted = 0;
        /// <summary>
        /// Starts at 0 rather than null, so the parameterless and three-argument constructors both
        /// report InsertID 0; only the five-argument constructor can make it null.
        /// </summary>
        private Nullable<ulong> insertid = 0;
        private string operationstate;
        #endregion
        // properties
        #region Properties
        public int RowsInserted
        {
            get
            {
                return this.rowsinserted;
            }
        }

        public int RowsUpdated
        {
            get
            {
                return this.rowsupdated;
            }
        }

        public int RowsDeleted
        {
            get
            {
                return this.rowsdeleted;
            }
        }

        public UInt64? InsertID
        {
            get
            {
                return this.insertid;
            }
        }
        public string OperationState
        {
            get
            {
                return this.operationstate;
            }
        }
        #endregion
        // methods
        #region Constructors
        public OperationResult()
        {
        }

        /// <summary>
        /// Leaves OperationState null and InsertID at 0.
        /// </summary>
        public OperationResult(int RowsInserted, int RowsUpdated, int RowsDeleted)
        {
            this.rowsinserted = RowsInserted;
            this.rowsupdated = RowsUpdated;
            this.rowsdeleted = RowsDeleted;
        }

        public OperationResult(int RowsInserted, int RowsUpdated, int RowsDeleted, Nullable<ulong> InsertID, string OperationState)
        {
            this.rowsinserted = RowsInserted;
            this.rowsupdated = RowsUpdated;
            this.rowsdeleted = RowsDeleted;
            this.insertid = InsertID;
            this.operationstate = OperationState;
        }
        #endregion
    }
}
