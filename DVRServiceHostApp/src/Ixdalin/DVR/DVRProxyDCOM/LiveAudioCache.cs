/*
 * Turns live audio from the base stream into LiveAudioStreamEvent notifications, whether a single
 * record arrives through OnSample or a batch arrives through OnLiveStreamEvent and is converted
 * first. Both paths share LiveStreamEvent, which raises the event and then calls SetRequest.
 * Adding and removing handlers locks syncRoot and switches the inherited Subscribe flag.
 */
using System;
using JobServerLib;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
using log4net;
using Ixdalin.DVR.DVRProxyDCOM;

namespace Ixdalin.DVR.DVRProxyDCOM
{
    internal class LiveAudioCache : LiveAudioStream, ILiveAudioStream
    {
        internal LiveAudioCache(string name,IAudioCtrl audioCtrl) : base(name,audioCtrl)
        {
        }

        public override void OnSample(IAudioRecord record)
        {
            // The cast throws InvalidCastException if the record does not also implement the
            // CommonInterfacesLib interface.
            LiveStreamEvent(new LiveAudioStreamEventArgs((CommonInterfacesLib.IAudioRecord)record));
        }

        protected override void OnLiveStreamEvent(object[] records)
        {
            LiveStreamEvent(new LiveAudioStreamEventArgs(Converter.ConvertAudioRecords(records)));
        }

        private void LiveStreamEvent(LiveAudioStreamEventArgs args)
        {
            // Copying to a local means a handler removed on another thread cannot null the
            // delegate between the check and the call.
            EventHandler<LiveAudioStreamEventArgs> eh = liveAudioStreamEvent;
            if (eh != null)
            {
                eh(this, args);
            }
            // Runs after the handlers, even when there are none.
            SetRequest();
        }

        private event EventHandler<LiveAudioStreamEventArgs> liveAudioStreamEvent;
        
        public event EventHandler<LiveAudioStreamEventArgs> LiveAudioStreamEvent
        {
            add
            {
                lock (syncRoot)
                {
                    liveAudioStreamEvent += value;
                    // Adding a null handler leaves Subscribe unchanged.
                    if (value != null)
                    {
                        Subscribe = true;
                    }
                }
            }
            remove
            {
                lock (syncRoot)
                {
                    liveAudioStreamEvent -= value;
                    // Subscribe turns off only when the last handler is gone.
                    if (liveAudioStreamEvent == null)
                    {
                        Subscribe = false;
                    }
                }
            }
        }
    }
}
