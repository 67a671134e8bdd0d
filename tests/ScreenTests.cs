/*
 * UI tests that start the whole application through Pendant, with the shipped configuration or an
 * edited copy of it, press pendant keys, and then check the active screen, the title bar text and
 * the controls shown. FailingCheck and ThrowingCheck are diagnosis entries that a test plugs in by
 * naming their full type in the diagnosis plug-in's Items attribute. The helper methods find the
 * title bar, the shortcut menu and the diagnosis plug-in element, and StartAtMain waits until the
 * main menu is up. Each test disposes its application through using, and the language test
 * switches back to English when it ends.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

using DRAVEVIO.Robotics.Paint.Resources;
using DRAVEVIO.Robotics.Paint.TPU.Controls;
using DRAVEVIO.Robotics.Paint.TPU.Screens;
using Xunit;

namespace DRAVEVIO.Robotics.Paint.TPU.Tests
{
    /// <summary>
    /// A diagnosis entry that always fails.
    /// </summary>
    public class FailingCheck : ITpuTpuWndDiagnosisEntry
    {
        /// <summary>
        /// Appears as the entry's text in the diagnosis grid.
        /// </summary>
        public string CheckText { get { return "Paint supply"; } }

        /// <summary>
        /// Shown in the details box once this entry's row is selected.
        /// </summary>
        public string ErrorDetails { get { return "No paint pressure"; } }

        /// <summary>
        /// Returning false makes its grid row read "Failed" and keeps the diagnosis screen open.
        /// </summary>
        public bool Check() { return false; }
    }

    /// <summary>
    /// A diagnosis entry whose check throws.
    /// </summary>
    public class ThrowingCheck : ITpuTpuWndDiagnosisEntry
    {
        public string CheckText { get { return "Paint pump"; } }

        /// <summary>
        /// No details are given here, so the details box shows the exception's message instead.
        /// </summary>
        public string ErrorDetails { get { return null; } }

        /// <summary>
        /// Throwing counts as a failed check rather than breaking the diagnosis screen.
        /// </summary>
        public bool Check() { throw new InvalidOperationException("The pump does not answer"); }
    }

    public class ScreenTests
    {
        /// <summary>
        /// Prefix of the full type names that the configuration uses for screens and plug-ins.
        /// </summary>
        private const string ScreensNamespace = "DRAVEVIO.Robotics.Paint.TPU.Screens.";

        private static TpuWndTitleBar TitleBar(TpuApplication application)
        {
            // Single also makes sure that exactly one title bar is present.
            return application.Controls.OfType<TpuWndTitleBar>().Single();
        }

        private static TpuApplication StartAtMain(Action<XmlDocument> edit = null)
        {
            // Start pumps messages for only about 100 ms, which may be before the main menu has
            // become the active screen.
            TpuApplication application = Pendant.Start(edit);
            // Waits at most 5 s; if the main menu never comes up, the test fails on its asserts
            // instead of hanging.
            Pendant.Pump(() => application.ActiveScreen is TpuWndMain);
            return application;
        }

        [Fact]
        public void TheStartShowsTheMainMenuUnderTheTitleBar()
        {
            using (TpuApplication application = StartAtMain())
            {
                TpuWndMain main = (TpuWndMain)application.ActiveScreen;
                Assert.Equal("Main menu", TitleBar(application).Text);
                TpuLabel indicator = TitleBar(application).Controls.OfType<TpuLabel>().Single(l => l.Text == "Robot 1");
                Assert.Equal(260, indicator.Left);
                // The main menu lists the configured screens in configuration order.
                Assert.Equal(new[] { "Settings", "Service", "Dialogs" }, main.Screens.Select(s => s.GetWindowName()).ToArray());
                TpuLabel info = main.Controls.OfType<TpuLabel>().Single();
                Assert.True(info.Visible);
                Assert.Equal("Paint robot 1 - teach pendant", info.Text);
            }
        }

        [Fact]
        public void ALockedScreenShowsItsRestrictionInsteadOfOpening()
        {
            using (TpuApplication application = StartAtMain())
            {
                TpuWindowBase main = application.ActiveScreen;
                // Only the locked Service item gets the lock overlay.
                Assert.Equal(new[] { -1, 1, -1 }, main.Controls.OfType<TpuListView>().Single().Items.Select(i => i.OverlayIndex).ToArray());
                // Right moves the selection to the second item, Service, and Enter tries to open
                // it.
                application.Press(enumKeys.Right, enumKeys.Enter);
                // The main menu stays active because the locked screen was not opened.
                Assert.Same(main, application.ActiveScreen);
                // The restriction text appears as a visible label on the application, not on the
                // main screen.
                Assert.Contains(application.Controls.OfType<TpuLabel>(), l => l.Visible && l.Text == "Service is locked: log in as a service technician.");
            }
        }

        [Fact]
        public void TheSubMenuNamesItselfListsItsScreensAndSkipsUnknownTypes()
        {
            using (TpuApplication application = StartAtMain(configuration =>
            {
                XmlElement unknown = configuration.CreateElement("Screen");
                unknown.SetAttribute("Type", ScreensNamespace + "NoSuchScreen");
                // Clone is needed because an XmlNode can have only one parent; one copy goes to
                // the top level and the other into the first Screen entry, Settings.
                configuration.SelectSingleNode("/TPU/Screens").AppendChild(unknown.Clone());
                configuration.SelectSingleNode("/TPU/Screens/Screen").AppendChild(unknown);
            }))
            {
                // Three screens remain even though an extra Screen entry was added, so the unknown
                // type was skipped at the top level.
                Assert.Equal(3, application.Screens.Count);
                application.Press(enumKeys.Enter);
                TpuWndMenu settings = (TpuWndMenu)application.ActiveScreen;
                Assert.Equal("Settings", TitleBar(application).Text);
                // The unknown type is skipped in the submenu as well.
                Assert.Equal(new[] { "Language", "Diagnosis" }, settings.Screens.Select(s => s.GetWindowName()).ToArray());
                // Enter opens the first submenu item, Language.
                application.Press(enumKeys.Enter);
                Assert.IsType<TpuWndLanguage>(application.ActiveScreen);
            }
        }

        [Fact]
        public void OkInTheLanguageQuestionSwitchesEveryTextAndClosesTheWindow()
        {
            using (TpuApplication application = StartAtMain())
            {
                try
                {
                    // The first Enter opens Settings and the second opens Language.
                    application.Press(enumKeys.Enter, enumKeys.Enter);
                    Assert.Equal(new[] { "OK", "Cancel" }, new[] { "mitemOk", "mitemCancel" }.Select(id => ShortcutText(application, id)).ToArray());
                    // This key sequence answers the language question with OK.
                    application.Press(enumKeys.F2, enumKeys.Left, enumKeys.Enter);
                    // Switching the language and closing the window back to the menu can take
                    // longer than one press, so this waits for the menu.
                    Pendant.Pump(() => application.ActiveScreen is TpuWndMenu);

                    Assert.Equal("de", application.Language.ID);
                    // The menu title is shown in German, so existing texts were updated and not
                    // only newly created ones.
                    Assert.Equal("Einstellungen", TitleBar(application).Text);
                    application.Press(enumKeys.Enter);
                    Assert.Equal("Sprache", TitleBar(application).Text);
                    Assert.Equal("Abbrechen", ShortcutText(application, "mitemCancel"));
                    application.Press(enumKeys.Enter);
                    // The confirmation popup is built in the new language as well.
                    Assert.Contains(application.Controls.OfType<TpuPopupMessage>().Single().Controls.OfType<TpuButton>(), b => b.Text == "Abbrechen");
                }
                finally
                {
                    // Puts English back on the shared ResourceManager so that later tests see
                    // English texts.
                    Pendant.LoadLanguage("en");
                }
            }
        }

        [Fact]
        public void CancelInTheLanguageQuestionChangesNothingAndItsShortcutClosesTheWindow()
        {
            using (TpuApplication application = StartAtMain())
            {
                // Settings, Language, then the question appears and the fourth Enter answers it
                // with Cancel.
                application.Press(enumKeys.Enter, enumKeys.Enter, enumKeys.Enter, enumKeys.Enter);
                // An extra pump lets any late language switch or screen change happen before the
                // asserts.
                Pendant.Pump();
                Assert.Equal("en", application.Language.ID);
                Assert.IsType<TpuWndLanguage>(application.ActiveScreen);
                Assert.Empty(application.Controls.OfType<TpuPopupMessage>());
                // F3 is pressed with no popup open and goes back to the Settings menu.
                application.Press(enumKeys.F3);
                Assert.IsType<TpuWndMenu>(application.ActiveScreen);
            }
        }

        private static string ShortcutText(TpuApplication application, string id)
        {
            // Single also makes sure that exactly one shortcut menu is present.
            return application.Controls.OfType<TpuShortcutBar.TpuShortcutMenu>().Single().GetItem(id).Text;
        }

        private static XmlElement DiagnosisPlugIn(XmlDocument configuration)
        {
            // Selects the plug-in whose Type is the diagnosis screen's full name; the cast assumes
            // it exists.
            return (XmlElement)configuration.SelectSingleNode("/TPU/PlugIns/PlugIn[@Type='" + ScreensNamespace + "TpuWndDiagnosis']");
        }

        [Fact]
        public void AFailingCheckKeepsTheDiagnosisOpenWithItsDetails()
        {
            using (TpuApplication application = Pendant.Start(configuration =>
                DiagnosisPlugIn(configuration).SetAttribute("Items", ScreensNamespace + "DocumentationCheck;DRAVEVIO.Robotics.Paint.TPU.Tests.FailingCheck;DRAVEVIO.Robotics.Paint.TPU.DataManager")))
            {
                // In this setup the diagnosis screen is the one that becomes active after start.
                Pendant.Pump(() => application.ActiveScreen is TpuWndDiagnosis);
                TpuWndDiagnosis diagnosis = (TpuWndDiagnosis)application.ActiveScreen;
                TpuGrid grid = diagnosis.Controls.OfType<TpuGrid>().Single();
                TpuTextBox details = diagnosis.Controls.OfType<TpuTextBox>().Single();
                // Waits until both checks have run and the second row shows its result.
                Pendant.Pump(() => grid.Items.Rows == 2 && grid.Items[1, 1].Text == "Failed");
                // A further pump gives the screen time to move on, which the assert below rules
                // out after a failure.
                Pendant.Pump();

                Assert.Same(diagnosis, application.ActiveScreen);
                Assert.Equal(2, grid.Items.Rows);
                // The grid is indexed as [column, row]: column 0 holds the check text and column 1
                // the result.
                Assert.Equal(new[] { "Help pages", "OK", "Paint supply", "Failed" }, new[] { grid.Items[0, 0].Text, grid.Items[1, 0].Text, grid.Items[0, 1].Text, grid.Items[1, 1].Text });
                Assert.Equal(2, grid.Items[0, 1].ImageIndex);
                // Down selects the failed row and fills the details box from its ErrorDetails; Up
                // goes back to the passing row and empties it.
                application.Press(enumKeys.Down);
                Assert.Equal("No paint pressure", details.Text);
                application.Press(enumKeys.Up);
                Assert.Equal(string.Empty, details.Text);
            }

            // A check that throws has failed too, with the exception's message as its details.
            using (TpuApplication application = Pendant.Start(configuration =>
                DiagnosisPlugIn(configuration).SetAttribute("Items", ScreensNamespace + "DocumentationCheck;DRAVEVIO.Robotics.Paint.TPU.Tests.ThrowingCheck")))
            {
                Pendant.Pump(() => application.ActiveScreen is TpuWndDiagnosis);
                TpuWndDiagnosis diagnosis = (TpuWndDiagnosis)application.ActiveScreen;
                TpuGrid grid = diagnosis.Controls.OfType<TpuGrid>().Single();
                Pendant.Pump(() => grid.Items.Rows == 2 && grid.Items[1, 1].Text == "Failed");
                Pendant.Pump();

                Assert.Same(diagnosis, application.ActiveScreen);
                Assert.Equal(new[] { "Paint pump", "Failed" }, new[] { grid.Items[0, 1].Text, grid.Items[1, 1].Text });
                application.Press(enumKeys.Down);
                // The exception's message becomes the details of the throwing check.
                Assert.Equal("The pump does not answer", diagnosis.Controls.OfType<TpuTextBox>().Single().Text);
            }
        }

        [Fact]
        public void F1OpensTheScreensHelpPageAndClosesIt()
        {
            using (TpuApplication application = StartAtMain())
            {
                // F1 opens the help page of the active screen, here the main menu.
                application.Press(enumKeys.F1);
                TpuWndHelp help = Assert.IsType<TpuWndHelp>(application.ActiveScreen);
                Assert.Contains("The main menu lists the screens", help.Controls.OfType<TpuHtmlViewer>().Single().Html);
                Assert.Equal("Help", TitleBar(application).Text);
                // A second F1 closes help and returns to the screen it was opened from.
                application.Press(enumKeys.F1);
                Assert.IsType<TpuWndMain>(application.ActiveScreen);
            }
        }

        [Fact]
        public void F1WhereNoHelpPageExistsChangesNothing()
        {
            using (TpuApplication application = StartAtMain(configuration =>
            {
                XmlElement select = configuration.CreateElement("Screen");
                select.SetAttribute("Type", ScreensNamespace + "TpuWndSelect");
                // Put first, so that Enter on the main menu opens this screen.
                configuration.SelectSingleNode("/TPU/Screens").PrependChild(select);
            }))
            {
                application.Press(enumKeys.Enter);
                TpuWindowBase select = Assert.IsType<TpuWndSelect>(application.ActiveScreen);
                // This screen has no help page, so F1 must leave it active and open nothing.
                application.Press(enumKeys.F1);
                Assert.Same(select, application.ActiveScreen);
            }

            // Without a main window or the diagnosis no screen is active: F1 finds no page either.
            using (TpuApplication application = Pendant.Start(configuration =>
            {
                XmlElement root = configuration.DocumentElement;
                root.RemoveChild(root.SelectSingleNode("Main"));
                XmlElement diagnosis = DiagnosisPlugIn(configuration);
                // With both removed, no screen becomes active after start.
                diagnosis.ParentNode.RemoveChild(diagnosis);
            }))
            {
                application.Press(enumKeys.F1);
                // F1 with no active screen opens nothing and throws nothing.
                Assert.Null(application.ActiveScreen);
            }
        }

        [Fact]
        public void AClickOnTheTitleBarGoesBack()
        {
            using (TpuApplication application = StartAtMain())
            {
                application.Press(enumKeys.Enter);
                Assert.IsType<TpuWndMenu>(application.ActiveScreen);
                // Control.OnClick is protected, so reflection raises the title bar's Click without
                // any real mouse input.
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(TitleBar(application), new object[] { EventArgs.Empty });
                // Lets the screen change that the click triggers finish before the assert.
                Pendant.Pump();
                Assert.IsType<TpuWndMain>(application.ActiveScreen);
            }
        }
    }
}
