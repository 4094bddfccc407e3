/*
 * Keeps decoded audio messages in step with configuration and plays them on speaker devices.
 * SetConfiguration loads every AudioMessage row into the source factory, and
 * UpdateConfigurationFromDiffGram applies added, modified and deleted rows. PlayAudioMessage
 * starts a long-running task for each request. That task gets a copy of the message, creates a
 * player, registers it in activePlayers and plays it on its own thread. Stop sets the stopped flag
 * and stops every registered player, and no playback starts after that.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.Recorder.AudioMessage;
using VideoOS.Recorder.ObjectModel;
using VideoOS.Recorder.Util;
using VCConfigDataset = VideoOS.Common.Integration.Configuration.ConfigurationDataSet;

namespace VideoOS.Recorder
{
    internal sealed class AudioMessageManager
    {
        private IRecorderEnvironment recorderEnvironment;
        private IAudioSourceFactory audioSourceFactory;
        private IAudioPlayerFactory audioPlayerFactory;

        /// <summary>
        /// Players that are currently playing, guarded by a lock on the list itself; Stop reads it
        /// to find what to halt.
        /// </summary>
        private readonly List<IAudioPlayerOnSpeaker> activePlayers = new List<IAudioPlayerOnSpeaker>();
        /// <summary>
        /// Volatile so the unlocked check in PlayAudioMessage sees Stop's write; the check under
        /// the lock in PlayAudioMessageThread is the one that decides.
        /// </summary>
        private volatile bool stopped = false;

        /// <summary>
        /// Builds the default factories; AudioSourceFactory throws ArgumentNullException if the
        /// environment's EngineLogger is null.
        /// </summary>
        public AudioMessageManager(IRecorderEnvironment recorderEnvironment)
            : this(recorderEnvironment, new AudioSourceFactory(recorderEnvironment.EngineLogger), new AudioPlayerFactory())
        {

        }

        /// <summary>
        /// Takes the factories as parameters so other implementations can be supplied.
        /// </summary>
        internal AudioMessageManager(IRecorderEnvironment recorderEnvironment, IAudioSourceFactory audioSourceFactory, IAudioPlayerFactory audioPlayerFactory)
        {
            this.recorderEnvironment = recorderEnvironment;
            this.audioSourceFactory = audioSourceFactory;
            this.audioPlayerFactory = audioPlayerFactory;
        }

        public void SetConfiguration(VCConfigDataset configurationDataSet)
        {
            if (configurationDataSet == null) throw new ArgumentNullException(nameof(configurationDataSet));

            // Only adds or replaces sources; a source loaded earlier whose row is absent here
            // stays loaded.
            foreach (VCConfigDataset.AudioMessageRow audioMessageRow in configurationDataSet.AudioMessage)
            {
                audioSourceFactory.LoadSource(new Guid(audioMessageRow.ID),
                    audioMessageRow.OriginalFileName,
                    audioMessageRow.Content
                );
            }
        }

        public void UpdateConfigurationFromDiffGram(VCConfigDataset configurationDataSetDiff)
        {
            if (configurationDataSetDiff == null) throw new ArgumentNullException(nameof(configurationDataSetDiff));

            // A diffgram may carry no AudioMessage table, in which case nothing changes.
            if (configurationDataSetDiff.AudioMessage != null)
            {
                foreach (VCConfigDataset.AudioMessageRow audioMessageRow in configurationDataSetDiff.AudioMessage)
                {
                    switch (audioMessageRow.RowState)
                    {
                        // LoadSource replaces any source with the same id, so Added and Modified
                        // rows are handled the same way.
                        case System.Data.DataRowState.Added:
                            audioSourceFactory.LoadSource(new Guid(audioMessageRow.ID),
                                audioMessageRow.OriginalFileName,
                                audioMessageRow.Content
                            );
                            break;
                        case System.Data.DataRowState.Modified:
                            audioSourceFactory.LoadSource(new Guid(audioMessageRow.ID),
                                audioMessageRow.OriginalFileName,
                                audioMessageRow.Content
                            );
                            break;
                        case System.Data.DataRowState.Deleted:
                            // DataRow throws when the current values of a deleted row are read
                            // through the typed ID property, so the id comes from GetID(). Rows in
                            // any other state are ignored.
                            audioSourceFactory.RemoveSource(new Guid(audioMessageRow.GetID()));
                            break;
                    }
                }
            }
        }

        public void PlayAudioMessage(PlayAudioMessageParameters playAudioMessageParameters)
        {
            if (playAudioMessageParameters == null) throw new ArgumentNullException(nameof(playAudioMessageParameters));

            // After Stop, requests are dropped without raising an error.
            if (stopped) return;

            // LongRunning is used because playback blocks its thread for the whole length of the
            // message.
            System.Threading.Tasks.Task.Factory.StartNew(() => PlayAudioMessageThread(playAudioMessageParameters), TaskCreationOptions.LongRunning);
        }

        internal void PlayAudioMessageThread(Object state)
        {
            PlayAudioMessageParameters playAudioMessageParameters = (PlayAudioMessageParameters)state;
            // An unknown message id gives null, and nothing is played.
            AudioSource audioSource = audioSourceFactory.GetAudioSource(playAudioMessageParameters.MessageId);
            if (audioSource != null)
            {
                IAudioPlayerOnSpeaker audioPlayerOnSpeaker = audioPlayerFactory.CreateNewPlayer(recorderEnvironment,
                    playAudioMessageParameters,
                    audioSource
                );

                lock (activePlayers)
                {
                    // This check runs under the same lock in which Stop sets the flag. A player
                    // created after Stop took its snapshot returns here and is never started.
                    if (stopped) return;
                    activePlayers.Add(audioPlayerOnSpeaker);
                }
                try
                {
                    // Blocks until all packages are sent, the player is stopped, or every speaker
                    // has dropped out.
                    audioPlayerOnSpeaker.PlayUsingCurrentThread();
                }
                finally
                {
                    // The player is deregistered whether playback finished or threw.
                    lock (activePlayers)
                    {
                        activePlayers.Remove(audioPlayerOnSpeaker);
                    }
                }
            }
        }

        public void Stop()
        {
            // avoid running this within the lock statement
            System.Collections.Generic.List<IAudioPlayerOnSpeaker> audioPlayerOnSpeakers;

            // Setting stopped and copying the list under one lock means every player is either in
            // the copy or will see stopped at the registration check.
            lock (activePlayers)
            {
                stopped = true;
                audioPlayerOnSpeakers = new System.Collections.Generic.List<IAudioPlayerOnSpeaker>(activePlayers);
            }

            foreach (IAudioPlayerOnSpeaker audioPlayerOnSpeaker in audioPlayerOnSpeakers)
            {
                // For AudioPlayerOnSpeaker this only sets a flag. Stop does not wait for the
                // playback threads to finish.
                audioPlayerOnSpeaker.Stop();
            }
        }
    }
}
