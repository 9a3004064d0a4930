/*
 * Puts archive playback on top of an IArchiveBase. Subclasses supply the data stream, the record
 * conversions and the item count. The cursor methods return IItem arrays built by ConvertToItems,
 * together with a MoveResult. The typed methods return T arrays through CheckMoveResult, which
 * throws on error and returns null at archive edges. Both sets of methods move the same archive
 * position, so mixing them moves one shared cursor. Moving by time first maps the time to an
 * archive counter and then moves to that counter.
 */
using System;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Playback;
using DBServerLib;
using System.ServiceModel;
using Ixdalin.VideoSDKs.DVR.DVRProxy.DataContracts;

namespace Ixdalin.DVR.DVRProxyDCOM
{
    internal abstract class PlaybackBase<T> : IPlayback<T>
    {
        private IArchiveBase archiveBase;
        /// <summary>
        /// The base only stores and returns this flag; a subclass that overrides SetKeyItemsOnly
        /// without calling the base leaves the getter unchanged.
        /// </summary>
        private bool keyItemsOnly;

        // It is the sub class' responsibility to provide meaningful implementations.
        public abstract ArchiveDataStreams SelectedDataStreams { get; }
        protected abstract IItem[] ConvertToItems(object records);
        protected abstract T[] Convert(object records);
        protected abstract int GetItemCount();
        protected abstract void SetItemCount(int itemCount);

        internal PlaybackBase(IArchiveBase archiveBase)
        {
            this.archiveBase = archiveBase;
        }

        /// <summary>
        /// A counter of zero means "no counter". If the result is OK but the counter is zero, the
        /// older neighbour is tried first and then the newer one. If both are zero, no move happens
        /// and OK is returned with null records.
        /// </summary>
        private enumMoveResult MoveTo(DateTime timeStamp, out object records)
        {
            records = null;

            ulong timeCounter = 0;
            ulong olderTimeCounter = 0;
            ulong newerTimeCounter = 0;

            enumMoveResult moveResult = this.archiveBase.GetTimeCounter(
                Converter.Convert(timeStamp), out timeCounter, out olderTimeCounter, out newerTimeCounter);

            if (moveResult == enumMoveResult.MoveResult_OK && timeCounter == 0)
            {
                if (olderTimeCounter != 0)
                {
                    timeCounter = olderTimeCounter;
                }
                else if (newerTimeCounter != 0)
                {
                    timeCounter = newerTimeCounter;
                }
            }
            else if (moveResult == enumMoveResult.MoveResult_BeginOfArchive && newerTimeCounter != 0)
            {
                timeCounter = newerTimeCounter;
                moveResult = enumMoveResult.MoveResult_OK;
            }
            else if (moveResult == enumMoveResult.MoveResult_EndOfArchive && olderTimeCounter != 0)
            {
                timeCounter = olderTimeCounter;
                moveResult = enumMoveResult.MoveResult_OK;
            }

            // The archive position changes only here; every other result is returned with records
            // still null.
            if (moveResult == enumMoveResult.MoveResult_OK && timeCounter != 0)
            {
                moveResult = this.archiveBase.MoveTo(timeCounter, out records);
            }

            return moveResult;
        }

        #region IArchiveCursor Member

        public bool KeyItemsOnly
        {
            get
            {
                return this.keyItemsOnly;
            }
            set
            {
                this.SetKeyItemsOnly(value);
            }
        }

        /// <summary>
        /// The requested streams are ignored; the subclass's fixed stream is always returned.
        /// </summary>
        public ArchiveDataStreams SelectDataStreams(ArchiveDataStreams dataStreams)
        {
            // At least DataStreams should be used.
            return this.SelectedDataStreams;
        }

        public bool GetFirstTimeStamp(out DateTime timeStamp)
        {
            // MaxValue here, and MinValue in GetLastTimeStamp, lie outside any real archive range,
            // so the out value cannot be mistaken for a timestamp when the call returns false.
            timeStamp = DateTime.MaxValue;

            ulong firstTimeCounter;
            if (this.archiveBase.GetFirstTimeCounter(out firstTimeCounter) == enumMoveResult.MoveResult_OK)
            {
                timeStamp = Converter.Convert(this.archiveBase.GetTimeStamp(firstTimeCounter));
                return true;
            }

            return false;
        }

        public bool GetLastTimeStamp(out DateTime timeStamp)
        {
            timeStamp = DateTime.MinValue;

            ulong lastTimeCounter;
            if (this.archiveBase.GetLastTimeCounter(out lastTimeCounter) == enumMoveResult.MoveResult_OK)
            {
                timeStamp = Converter.Convert(this.archiveBase.GetTimeStamp(lastTimeCounter));
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Records are converted whatever the result is, so ConvertToItems must accept null.
        /// </summary>
        public MoveResult MoveNext(out IItem[] items)
        {
            object records;
            enumMoveResult result = this.archiveBase.MoveNext(out records);
            items = this.ConvertToItems(records);
            return Converter.Convert(result);
        }

        public MoveResult MovePrevious(out IItem[] items)
        {
            object records;
            enumMoveResult result = this.archiveBase.MovePrevious(out records);
            items = this.ConvertToItems(records);
            return Converter.Convert(result);
        }

        /// <summary>
        /// Unlike MoveNext and MovePrevious, this converts only on OK and otherwise leaves items
        /// null.
        /// </summary>
        public MoveResult MoveTo(DateTime timeStamp, out IItem[] items)
        {
            items = null;
            object records;
            enumMoveResult result = this.MoveTo(timeStamp, out records);
            if (result == enumMoveResult.MoveResult_OK)
            {
                items = this.ConvertToItems(records);
            }
            return Converter.Convert(result);
        }

        protected virtual void SetKeyItemsOnly(bool value)
        {
            this.keyItemsOnly = value;
        }

        #endregion

        #region IArchive<T> Member

        /// <summary>
        /// Maps archive results for the typed methods. Error becomes a FaultException carrying a
        /// DatabaseException, for service callers. OK converts the records. Empty, begin, end and
        /// not-found return null, so null means "nothing here", not failure. Any other value
        /// throws.
        /// </summary>
        private T[] CheckMoveResult(enumMoveResult moveResult, object records)
        {
            switch (moveResult)
            {
                case enumMoveResult.MoveResult_Error:
                    throw new FaultException<Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.DatabaseException>
                        (new Ixdalin.VideoSDKs.DVR.DVRService.DataContracts.DatabaseException());
                case enumMoveResult.MoveResult_OK:
                    return this.Convert(records);
                case enumMoveResult.MoveResult_ArchiveEmpty:
                case enumMoveResult.MoveResult_BeginOfArchive:
                case enumMoveResult.MoveResult_EndOfArchive:
                case enumMoveResult.MoveResult_NotFound:                    
                    return null;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Reads and writes are left entirely to the subclass.
        /// </summary>
        public int ItemCount
        {
            get
            {
                return this.GetItemCount();
            }
            set
            {
                this.SetItemCount(value);
            }
        }

        /// <summary>
        /// MoveFirst and MoveLast exist only among the typed methods; the cursor methods can reach
        /// the archive ends only through MoveTo, MoveNext and MovePrevious.
        /// </summary>
        public T[] MoveFirst()
        {
            object records;
            enumMoveResult moveResult = this.archiveBase.MoveFirst(out records);
            return this.CheckMoveResult(moveResult, records);
        }

        public T[] MoveNext()
        {
            object records;
            enumMoveResult moveResult = this.archiveBase.MoveNext(out records);
            return this.CheckMoveResult(moveResult, records);
        }

        public T[] MoveTo(DateTime timeStamp)
        {
            object records;
            enumMoveResult moveResult = this.MoveTo(timeStamp, out records);
            return this.CheckMoveResult(moveResult, records);
        }

        public T[] MovePrevious()
        {
            object records;
            enumMoveResult moveResult = this.archiveBase.MovePrevious(out records);
            return this.CheckMoveResult(moveResult, records);
        }

        public T[] MoveLast()
        {
            object records;
            enumMoveResult moveResult = this.archiveBase.MoveLast(out records);
            return this.CheckMoveResult(moveResult, records);
        }

        #endregion
    }
}
