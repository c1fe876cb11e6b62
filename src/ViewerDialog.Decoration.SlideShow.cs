using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Magjector.Properties;

namespace Magjector
{
    /// <summary>
    /// プレゼンテーションモード
    /// </summary>
    public partial class ViewerDialog
    {
        private void PresentationModeMenuItem_Click(object sender, EventArgs e)
        {
            EnterPresentationMode();
        }
        private void EnterPresentationMode()
        {
            if (CurrentBoard.IsBackText())
            {
                return;
            }

            if (!SaveBeforeEndEdit())
            {
                return;
            }

            Status = UIStatus.Presentation;

            PresentationIndex = 0;
            BlinkEnabled = false;
            BlinkTimer.Stop();
            ScribbleItemList = new List<ScribbleItem>();
            LinkStack = new Stack<string>();

            ChangeCursor();
            TimerRunning = false;

            DisplayTitle();
            AutoScroll = false;
            SetAutoScrollMinSize(ClientSize);
            AutoScrollPosition = Point.Empty;
            CurrentBoard.Position = Point.Empty;

            Refresh();
        }

        private void SlideshowByItemMenuItem_Click(object sender, EventArgs e)
        {
            StartSlideshow(false);
        }
        private void SlideshowByFileMenuItem_Click(object sender, EventArgs e)
        {
            StartSlideshow(true);
        }
        private void StartSlideshow(bool byFile)
        {
            SlideshowPlaying = true;
            SlideshowByFile = byFile;
            SlideshowTimer.Interval = byFile ? Settings.Default.SlideshowFileInterval : Settings.Default.SlideshowItemInterval;
            SlideshowTimer.Start();
        }

        private void StopSlideshowMenuItem_Click(object sender, EventArgs e)
        {
            StopSlideshow();
        }
        private void StopSlideshow()
        {
            SlideshowTimer.Stop();
            SlideshowPlaying = false;
        }

        private void SlideshowEndlessMenuItem_Click(object sender, EventArgs e)
        {
            var value = !Settings.Default.SlideshowEndless;
            Settings.Default.SlideshowEndless = value;
            Settings.Default.Save();
        }
        private void SlideshowItemIntervalMenuItem_Click(object sender, EventArgs e)
        {
            int value;
            if (!SlideshowItemIntervalOptions.Select(sender, out value))
            {
                return;
            }
            Settings.Default.SlideshowItemInterval = value;
            Settings.Default.Save();
        }
        private void SlideshowFileIntervalMenuItem_Click(object sender, EventArgs e)
        {
            int value;
            if (!SlideshowFileIntervalOptions.Select(sender, out value))
            {
                return;
            }
            Settings.Default.SlideshowFileInterval = value;
            Settings.Default.Save();
        }

        private void SlideshowTimer_Tick(object sender, EventArgs e)
        {
            SlideshowTimer.Stop();

            if (!(SlideshowByFile ? Skip() : GoNext()))
            {
                if (Settings.Default.SlideshowEndless)
                {
                    GoOtherFile(int.MinValue, SlideshowByFile ? int.MaxValue : 0);
                }
                else
                {
                    SlideshowPlaying = false;
                }
            }

            if (!SlideshowPlaying)
            {
                return;
            }

            SlideshowTimer.Interval = (PresentationIndex < CurrentBoard.OrderItems.Count - 1) ? Settings.Default.SlideshowItemInterval : Settings.Default.SlideshowFileInterval;
            SlideshowTimer.Start();
        }

        private void PreviousFileAsTextModeMenuItem_Click(object sender, EventArgs e)
        {
            GoOtherFile(-1, -1);
        }
        private void NextFileAsTextModeMenuItem_Click(object sender, EventArgs e)
        {
            GoOtherFile(1, 0);
        }

        private void BackFromLinkMenuItem_Click(object sender, EventArgs e)
        {
            BackFromLink();
        }

        private void ExitPresentationModeMenuItem_Click(object sender, EventArgs e)
        {
            ExitPresentationMode();
        }
    }
}
