/*
 * Drives each dialog of the example screen through the running application with pendant keys, and
 * checks the answer label or the popup's own state. StartAt starts the application, waits for the
 * main window, walks to the example screen and opens the named entry through Open. Open seeks the
 * entry in the list and presses Enter. Seek bounds every search by the item count and asserts that
 * the target was reached. Besides keys, PressButton sets the pad's selected-button field, Hold
 * sends one key-down, many key-chars and one key-up, and Picture turns a control's drawing into
 * bytes for pixel comparison.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Paint.TPU.Controls;
using DRAVEVIO.Robotics.Paint.TPU.Controls.IO.FileServices;
using DRAVEVIO.Robotics.Paint.TPU.Screens;
using DRAVEVIO.Robotics.Paint.TPU.Screens.Wizard;
using Xunit;

namespace DRAVEVIO.Robotics.Paint.TPU.Tests
{
    /// <summary>
    /// Each dialog opened from the example screen of the shipped configuration, driven with
    /// pendant keys; the answer is what the screen's label shows.
    /// </summary>
    public class DialogTests
    {
        private static TpuApplication StartAt(string dialog, out TpuWndDialogs dialogs)
        {
            TpuApplication application = Pendant.Start();
            Pendant.Pump(() => application.ActiveScreen is TpuWndMain);
            // From the main window, two Rights and Enter lead to the example screen.
            application.Press(enumKeys.Right, enumKeys.Right, enumKeys.Enter);
            dialogs = (TpuWndDialogs)application.ActiveScreen;
            Open(application, dialogs, dialog);
            return application;
        }

        private static void Open(TpuApplication application, TpuWndDialogs dialogs, string dialog)
        {
            TpuListView list = dialogs.Controls.OfType<TpuListView>().Single();
            // Down is pressed at most once per item, so a missing name fails the assertion in Seek
            // instead of looping.
            Seek(application, enumKeys.Down, list.Items.Count, () => list.Items[list.Cursor].Text == dialog);
            application.Press(enumKeys.Enter);
        }

        /// <summary>
        /// Presses the key until found holds, at most once for each of the items.
        /// </summary>
        private static void Seek(TpuApplication application, enumKeys key, int items, Func<bool> found)
        {
            // found is checked before each press, so a target already under the cursor needs no
            // press.
            for (int i = 0; i < items && !found(); i++)
            {
                application.Press(key);
            }
            Assert.True(found());
        }

        private static byte[] Picture(Control control)
        {
            using (Bitmap bitmap = new Bitmap(control.Width, control.Height))
            using (MemoryStream stream = new MemoryStream())
            {
                // The whole control is drawn into a bitmap of its size; the BMP bytes allow an
                // exact pixel comparison of two drawings.
                control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
                bitmap.Save(stream, ImageFormat.Bmp);
                return stream.ToArray();
            }
        }

        private static string Answer(TpuWndDialogs dialogs)
        {
            // The screen has a single label, the one the answers are written to.
            return dialogs.Controls.OfType<TpuLabel>().Single().Text;
        }

        private static T Popup<T>(TpuApplication application)
        {
            // A shown popup is one of the application's controls; Single fails if none or several
            // are open.
            return application.Controls.OfType<T>().Single();
        }

        /// <summary>
        /// Selects the pad's button of this id and presses the key that acts on it.
        /// </summary>
        private static void PressButton(TpuApplication application, TpuPad pad, int id, enumKeys key)
        {
            // Setting the pad's selection field directly skips navigating to the button.
            pad._button = pad.GetButton(id);
            application.Press(key);
        }

        /// <summary>
        /// Holds the key for this many presses, as the device repeats it: nothing is painted in
        /// between.
        /// </summary>
        private static void Hold(TpuApplication application, enumKeys key, int presses)
        {
            application.TpuKeyDown(new TpuKeyEventArgs(key));
            for (int i = 0; i < presses; i++)
            {
                application.TpuKeyChar(new TpuKeyEventArgs(key));
            }
            application.TpuKeyUp(new TpuKeyEventArgs(key));
        }

        [Fact]
        public void TheAlphaPadCapitalisesTheFirstLetterAndEscapeGoesToOkThenCancels()
        {
            TpuWndDialogs dialogs;
            using (TpuApplication application = StartAt("TpuPopupAlphaPad", out dialogs))
            {
                TpuAlphaPad pad = Popup<TpuPopupAlphaPad>(application).Controls.OfType<TpuAlphaPad>().Single();
                // Up and Enter, twice, type two letters, and the first comes out capital, giving
                // "Mk".
                application.Press(enumKeys.Up, enumKeys.Enter, enumKeys.Up, enumKeys.Enter);
                Assert.Equal("Mk", Popup<TpuPopupAlphaPad>(application).Value);
                // The pendant's Shift key switches the letters to upper case and back.
                application.Press(enumKeys.Shift);
                // With Shift, the selected k button is shown as K, and a second press turns it
                // back.
                Assert.Equal("K", pad.SelectedButton().Name);
                application.Press(enumKeys.Shift);
                Assert.Equal("k", pad.SelectedButton().Name);
                // Escape moves the selection to OK, and Enter there accepts the typed text.
                application.Press(enumKeys.Escape, enumKeys.Enter);
                Assert.Equal("OK: Mk", Answer(dialogs));

                // The password pad shows a star for each letter typed.
                Open(application, dialogs, "TpuPopupAlphaPad (password)");
                TpuPopupAlphaPad password = Popup<TpuPopupAlphaPad>(application);
                pad = password.Controls.OfType<TpuAlphaPad>().Single();
                application.Press(enumKeys.Up, enumKeys.Enter, enumKeys.Up, enumKeys.Enter);
                // The masked drawing is compared with a plain pad whose text is two stars; equal
                // bytes mean each letter was drawn as a star.
                byte[] masked = Picture(pad);
                pad.Password = false;
                pad._value.Replace(password.Value, "**");
                Assert.Equal(masked, Picture(pad));
                // The first Escape only moves to OK, so the popup is still open; the second
                // cancels it.
                application.Press(enumKeys.Escape);
                Assert.Single(application.Controls.OfType<TpuPopupAlphaPad>());
                application.Press(enumKeys.Escape);
                Assert.StartsWith("Cancel: ", Answer(dialogs));
            }
        }

        [Fact]
        public void TheAlphaPadEditsWithShiftSelectionDeleteAndHidesTheFilteredSymbols()
        {
            TpuWndDialogs dialogs;
            using (TpuApplication application = StartAt("TpuPopupAlphaPad", out dialogs))
            {
                TpuPopupAlphaPad popup = Popup<TpuPopupAlphaPad>(application);
                TpuAlphaPad pad = popup.Controls.OfType<TpuAlphaPad>().Single();
                popup.Value = "Paint";
                PressButton(application, pad, (int)TpuAlphaPad.ButtonType.left, enumKeys.Enter);
                // With Shift held, two Lefts extend a selection over two letters, which delete
                // removes: "Paint" becomes "Pat".
                application.TpuKeyDown(new TpuKeyEventArgs(enumKeys.Shift));
                application.Press(enumKeys.Left, enumKeys.Left);
                application.TpuKeyUp(new TpuKeyEventArgs(enumKeys.Shift));
                PressButton(application, pad, (int)TpuAlphaPad.ButtonType.delete, enumKeys.Enter);
                Assert.Equal("Pat", popup.Value);

                PressButton(application, pad, (int)TpuAlphaPad.ButtonType.symbols, enumKeys.Enter);
                // The left arrow button is also named "<", so it is excluded. Exactly one "<"
                // symbol remains, and it is disabled because the example screen filtered it, while
                // "+" stays usable.
                Assert.Single(pad._buttons, b => b.Name == "<" && b.Type != (int)TpuAlphaPad.ButtonType.left);
                Assert.DoesNotContain(pad._buttons, b => b.Enabled && b.Name == "<" && b.Type != (int)TpuAlphaPad.ButtonType.left);
                Assert.Contains(pad._buttons, b => b.Enabled && b.Name == "+");
                // The n3 button of the symbol page types "$", inserted where the deletion left the
                // cursor, between "Pa" and "t".
                PressButton(application, pad, (int)TpuAlphaPad.ButtonType.n3, enumKeys.Enter);
                Assert.Equal("Pa$t", popup.Value);

                // A space keeps the text that Value selected, and the next letter follows it.
                popup.Value = "Paint";
                // Value "Paint" is selected as a whole, yet a space is added after it rather than
                // replacing it, and "x" follows.
                PressButton(application, pad, (int)TpuAlphaPad.ButtonType.space, enumKeys.Enter);
                PressButton(application, pad, (int)TpuAlphaPad.ButtonType.x, enumKeys.Enter);
                Assert.Equal("Paint x", popup.Value);

                // A value wider than the display, the cursor held back near its start and one
                // letter deleted before the pad is painted again.
                popup.Value = new string('m', 60);
                Picture(pad);
                pad._button = pad.GetButton((int)TpuAlphaPad.ButtonType.left);
                // From the end, 60, 57 held steps leave the cursor at 3; deleting one letter
                // before it leaves 2, and only the final Picture paints again.
                Hold(application, enumKeys.Enter, 57);
                pad._button = pad.GetButton((int)TpuAlphaPad.ButtonType.delete);
                Hold(application, enumKeys.Enter, 1);
                Assert.Equal(2, pad._cursor);
                Picture(pad);
                application.Press(enumKeys.Escape, enumKeys.Escape);
            }
        }

        [Fact]
        public void TheNumberPadReplacesTheSelectionAndF5GoesToOkThenCancels()
        {
            TpuWndDialogs dialogs;
            using (TpuApplication application = StartAt("TpuPopupNumPad", out dialogs))
            {
                // The keys type 8, which replaces the selected preset 12.5 instead of being added
                // to it.
                application.Press(enumKeys.F6, enumKeys.Up, enumKeys.F6);
                Assert.Equal(8, Popup<TpuPopupNumPad>(application).Value);
                // F5 moves to OK, and F6 accepts.
                application.Press(enumKeys.F5, enumKeys.F6);
                Assert.Equal("OK: 8", Answer(dialogs));

                Open(application, dialogs, "TpuPopupNumPad");
                // A second F5 on OK cancels, and the label shows the unchanged preset.
                application.Press(enumKeys.F5, enumKeys.F5);
                Assert.Equal("Cancel: 12.5", Answer(dialogs));
            }
        }

        [Fact]
        public void APadLeavesAFontItIsGivenToItsOwner()
        {
            using (Font shared = new Font("Tahoma", 8F))
            {
                TpuNumPad pad = new TpuNumPad();
                // The pad is handed a font it does not own; disposing the pad must leave that font
                // usable.
                pad.Font = shared;
                pad.Dispose();
                Assert.True(shared.GetHeight() > 0);
            }
        }

        [Fact]
        public void TheNumberPadDeletesEitherSelectionAndTogglesTheDotAndTheSign()
        {
            TpuWndDialogs dialogs;
            using (TpuApplication application = StartAt("TpuPopupNumPad", out dialogs))
            {
                TpuPopupNumPad popup = Popup<TpuPopupNumPad>(application);
                TpuPad pad = popup.Controls.OfType<TpuNumPad>().Single();
                // With the preset selected, delete empties the whole text.
                PressButton(application, pad, (int)TpuNumPad.ButtonType.delete, enumKeys.F6);
                Assert.Equal("", pad._value.ToString());

                PressButton(application, pad, (int)TpuNumPad.ButtonType.n1, enumKeys.F6);
                PressButton(application, pad, (int)TpuNumPad.ButtonType.n2, enumKeys.F6);
                PressButton(application, pad, (int)TpuNumPad.ButtonType.dot, enumKeys.F6);
                Assert.Equal("12.", pad._value.ToString());
                PressButton(application, pad, (int)TpuNumPad.ButtonType.n5, enumKeys.F6);
                Assert.Equal("12.5", pad._value.ToString());
                // A second dot takes the dot out again, together with the digit after it: "12.5"
                // becomes "12".
                PressButton(application, pad, (int)TpuNumPad.ButtonType.dot, enumKeys.F6);
                Assert.Equal("12", pad._value.ToString());
                // plusMinus flips the sign each time: 12 becomes -12 and back.
                PressButton(application, pad, (int)TpuNumPad.ButtonType.plusMinus, enumKeys.F6);
                Assert.Equal(-12, popup.Value);
                PressButton(application, pad, (int)TpuNumPad.ButtonType.plusMinus, enumKeys.F6);
                Assert.Equal(12, popup.Value);
                // F5 twice: to OK, then cancel, which closes the pad.
                application.Press(enumKeys.F5, enumKeys.F5);
            }
        }

        [Fact]
        public void TheTunePadStepsTheValueWithinMinAndMax()
        {
            TpuWndDialogs dialogs;
            using (TpuApplication application = StartAt("TpuPopupTunePad", out dialogs))
            {
                TpuPopupTunePad popup = Popup<TpuPopupTunePad>(application);
                // The default selection adds one increment: 50 becomes 55.
                application.Press(enumKeys.F6);
                Assert.Equal(55, popup.Value);
                popup.Value = 98;
                // 98 plus 5 is capped at Max, 100.
                application.Press(enumKeys.F6);
                Assert.Equal(100, popup.Value);
                popup.Value = 3;
                // Right selects the button that subtracts; 3 minus 5 stops at Min, 0.
                application.Press(enumKeys.Right, enumKeys.F6);
                Assert.Equal(0, popup.Value);
                // F5 moves to OK and F6 accepts, so the label reads OK with the final value.
                application.Press(enumKeys.F5, enumKeys.F6);
                Assert.Equal("OK: 0", Answer(dialogs));
            }
        }

        [Fact]
        public void TheMessagePopupsGiveTheChosenButton()
        {
            TpuWndDialogs dialogs;
            using (TpuApplication application = StartAt("TpuPopupMessage", out dialogs))
            {
                // Right moves from the default Yes to No.
                application.Press(enumKeys.Right, enumKeys.Enter);
                Assert.Equal("Result: No", Answer(dialogs));

                Open(application, dialogs, "TpuPopupFullscreen");
                // Enter takes the default button, Close.
                application.Press(enumKeys.Enter);
                Assert.Equal("Result: Close", Answer(dialogs));
            }
        }

        private static IEnumerable<string> Colours()
        {
            yield return "Red";
            yield return "Blue";
        }

        [Fact]
        public void TheSelectPopupPreselectsAndSkipsTheTitleRow()
        {
            TpuWndDialogs dialogs;
            using (TpuApplication application = StartAt("TpuPopupSelect", out dialogs))
            {
                // Enter accepts the preselected Green.
                application.Press(enumKeys.Enter);
                Assert.Equal("OK: Green", Answer(dialogs));

                Open(application, dialogs, "TpuPopupSelect (table)");
                // The title row is never selected: after these keys the cursor is on the third
                // row, which is answered by its first column.
                application.Press(enumKeys.Up, enumKeys.Down, enumKeys.Down, enumKeys.Down, enumKeys.Enter);
                Assert.Equal("OK: N3", Answer(dialogs));

                // The list may be an iterator.
                application.TpuShowPopup(dialogs, new TpuPopupSelect("Colour:", Colours()));
                application.Press(enumKeys.Down, enumKeys.Enter);
                Assert.Equal("OK: Blue", Answer(dialogs));

                Open(application, dialogs, "TpuPopupText");
                Assert.Contains("Nozzles", Popup<TpuPopupText>(application).Controls.OfType<TpuTextBox>().Single().Text);
                // The text popup closes on Escape and is answered only with Closed.
                application.Press(enumKeys.Escape);
                Assert.Equal("Closed", Answer(dialogs));
            }
        }

        [Fact]
        public void TheBrowserOpensFoldersAndGivesTheChosenFile()
        {
            TpuWndDialogs dialogs;
            using (TpuApplication application = StartAt("TpuPopupBrowser", out dialogs))
            {
                TpuBrowser browser = Popup<TpuPopupBrowser>(application).Controls.OfType<TpuBrowser>().Single();
                application.Press(enumKeys.Enter);
                // Path is relative to the program folder, so the root reads as empty.
                Assert.Equal("", browser.Path);
                // The program folder through the filter *.htm: its folders and none of its files.
                string[] folders = Directory.GetDirectories(Pendant.ProgramFolder).Select(Path.GetFileName).ToArray();
                // One name is taken per Down; the last Down may repeat the end of the list, which
                // Distinct removes.
                List<string> listed = new List<string> { browser.Selection.Name };
                foreach (string folder in folders)
                {
                    application.Press(enumKeys.Down);
                    listed.Add(browser.Selection.Name);
                }
                Assert.Equal(folders.OrderBy(f => f), listed.Distinct().OrderBy(f => f));
                // Up is pressed at most once per folder until Documentation is selected.
                Seek(application, enumKeys.Up, folders.Length, () => browser.Selection.Name == "Documentation");
                application.Press(enumKeys.Enter);
                // Entering a folder keeps the popup open.
                Assert.Single(application.Controls.OfType<TpuPopupBrowser>());
                // Down and Enter pick a help page; the answer is its path from the root, joined
                // with '/'.
                application.Press(enumKeys.Down, enumKeys.Enter);
                Assert.Equal("Selection: Documentation/DRAVEVIO.Robotics.Paint.TPU.Screens.TpuWndDiagnosis.de.htm", Answer(dialogs));

                Open(application, dialogs, "TpuPopupBrowseFolder");
                TpuFolderTree tree = Popup<TpuPopupBrowseFolder>(application).Controls.OfType<TpuFolderTree>().Single();
                // The folder tree is searched with Down until Resources is selected.
                Seek(application, enumKeys.Down, folders.Length, () => tree.GetSelection().Name == "Resources");
                application.Press(enumKeys.Enter);
                Assert.Equal("Selection: Resources", Answer(dialogs));
            }
        }

        [Fact]
        public void TheWindowDialogsAnswerWhenTheyClose()
        {
            TpuWndDialogs dialogs;
            using (TpuApplication application = StartAt("TpuWndMessageBox", out dialogs))
            {
                // F3 answers No; the box closes, this screen is active again, and its Closed
                // handler has written the label.
                application.Press(enumKeys.F3);
                Assert.Same(dialogs, application.ActiveScreen);
                Assert.Equal("DlgResult: No", Answer(dialogs));

                Open(application, dialogs, "TpuWndSelect");
                // Enter accepts the preselected Robot 2.
                application.Press(enumKeys.Enter);
                Assert.Equal("OK: Robot 2", Answer(dialogs));
                Open(application, dialogs, "TpuWndSelect");
                // Escape cancels, yet the selection moved to Robot 3 is still reported.
                application.Press(enumKeys.Down, enumKeys.Escape);
                Assert.Equal("Cancel: Robot 3", Answer(dialogs));
            }
        }

        [Fact]
        public void TheWizardMovesBetweenItsPagesAndEndsWithOkCancelOrAbort()
        {
            TpuWndDialogs dialogs;
            using (TpuApplication application = StartAt("TpuWndWizard", out dialogs))
            {
                TpuWndWizard wizard = (TpuWndWizard)application.ActiveScreen;
                // F2 on the first page stays there; only the shown page is one of the wizard's
                // controls.
                application.Press(enumKeys.F2);
                Assert.True(wizard.Controls.Contains(wizard.Pages[0]));
                // F3 twice goes to the third page, and F2 goes back to the second.
                application.Press(enumKeys.F3, enumKeys.F3, enumKeys.F2);
                Assert.True(wizard.Controls.Contains(wizard.Pages[1]));
                Assert.False(wizard.Controls.Contains(wizard.Pages[2]));
                application.Press(enumKeys.F3);
                Assert.True(wizard.Controls.Contains(wizard.Pages[2]));
                Assert.False(wizard.Controls.Contains(wizard.Pages[1]));
                // On the last page the Next item reads Finish, and F3 there ends the wizard with
                // OK.
                Assert.Equal("Finish", application.Controls.OfType<TpuShortcutBar.TpuShortcutMenu>().Single().GetItem("Next").Text);
                application.Press(enumKeys.F3);
                Assert.Equal("Result: OK", Answer(dialogs));

                Open(application, dialogs, "TpuWndWizard");
                // F4 ends the wizard with Cancel.
                application.Press(enumKeys.F4);
                Assert.Equal("Result: Cancel", Answer(dialogs));
                Open(application, dialogs, "TpuWndWizard");
                // Escape ends it with Abort.
                application.Press(enumKeys.Escape);
                Assert.Equal("Result: Abort", Answer(dialogs));
            }
        }
    }
}
