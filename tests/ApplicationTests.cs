using System.Linq;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Paint.Resources;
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
                Assert.Equal(new[] { "Settings", "Service", "Dialogs" }, application.Screens.Cast<TpuWindowBase>().Select(s => s.GetWindowName()).ToArray());

                application.Press(enumKeys.Enter);
                TpuWndMenu settings = Assert.IsType<TpuWndMenu>(application.ActiveScreen);
                Assert.False(main.Visible);

                // Diagnosis, opened from the sub-menu, runs its checks off the UI thread and shows
                // their result when TpuInitializeDataFinished runs; its parent is the sub-menu, so
                // it stays open.
                application.Press(enumKeys.Right, enumKeys.Enter);
                TpuWndDiagnosis diagnosis = Assert.IsType<TpuWndDiagnosis>(application.ActiveScreen);
                TpuGrid grid = diagnosis.Controls.OfType<TpuGrid>().Single();
                Pendant.Pump(() => grid.Items.Rows == 1 && grid.Items[1, 0].Text == "OK");
                Assert.Equal("OK", grid.Items[1, 0].Text);
                Pendant.Pump();
                Assert.Same(diagnosis, application.ActiveScreen);

                application.Press(enumKeys.Escape);
                Assert.Same(settings, application.ActiveScreen);
                application.Press(enumKeys.Escape, enumKeys.Escape);
                Assert.Same(main, application.ActiveScreen);
                Assert.True(main.Visible);
            }
        }

        [Fact]
        public void KeysGoToTheHookupsThenThePopupThenTheWindow()
        {
            using (TpuApplication application = Pendant.Start())
            {
                Pendant.Pump(() => application.ActiveScreen is TpuWndMain);
                application.Press(enumKeys.Enter, enumKeys.Enter);
                TpuWndLanguage language = Assert.IsType<TpuWndLanguage>(application.ActiveScreen);

                // F1 goes to the help hook-up before the window.
                application.Press(enumKeys.F1);
                Assert.IsType<TpuWndHelp>(application.ActiveScreen);
                application.Press(enumKeys.F1);
                Assert.Same(language, application.ActiveScreen);

                // Enter asks with the question pop-up; its buttons take the keys, Cancel first.
                application.Press(enumKeys.Enter);
                TpuPopupMessage question = application.Controls.OfType<TpuPopupMessage>().Single();
                TpuButton[] buttons = question.Controls.OfType<TpuButton>().ToArray();
                Assert.True(buttons.Single(b => (Buttons)b.Tag == Buttons.Cancel).TpuFocused);
                application.Press(enumKeys.Left);
                Assert.True(buttons.Single(b => (Buttons)b.Tag == Buttons.Ok).TpuFocused);
                application.Press(enumKeys.Right);
                Assert.True(buttons.Single(b => (Buttons)b.Tag == Buttons.Cancel).TpuFocused);

                // Escape finishes the pop-up, not the window below it.
                application.Press(enumKeys.Escape);
                Assert.Empty(application.Controls.OfType<TpuPopupMessage>());
                Assert.Same(language, application.ActiveScreen);

                // F3 chooses the second shortcut, Cancel, which closes the window.
                application.Press(enumKeys.F3);
                Assert.IsType<TpuWndMenu>(application.ActiveScreen);
            }
        }

        [Fact]
        public void DataManagerCreatesAKnownTypeAndGivesNullForAnUnknownOne()
        {
            DataManager dataManager = new DataManager();
            Assert.IsType<TpuWndMenu>(dataManager.GetObject("DRAVEVIO.Robotics.Paint.TPU.Screens.TpuWndMenu"));
            Assert.Null(dataManager.GetObject("DRAVEVIO.Robotics.Paint.TPU.Screens.NoSuchScreen"));
            Assert.Null(dataManager.GetObject<ITpuTpuWndDiagnosisEntry>("DRAVEVIO.Robotics.Paint.TPU.Screens.TpuWndMenu"));
        }

        [Fact]
        public void AGridKeepsItsCursorOffTheHeaderAndInsideTheRows()
        {
            TpuGrid grid = new TpuGrid();
            int entered = 0;
            int cursorRow = -1;
            grid.OnEnter += () => entered++;
            grid.OnCursorChanged += cursor => cursorRow = cursor.Y;
            grid.SetSize(2, 1);
            grid.RowsHeader = 1;
            Assert.Equal(2, grid.Items.AddRow());
            grid.Items.AddRow();
            Assert.Equal(1, grid.Row);

            grid.OnTpuKeyChar(new TpuKeyEventArgs(enumKeys.Up));
            Assert.Equal(1, grid.Row);
            grid.OnTpuKeyChar(new TpuKeyEventArgs(enumKeys.Down));
            grid.OnTpuKeyChar(new TpuKeyEventArgs(enumKeys.Down));
            Assert.Equal(2, grid.Row);
            Assert.Equal(2, cursorRow);
            grid.OnTpuKeyChar(new TpuKeyEventArgs(enumKeys.Enter));
            Assert.Equal(1, entered);
            Assert.Null(grid.Items[2, 0]);
        }

        [Fact]
        public void AListViewMovesByItemAndByRowAndEntersTheCursor()
        {
            TpuListView list = new TpuListView();
            list.Size = new System.Drawing.Size(320, 192);
            list.ViewMode = TpuListView.ViewModes.Thumbnails;
            int entered = -1;
            list.OnEnter += () => entered = list.Cursor;
            for (int i = 0; i < 6; i++)
            {
                list.Items.Add(new TpuListViewItem { Text = "Item " + i });
            }

            list.OnTpuKeyChar(new TpuKeyEventArgs(enumKeys.Right));
            Assert.Equal(1, list.Cursor);
            list.OnTpuKeyChar(new TpuKeyEventArgs(enumKeys.Down));
            Assert.Equal(5, list.Cursor);
            list.OnTpuKeyChar(new TpuKeyEventArgs(enumKeys.Right));
            Assert.Equal(5, list.Cursor);
            list.OnTpuKeyChar(new TpuKeyEventArgs(enumKeys.Up));
            Assert.Equal(1, list.Cursor);
            list.OnTpuKeyChar(new TpuKeyEventArgs(enumKeys.Enter));
            Assert.Equal(1, entered);
        }
    }
}
