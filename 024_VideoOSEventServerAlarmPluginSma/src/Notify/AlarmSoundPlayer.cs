/*
 * Base for alarm sound players built on a System.Media.SoundPlayer, which a derived class or the
 * constructor supplies. PlayOnce and PlayLooping call that player and log any failure instead of
 * throwing. Stop calls it without a guard. Dispose releases the player and nulls the field, and
 * calling it again does nothing.
 */
using System;
using System.Media;
using System.Reflection;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify
{
    public abstract class AlarmSoundPlayer : IAlarmSoundPlayer, IDisposable
    {
        /// <summary>
        /// Derived classes assign this directly. It stays null when neither constructor path sets
        /// it.
        /// </summary>
        protected SoundPlayer SoundPlayer;

        public virtual bool IsSoundOngoing { get; set; }

        public SoundResult SoundResult
        {
            get; }

        protected AlarmSoundPlayer()
        {
        }

        protected AlarmSoundPlayer(SoundPlayer soundPlayer)
        {
            SoundPlayer = soundPlayer;
        }

        public virtual void PlayOnce()
        {
            try
            {
                SoundPlayer.Play();
            }
            catch (Exception exception)
            {
                // The failure is logged under the current method's name and is not reported to the
                // caller.
                EnvironmentManager.Instance.Log("AlarmSoundPlayer", true, MethodInfo.GetCurrentMethod().Name, "Failed to play sound: " + exception.Message);
            }
        }

        public virtual void PlayLooping()
        {
            try
            {
                SoundPlayer.PlayLooping();
            }
            catch (Exception exception)
            {
                EnvironmentManager.Instance.Log("AlarmSoundPlayer", true, MethodInfo.GetCurrentMethod().Name, "Failed to play sound: " + exception.Message);
            }
        }

        public virtual void Stop()
        {
            SoundPlayer.Stop();
        }

        public void Dispose()
        {
            SoundPlayer?.Dispose();

            SoundPlayer = null;
        }
    }
}
