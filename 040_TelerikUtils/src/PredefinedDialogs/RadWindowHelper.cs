using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Telerik.Windows.Controls;

namespace TelerikUtils.PredefinedDialogs
{
    public class RadWindowHelper
    {
        /// <summary>
        /// Built once on first read of ResourceDictionary and reused afterwards; the lazy init has
        /// no lock, so two threads reading it at once could each build their own dictionary.
        /// </summary>
        private static ResourceDictionary _resourceDictionary;

        //Implements Telerik Glyph icons using a ResourceDictionary
        public static ResourceDictionary ResourceDictionary
        {
            get
            {
                // The relative component Uri resolves only while the TelerikUtils assembly is
                // loaded and ships GlyphDictionary.xaml at this path.
                return _resourceDictionary ?? (_resourceDictionary = new ResourceDictionary
                {
                    Source = new System.Uri("TelerikUtils;component/Glyphs/GlyphDictionary.xaml", System.UriKind.Relative)
                });
            }
        }

        /// <summary>
        /// Method wrapping RadWindow.Alert() with Header to be used with full bindings, no Dispatchers used.
        /// The original Alert method  not working properly when dispatched as a job in single thread
        /// queue because the window is parented to another's thread window causing issue (interaction ended prematurely).
        /// Wraps the action to Dispatch with Invoking to STA Thread.
        /// </summary>
        /// <param name="content">Content</param>
        /// <param name="header">Header</param>
        /// <param name="owner">Owner control</param>
        public static void ShowErrorMB(object content, string header, ContentControl owner = null)
        {
            // Invoke blocks the calling thread until the lambda has run on the UI thread, so this
            // may be called from a worker thread, and the dialog is parented to a window of the
            // same thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Content is turned to text with ToString, so a null content throws inside the
                // dispatched lambda and the exception comes back to the caller through Invoke.
                var dialogParam = new DialogParameters
                {
                    Header = header,
                    Content = new System.Windows.Controls.TextBlock
                    {
                        Text = content.ToString(),
                        VerticalAlignment = VerticalAlignment.Center,
                        TextWrapping = TextWrapping.NoWrap,
                        Width = 250
                    },
                    Owner = owner ?? Application.Current.MainWindow,
                    DialogStartupLocation = WindowStartupLocation.CenterOwner,
                };
                // Alert blocks until closed, so Invoke returns only after the user dismisses the
                // dialog.
                RadWindow.Alert(dialogParam);
            });
        }

        /// <summary>
        /// Method wrapping RadWindow.Confirm() with Header to be used with full bindings.
        /// Works on the main STA Thread (do NOT use Dispatchers).
        /// </summary>
        /// <param name="content">Content</param>
        /// <param name="header">Header</param>
        /// <param name="owner">Owner control</param>
        /// <param name="okContent">Text on OK button</param>
        /// <param name="cancelContent">Text on cancle button</param>
        /// <returns>
        /// boolean True if the OK was selected, False if Cancel was selected
        /// </returns>
        public static bool ShowQuestionMB(object content, string header, ContentControl owner = null, string okContent = null, string cancelContent = null)
        {
            // Stays false unless the Closed handler sees DialogResult true, so closing the window
            // without pressing OK counts as Cancel.
            bool res = false;
            var dialogParam = new DialogParameters
            {
                Header = header,
                Content = new System.Windows.Controls.TextBlock
                {
                    Text = content.ToString(),
                    VerticalAlignment = VerticalAlignment.Center,
                    TextWrapping = TextWrapping.NoWrap,
                    Width = 250
                },
                Owner = owner ?? Application.Current.MainWindow,
                DialogStartupLocation = WindowStartupLocation.CenterOwner,
                Closed = (sender, args) => { if (args.DialogResult == true) res = true; } // OK
            };
            // Null, empty or whitespace-only labels fall back to the Czech defaults below.
            if(!String.IsNullOrWhiteSpace(okContent))
            {
                dialogParam.OkButtonContent = okContent;
            }
            else
            {
                dialogParam.OkButtonContent = "Ano";
            }
            if (!String.IsNullOrWhiteSpace(cancelContent))
            {
                dialogParam.CancelButtonContent = cancelContent;
            }
            else
            {
                dialogParam.CancelButtonContent = "Ne";
            }
            // Confirm is run directly on the calling thread and must block until Closed has fired,
            // otherwise res is read before it is set; calling from a non-UI thread fails because
            // the controls were created here.
            RadWindow.Confirm(dialogParam);

            return res;
        }


        /// <summary>
        /// Method wrapping RadWindow.Alert() with Header to be used with full bindings.
        /// Works on the main STA Thread (do NOT use Dispatchers).
        /// </summary>
        /// <param name="content">Content</param>
        /// <param name="header">Header</param>
        /// <param name="owner">Owner control</param>
        public static void ShowInfoMB(string content, string header, ContentControl owner = null)
        {
            // Same pattern as ShowErrorMB: the dialog runs on the UI thread and the caller waits
            // for it to close.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var dialogParam = new DialogParameters
                {
                    Header = header,
                    Content = new System.Windows.Controls.TextBlock
                    {
                        Text = content,
                        VerticalAlignment = VerticalAlignment.Center,
                        TextWrapping = TextWrapping.NoWrap,
                        Width = 250
                    },
                    Owner = owner ?? Application.Current.MainWindow,
                    DialogStartupLocation = WindowStartupLocation.CenterOwner,
                    IconContent = null
                };
                RadWindow.Alert(dialogParam);
            });
        }

        /// <summary>
        /// Method wrapping RadWindow.Prompt() with Header to be used with full bindings.
        /// Works on the main STA Thread (do NOT use Dispatchers).
        /// </summary>
        /// <param name="content">Content</param>
        /// <param name="header">Header</param>
        /// <returns>Returns the input value, or Null if was canceled.</returns>
        public static string ShowPrompt(string content, string header, string defaultResult = null, ContentControl owner = null)
        {
            // Stays null for Cancel or a closed window, so callers can tell cancel apart from an
            // empty entry.
            string res = null;
            var dialogParam = new DialogParameters
            {
                Header = header,
                Content = content,
                Owner = owner ?? Application.Current.MainWindow,
                DialogStartupLocation = WindowStartupLocation.CenterOwner,
                DefaultPromptResultValue = defaultResult,
                Closed = (sender, args) => { if (args.DialogResult == true) res = args.PromptResult; } // OK
            };
            // Like Confirm, Prompt runs on the calling thread and res is only valid once it has
            // blocked until close.
            RadWindow.Prompt(dialogParam);
            return res;
        }

        /// <summary>
        /// Method wrapping RadWindow.Alert() with Header to be used with full bindings.
        /// Works on the main STA Thread (do NOT use Dispatchers).
        /// </summary>
        /// <param name="content">Content</param>
        /// <param name="header">Header</param>
        /// <param name="owner">Owner control</param>
        public static void ShowWarningMB(string content, string header, ContentControl owner = null)
        {
            // Preferred way to display this content is a status bar, or even fading colours in label.
            // Using a message box is annoying.
            ShowErrorMB(content, header, owner);
        }
    }
}
