/*
 * Drives the confirmation overlays of the bootable USB wizard. Pressing start checks that a drive
 * is selected: if none is, the no-drive overlay opens; if one is, its name is stored, the erase
 * box is cleared and the files-on-drive overlay opens. Confirming the image download hides that
 * overlay, switches to the downloading state and starts the download. Closing hides all three
 * overlays at once, and starting over clears m_Cancelled before the wizard is reset and analysis
 * restarts.
 */
namespace SM.DriveScrubber.ViewModels
{
    using System.Windows.Input;

    using SDKModels = global::talnenia.SDKModels;

    /// <summary>
    /// The tool model and the confirmation overlays of the bootable USB wizard: the chosen stick is
    /// erased only after "drive contains files" is confirmed, and the boot image is downloaded only
    /// after its download is confirmed.
    /// </summary>
    public partial class DriveScrubberBootableUSBWizardViewModel
    {
        public SDKModels.DriveScrubberToolModel ToolModel { get; set; }

        public ICommand StartFormatCommand { get; set; }
        public ICommand DownloadConfirmCommand { get; set; }
        public ICommand CloseOverlayCommand { get; set; }
        public ICommand StartOverCommand { get; set; }

        private bool noDriveSelectedOverlay;
        public bool NoDriveSelectedOverlay
        {
            get { return noDriveSelectedOverlay; }
            set
            {
                noDriveSelectedOverlay = value;
                RaisePropertyChanged(() => NoDriveSelectedOverlay);
            }
        }

        private bool driveContainsFilesOverlay;
        public bool DriveContainsFilesOverlay
        {
            get { return driveContainsFilesOverlay; }
            set
            {
                driveContainsFilesOverlay = value;
                RaisePropertyChanged(() => DriveContainsFilesOverlay);
            }
        }

        private bool isEraseConfirmChecked;
        public bool IsEraseConfirmChecked
        {
            get { return isEraseConfirmChecked; }
            set
            {
                isEraseConfirmChecked = value;
                RaisePropertyChanged(() => IsEraseConfirmChecked);
            }
        }

        private bool confirmImageDownloadOverlay;
        public bool ConfirmImageDownloadOverlay
        {
            get { return confirmImageDownloadOverlay; }
            set
            {
                confirmImageDownloadOverlay = value;
                RaisePropertyChanged(() => ConfirmImageDownloadOverlay);
            }
        }

        // The first confirmation: FormatButtonCommand runs once the erase is confirmed.
        private void StartFormatClicked()
        {
            // Covers an empty list, where the index is -1, and an index left past the end after
            // the list shrank. Either way the no-drive overlay opens instead of the indexer
            // throwing.
            if (EligibleDriveListIdx < 0 || EligibleDriveListIdx >= EligibleDriveList.Count)
            {
                NoDriveSelectedOverlay = true;
                return;
            }
            // The name is copied at click time, so a later change of EligibleDriveListIdx does not
            // change SelectedDriveName.
            SelectedDriveName = EligibleDriveList[EligibleDriveListIdx].DriveName;
            // Cleared on each attempt, so a tick left from an earlier attempt does not carry over
            // into this confirmation.
            IsEraseConfirmChecked = false;
            DriveContainsFilesOverlay = true;
        }

        private void DownloadConfirmClicked()
        {
            // The overlay is hidden before the downloading state is set and the download starts.
            ConfirmImageDownloadOverlay = false;
            SetImageDownloadingState();
            startDownload();
        }

        private void CloseOverlays()
        {
            NoDriveSelectedOverlay = false;
            DriveContainsFilesOverlay = false;
            // IsEraseConfirmChecked is left as it is here; StartFormatClicked clears it the next
            // time the overlay opens.
            ConfirmImageDownloadOverlay = false;
        }

        private void StartOverClicked()
        {
            // m_Cancelled is cleared before SetInitialState and StartToolAnalyzeThread run.
            m_Cancelled = false;
            SetInitialState();
            StartToolAnalyzeThread();
        }
    }
}
