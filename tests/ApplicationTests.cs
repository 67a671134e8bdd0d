/*
 * Runs the whole application through pendant keys to check the window stack, and drives a list
 * view's key handling without a window.
 */
using System.Linq;

using DRAVEVIO.Robotics.Paint.TPU.Controls;
using DRAVEVIO.Robotics.Paint.TPU.Screens;
using Xunit;

namespace DRAVEVIO.Robotics.Paint.TPU.Tests
{
    public class ApplicationTests
    {
        [Fact]
        public void TheWindowStackShowsFinishesAndActivatesTheWindowBelow()
        {
            using (TpuApplication application = Pendant.Start())
            {
                Pendant.Pump(() => application.ActiveScreen is TpuWndMain);
                TpuWindowBase main = application.ActiveScreen;

                application.Press(enumKeys.Enter);
                TpuWndMenu settings = Assert.IsType<TpuWndMenu>(application.ActiveScreen);
                // Opening a window hides the one below it.
                Assert.False(main.Visible);

                // Diagnosis, opened from the sub-menu, runs its checks off the UI thread and shows
                // their result when TpuInitializeDataFinished runs; its parent is the sub-menu, so
                // it stays open.
                application.Press(enumKeys.Right, enumKeys.Enter);
                TpuWndDiagnosis diagnosis = Assert.IsType<TpuWndDiagnosis>(application.ActiveScreen);
                TpuGrid grid = diagnosis.Controls.OfType<TpuGrid>().Single();
                // The result arrives later from the background checks, so the test waits until the
                // single row reads OK.
                Pendant.Pump(() => grid.Items.Rows == 1 && grid.Items[1, 0].Text == "OK");
                Assert.Equal("OK", grid.Items[1, 0].Text);
                // One more pump checks that the finished checks leave the diagnosis window open.
                Pendant.Pump();
                Assert.Same(diagnosis, application.ActiveScreen);

                application.Press(enumKeys.Escape);
                Assert.Same(settings, application.ActiveScreen);
                // Escape finishes the active window and activates the one below: first the
                // settings menu, then, after two more, the main window.
                application.Press(enumKeys.Escape, enumKeys.Escape);
                Assert.Same(main, application.ActiveScreen);
                Assert.True(main.Visible);
            }
        }

        [Fact]
        public void AListViewMovesByItemAndByRowAndEntersTheCursor()
        {
            TpuListView list = new TpuListView();
            list.Size = new System.Drawing.Size(320, 192);
            // In thumbnail view at 320 pixels, one row holds four items, as Down from 1 to 5
            // shows.
            list.ViewMode = TpuListView.ViewModes.Thumbnails;
            int entered = -1;
            list.OnEnter += () => entered = list.Cursor;
            // Six items give two rows, 0 to 3 and 4 to 5.
            for (int i = 0; i < 6; i++)
            {
                list.Items.Add(new TpuListViewItem { Text = "Item " + i });
            }

            list.OnTpuKeyChar(new TpuKeyEventArgs(enumKeys.Right));
            Assert.Equal(1, list.Cursor);
            list.OnTpuKeyChar(new TpuKeyEventArgs(enumKeys.Down));
            Assert.Equal(5, list.Cursor);
            // Right on the last item, 5, keeps the cursor there.
            list.OnTpuKeyChar(new TpuKeyEventArgs(enumKeys.Right));
            Assert.Equal(5, list.Cursor);
            list.OnTpuKeyChar(new TpuKeyEventArgs(enumKeys.Up));
            Assert.Equal(1, list.Cursor);
            // Enter raises OnEnter with the cursor still at 1.
            list.OnTpuKeyChar(new TpuKeyEventArgs(enumKeys.Enter));
            Assert.Equal(1, entered);
        }
    }
}
