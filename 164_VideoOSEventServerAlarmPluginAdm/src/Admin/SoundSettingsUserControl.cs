/*
 * Lists alarm sounds and lets the user add, remove and preview them. FillContent loads name and id
 * pairs into the list. Adding reads a local WAV or MP3 file, converts MP3 to WAV bytes, validates
 * and size-checks the result, uploads it as Base64 and caches the bytes under the id the server
 * returns. Preview plays Windows system sounds directly by id, and plays custom sounds from the
 * cache, downloading and decoding them on first use. Removal needs global edit-settings access and
 * a non-Windows sound, and the list and cache change only after the server confirms the delete.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Media;
using System.Threading.Tasks;
using System.Windows.Forms;
using VideoOS.Central.Util;
using VideoOS.EventServer.Alarms.RestApi.Client;
using VideoOS.EventServer.AlarmPlugin.Admin.Util;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Platform;
using VideoOS.Platform.Util;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    public partial class SoundSettingsUserControl : UserControl
    {
        /// <summary>
        /// WAV bytes per sound id, filled on upload or first preview and emptied by ClearContent
        /// and Close, so previews avoid repeat downloads.
        /// </summary>
        private readonly Dictionary<Guid, byte[]> _soundCache = new Dictionary<Guid, byte[]>();
        /// <summary>
        /// One player is shared by all previews, so starting a preview stops the previous custom
        /// sound.
        /// </summary>
        private readonly SoundPlayer _customSoundPlayer = new SoundPlayer();
        /// <summary>
        /// 10 × 1024 × 1024 bytes, checked against the WAV bytes after any MP3 conversion.
        /// </summary>
        private const long MaxFileSize = 10485760;
        private const string Mp3Extension = ".mp3";
        private const string WavExtension = ".wav";

        private readonly ISoundFormatConverter _soundFormatConverter;

        /// <summary>
        /// True only with global edit-settings access and a selected SoundUIItem that is not one of
        /// the Windows sounds.
        /// </summary>
        private bool IsSelectedItemRemovable
        {
            get
            {
                if (AlarmPluginDefinition.HasEditSettingsAccessGlobal())
                {
                    var selectedItem = _soundListBox.SelectedItem as SoundUIItem;
                    if (selectedItem != null)
                    {
                        return !IsWindowsSound(selectedItem.Id);
                    }
                }

                return false;
            }
        }

        public SoundSettingsUserControl()
        {
            InitializeComponent();
			_soundFormatConverter = new SoundFormatConverter();
			// Ties disposal of the shared player to disposal of the control.
			Disposed += OnDisposed;
        }

        public SoundSettingsUserControl(ISoundFormatConverter soundFormatConverter)
        {
            InitializeComponent();

            _soundFormatConverter = soundFormatConverter;
        }

        public SoundSettingsUserControl(ISoundFormatConverter soundFormatConverter, IXMLSoundBuilder xmlSoundBuilder)
        {
            InitializeComponent();

            _soundFormatConverter = soundFormatConverter;
        }

        public void ClearContent()
        {
            _soundListBox.Items.Clear();
            _soundCache.Clear();
        }

        public void Close()
        {
            _soundListBox.Items.Clear();
            _soundCache.Clear();
        }

        private void OnDisposed(object o, EventArgs e)
        {
	        _customSoundPlayer.Dispose();
			Disposed -= OnDisposed;
        }

        private void UpdateRemoveButtonStatus()
        {
            _removeButton.Enabled = IsSelectedItemRemovable;
        }

        internal void FillContent(SoundConfigurationItem[] soundConfiguration,
            bool editRights)
        {
            _addButton.Enabled = editRights;
            _removeButton.Enabled = IsSelectedItemRemovable;

            _soundListBox.Items.Clear();

            foreach (var sound in soundConfiguration)
            {
                _soundListBox.Items.Add(new SoundUIItem(sound.Name, sound.Id));
            }
        }

#pragma warning disable S3168 // "async" methods should not return "void" --> Must return void because it is registered as an event
        private async void _addButton_Click(object sender, EventArgs e)
#pragma warning restore S3168
        {
            await AddSoundAsync();
        }

        internal async Task AddSoundAsync()
        {
            if (!AlarmPluginDefinition.HasEditSettingsAccessGlobal())
            {
                throw new System.UnauthorizedAccessException();
            }

            // The extension is checked again after the dialog, because its filter does not stop
            // the user from typing another file name.
            var supportedExtensions = new[] { Mp3Extension, WavExtension };

            var openFileDialog = new OpenFileDialog
            {
                Filter = "Wav-files (*.wav)|*.wav|MP3-files (*.mp3)|*.mp3",
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonMusic),
                Title = StringResources.SelectSoundTitle
            };

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    var file = new FileInfo(openFileDialog.FileName);

                    // The comparison ignores case, so "Alarm.WAV" passes.
                    var isSupported = supportedExtensions.Any(s => s.Equals(file.Extension, StringComparison.OrdinalIgnoreCase));

                    if (!isSupported)
                    {
                        throw new System.ArgumentException(StringResources.FailedToOpenFileExtension);
                    }

                    using (new WaitCursor())
                    {
                        var soundFileName = Path.GetFileNameWithoutExtension(file.Name);

                        using (var fileStream = new FileStream(openFileDialog.FileName, FileMode.Open, FileAccess.Read))
                        {
                            var fileBytes = new byte[fileStream.Length];
                            fileStream.Read(fileBytes, 0, Convert.ToInt32(fileStream.Length));

                            // MP3 data is converted to WAV and not validated further; any other
                            // accepted file must already be valid WAV.
                            if (string.Equals(file.Extension, Mp3Extension, StringComparison.OrdinalIgnoreCase))
                            {
                                // Even MP3 files are saved with WAV_IN_BASE64 sound format. DRARIVELSounds are played using AudioFileReader.
                                fileBytes = _soundFormatConverter.MP3ToWavArray(fileBytes);
                            }
                            else if (!_soundFormatConverter.IsValidWavAudio(fileBytes))
                            {
                                throw new System.ArgumentException(StringResources.FailedToOpenInvalidWav);
                            }

                            // The limit applies after conversion, so a small MP3 that expands past
                            // 10 MiB of WAV is rejected.
                            if (fileBytes.Length > MaxFileSize)
                            {
                                throw new System.ArgumentException(StringResources.FailedToOpenFileSizeForSize);
                            }

                            // InsertLineBreaks breaks the Base64 text every 76 characters.
                            var base64Sound = Convert.ToBase64String(fileBytes, Base64FormattingOptions.InsertLineBreaks);
                            var uploadedSound = await ConfigurationManager.Instance.UploadSound(new PostAlarmSoundDto { Name = soundFileName, Sound = base64Sound });
                            // A null upload result leaves the list and cache unchanged and shows
                            // no message.
                            if (uploadedSound != null)
                            {
                                // Caching the uploaded bytes lets the new sound be previewed
                                // without downloading it.
                                _soundCache[uploadedSound.Id] = fileBytes;
                                _soundListBox.Items.Add(new SoundUIItem(soundFileName, uploadedSound.Id));
                            }
                        }
                    }
                }
                catch (ArgumentException ae)
                {
                    // The validation failures above throw ArgumentException, so their resource
                    // text is shown as is.
                    MessageBox.Show(this, ae.Message, StringResources.FailedToOpenFileTitle);
                }
                catch (Mp3ConversionException)
                {
                    // An Mp3ConversionException gets a fixed conversion message instead of its own
                    // text.
                    MessageBox.Show(this, StringResources.FailedToConvertMP3File, StringResources.FailedToOpenFileTitle);
                }
                catch (Exception exception)
                {
                    // Anything else shows the generic text followed by the exception message.
                    MessageBox.Show(this,
                        StringResources.FailedToOpenFileUnknown + Environment.NewLine + exception.Message,
                        StringResources.FailedToOpenFileTitle);
                }
            }
        }

#pragma warning disable S3168 // "async" methods should not return "void" --> Must return void because it is registered as an event
        private async void _removeButton_Click(object sender, EventArgs e)
#pragma warning restore S3168
        {
            await RemoveSoundAsync();
        }

        private void _listBox_SelectedValueChanged(object sender, EventArgs e)
        {
            UpdateRemoveButtonStatus();
        }

        internal async Task RemoveSoundAsync()
        {
            if (!AlarmPluginDefinition.HasEditSettingsAccessGlobal())
            {
                throw new System.UnauthorizedAccessException();
            }

            // Windows sounds and empty selections return quietly; users without access have
            // already been stopped by the exception above.
            if (!IsSelectedItemRemovable)
            {
                return;
            }

            var item = _soundListBox.SelectedItem;
            if (item is SoundUIItem selectedItem)
            {
                using (new WaitCursor())
                {
                    // The list and cache are changed only when the server reports the sound
                    // deleted.
                    var isDeleted = await ConfigurationManager.Instance.DeleteSoundAsync(selectedItem.Id);
                    if (isDeleted)
                    {
                        _soundListBox.Items.Remove(_soundListBox.SelectedItem);
                        _soundCache.Remove(selectedItem.Id);
                    }
                }
            }
        }

#pragma warning disable S3168 // "async" methods should not return "void" --> Must return void because it is registered as an event
        private async void _testButton_Click(object sender, EventArgs e)
#pragma warning restore S3168
        {
            await TestSoundAsync();
        }

        /// <summary>
        /// Does nothing unless a SoundUIItem is selected.
        /// </summary>
        private async Task TestSoundAsync()
        {
            if (_soundListBox.SelectedItem is SoundUIItem selectedItem)
            {
                // Stops any custom sound still playing before the new one starts, including before
                // a system sound.
                _customSoundPlayer.Stop();

                // Windows sounds are played locally and are never downloaded or cached.
                if (IsWindowsSound(selectedItem.Id))
                {
                    PlaySystemSound(selectedItem);
                    return;
                }

                await PlayCustomSoundAsync(selectedItem);
            }
        }

        private async Task PlayCustomSoundAsync(SoundUIItem selectedItem)
        {
            if (!_soundCache.ContainsKey(selectedItem.Id))
            {
                await AddToSoundCacheAsync(selectedItem);
            }

            // Checked again because a failed or null download leaves no cache entry, and in that
            // case nothing plays.
            if (_soundCache.TryGetValue(selectedItem.Id, out var soundByteArray))
            {
                try
                {
                    var audioBytes = soundByteArray;
                    // The stream wraps the cached array without copying it and is read-only.
                    using (var ms = new MemoryStream(audioBytes, 0, audioBytes.Length, false, false))
                    {
                        _customSoundPlayer.Stream = ms;
                        _customSoundPlayer.Play();
                    }
                }
                catch (InvalidOperationException)
                {
                    // SoundPlayer throws InvalidOperationException for data it cannot play as PCM
                    // WAV, and this is shown as a warning about compressed sound.
                    MessageBox.Show(this, StringResources.FailedToPlaySoundCompressed, StringResources.FailedToPlaySoundTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                catch (Exception ex)
                {
                    // Other playback errors go to the platform exception dialog with the cause
                    // attached.
                    EnvironmentManager.Instance.ExceptionDialog(StringResources.FailedToPlaySoundTitle,
                        new Exception(StringResources.FailedToPlaySound, ex));
                }
            }
        }

        private async Task AddToSoundCacheAsync(SoundUIItem selectedItem)
        {
            using (new WaitCursor())
            {
                // A null download returns with no message and no cache entry.
                var sound = await ConfigurationManager.Instance.DownloadSoundAsync(selectedItem.Id);
                if (sound == null)
                {
                    return;
                }

                try
                {
                    var soundByteArray = Convert.FromBase64String(sound.Sound);

                    // Stored under the id carried by the downloaded sound.
                    _soundCache[sound.Id] = soundByteArray;
                }
                catch (Exception ex)
                {
                    // Undecodable Base64 is reported as corrupt and not cached, so the next
                    // preview downloads again.
                    EnvironmentManager.Instance.ExceptionDialog(StringResources.FailedToPlaySoundTitle,
                        new Exception(StringResources.FailedToPlaySoundCorrupt, ex));
                }
            }
        }

        private static void PlaySystemSound(SoundUIItem selectedItem)
        {
            // An id that matches none of the five constants plays nothing.
            if (selectedItem.Id.Equals(Constants.SoundNotification_Asterisk))
            {
                SystemSounds.Asterisk.Play();
            }
            else if (selectedItem.Id.Equals(Constants.SoundNotification_Beep))
            {
                SystemSounds.Beep.Play();
            }
            else if (selectedItem.Id.Equals(Constants.SoundNotification_Exclamation))
            {
                SystemSounds.Exclamation.Play();
            }
            else if (selectedItem.Id.Equals(Constants.SoundNotification_Hand))
            {
                SystemSounds.Hand.Play();
            }
            else if (selectedItem.Id.Equals(Constants.SoundNotification_Question))
            {
                SystemSounds.Question.Play();
            }
        }

        private static bool IsWindowsSound(Guid id)
        {
            return Constants.WindowsSounds.Value.Contains(id);
        }
    }

    /// <summary>
    /// List entry that displays Name through ToString and carries the sound's Id.
    /// </summary>
    public class SoundUIItem : IComparable
    {
        public string Name { get; set; }
        public Guid Id { get; set; }

        public SoundUIItem(string name, Guid id)
        {
            Name = name;
            Id = id;
        }

        public override string ToString()
        {
            return Name;
        }

        public int CompareTo(object obj)
        {
            if (obj is SoundUIItem item)
            {
                // The comparison is reversed, giving descending name order: for this "A" and other
                // "B", "B".CompareTo("A") is 1, so A sorts after B. Any other type gives -1.
                return item.Name.CompareTo(Name);
            }

            return -1;
        }
    }
}
