/*
 * Tests the wizard base view model's navigation rules with a minimal Wizard that builds one page
 * per PageSpecialFunctions flag, indexed by position. Initialize and the Next and Previous
 * commands complete asynchronously, so every step is followed by WaitFor polling until the wizard
 * is Ready on the expected page. Leaving a page goes through Validate, which here returns the
 * settable Accept field. CurrentStatus, set through Status, decides whether Next and Close are
 * enabled. Each test builds its own wizard, so no state passes between tests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using VideoOS.Administration.WpfControls.Wizards;
using Xunit;

namespace VideoOS.Tests.AdminClient
{
    /// <summary>
    /// The admin client's wizards (128): the base view model's step rules as the move-hardware and
    /// firmware wizards use them: Next and Previous through the pages, pages skipped in one
    /// direction, points of no return, pages that are not valid or refuse to be left, and the close
    /// rule of a busy page.
    /// </summary>
    public class WizardTests
    {
        private sealed class Page : WizardPageBaseViewModel
        {
            /// <summary>
            /// This is what Validate returns; false makes the page refuse to be left even when its
            /// status is Valid.
            /// </summary>
            public bool Accept = true;

            /// <summary>
            /// The property is write-only, so a test can set the protected CurrentStatus from
            /// outside.
            /// </summary>
            public PageStatus Status
            {
                set { CurrentStatus = value; }
            }

            protected override bool Validate()
            {
                return Accept;
            }
        }

        private sealed class Wizard : WizardBaseViewModel
        {
            private readonly WizardPageMetadata[] m_metadata;
            public readonly Page[] Pages;

            public Wizard(params PageSpecialFunctions[] functions)
            {
                m_metadata = new WizardPageMetadata[functions.Length];
                Pages = new Page[functions.Length];
                for (int i = 0; i < functions.Length; i++)
                {
                    // The page index is the flag's position, so metadata i always pairs with
                    // Pages[i].
                    m_metadata[i] = new WizardPageMetadata(i, functions[i]);
                    Pages[i] = new Page();
                }
            }

            protected override IEnumerable<WizardPageMetadata> InitializePages()
            {
                return m_metadata;
            }

            protected override WizardPageBaseViewModel FindPageViewModel(WizardPageMetadata metadata)
            {
                // The lookup is by reference in the metadata array, so it relies on the base class
                // passing back the same instances that InitializePages returned.
                return Pages[Array.IndexOf(m_metadata, metadata)];
            }
        }

        /// <summary>
        /// Navigation runs on the thread pool; the step is over when the wizard is Ready on the
        /// expected page (or, for a refused step, when it stays where it was).
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            // The loop polls every 10 ms for up to 10 seconds; the final assert fails the test if
            // the condition is still false.
            while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(10))
                Thread.Sleep(10);
            Assert.True(condition());
        }

        private static void Next(Wizard wizard)
        {
            Assert.True(wizard.NextCommand.Command.CanExecute(null));
            wizard.NextCommand.Command.Execute(null);
        }

        private static bool IsOn(Wizard wizard, int page)
        {
            // Requiring Ready keeps a step that is still under way from counting as arrived.
            return wizard.State == WizardBaseViewModel.WizardState.Ready && wizard.CurrentPage == wizard.Pages[page];
        }

        [Fact]
        public void NextAndPreviousStepThroughThePagesAndSkipThoseMarkedForTheDirection()
        {
            // Page 1 is skipped going forward and page 3 going back, so Next visits 0, 2, 3, 4 and
            // Previous from 4 goes to 2, then 1.
            var wizard = new Wizard(PageSpecialFunctions.None, PageSpecialFunctions.SkipInForwardNavigation,
                                    PageSpecialFunctions.None, PageSpecialFunctions.SkipInBackNavigation, PageSpecialFunctions.None);
            wizard.Initialize();
            WaitFor(() => IsOn(wizard, 0));
            // The first page has no page before it, so Previous is disabled.
            Assert.False(wizard.PreviousCommand.Command.CanExecute(null));

            Next(wizard);
            WaitFor(() => IsOn(wizard, 2));
            Next(wizard);
            WaitFor(() => IsOn(wizard, 3));
            Next(wizard);
            WaitFor(() => IsOn(wizard, 4));
            // Next is disabled on the last page.
            Assert.False(wizard.NextCommand.Command.CanExecute(null));

            wizard.PreviousCommand.Command.Execute(null);
            WaitFor(() => IsOn(wizard, 2));
            wizard.PreviousCommand.Command.Execute(null);
            // Page 1 is skipped only going forward, so Previous stops on it.
            WaitFor(() => IsOn(wizard, 1));
        }

        [Fact]
        public void APageThatIsNotValidOrRefusesToBeLeftKeepsTheWizardOnIt()
        {
            var wizard = new Wizard(PageSpecialFunctions.None, PageSpecialFunctions.None);
            wizard.Initialize();
            WaitFor(() => IsOn(wizard, 0));

            // An Invalid status disables Next outright, before Validate is ever asked.
            wizard.Pages[0].Status = WizardPageBaseViewModel.PageStatus.Invalid;
            Assert.False(wizard.NextCommand.Command.CanExecute(null));

            wizard.Pages[0].Status = WizardPageBaseViewModel.PageStatus.Valid;
            wizard.Pages[0].Accept = false;
            Next(wizard);
            // The pause gives the refused step time to run, so the check below sees where the
            // wizard ended up rather than where it started.
            Thread.Sleep(200);
            WaitFor(() => IsOn(wizard, 0));

            wizard.Pages[0].Accept = true;
            Next(wizard);
            WaitFor(() => IsOn(wizard, 1));
        }

        [Fact]
        public void APointOfNoReturnAndABusyPageHoldTheUserWhereTheyAre()
        {
            // The flags combine with |, so page 1 is both a point of no return and not closable
            // while busy.
            var wizard = new Wizard(PageSpecialFunctions.None, PageSpecialFunctions.NoReturnPoint | PageSpecialFunctions.NoCloseWhenBusy);
            wizard.Initialize();
            WaitFor(() => IsOn(wizard, 0));
            Next(wizard);
            WaitFor(() => IsOn(wizard, 1));

            // Once the wizard is on a no-return page, Previous is disabled.
            Assert.False(wizard.PreviousCommand.Command.CanExecute(null));
            Assert.True(wizard.CloseCommand.Command.CanExecute(null));
            wizard.Pages[1].Status = WizardPageBaseViewModel.PageStatus.Busy;
            // Close becomes disabled as soon as the page's status turns Busy.
            Assert.False(wizard.CloseCommand.Command.CanExecute(null));
        }
    }
}
