/*
 * Builds and maintains the main window's docking layout as plugin windows register. The first
 * RegisterWindow call creates the docking user control and moves the registering window's ribbon
 * into the main dock panel. It then adds a windows drop-down and an exit button to that ribbon,
 * and places the window as the fixed document pane. Each later call adds a hidden pane docked
 * right, plus a checkbox in the shared drop-down panel that shows or hides it. SetActiveWindow and
 * SetHiddenWindow look up panes by name in the same docking control, so they depend on
 * RegisterWindow having run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using TelerikUtils.PredefinedDialogs;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;
using Telerik.Windows.Controls.RibbonView;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.GisCore.WindowComponents;

namespace WPFAppCommonClasses
{
    public class DockManager : IDockManager, ISingletonService
    {
        private readonly IMainWindow _mainWindow;
        /// <summary>
        /// Created once here and shared by every registration: it becomes the drop-down content on
        /// the first call and collects one visibility checkbox for each later window.
        /// </summary>
        private readonly StackPanel _windowsPanel;
        /// <summary>
        /// Null until the first window is placed; after that, RegisterWindow docks new windows to
        /// the right instead of into the document host.
        /// </summary>
        private RadPaneGroup _documentHost;
        private DockManagerUserControl _dockManagerUserControl;

        public DockManager(IMainWindow mainWindow)
        {
            _mainWindow = mainWindow;
            _windowsPanel = new StackPanel();
        }
        
        /// <summary>
        /// Null until the first RegisterWindow call creates it.
        /// </summary>
        public DockManagerUserControl DockManagerUserControl => _dockManagerUserControl;

        public void RegisterWindow(IWindow pluginWindow)
        {
            // Only the first call builds the docking control and the ribbon additions; later calls
            // reuse them.
            if (_dockManagerUserControl == null)
            {
                // Create UC with telerik dockPanel
                _dockManagerUserControl = new DockManagerUserControl();
                _dockManagerUserControl.TelerikRadDocking.LayoutUpdated += _mainWindow.LayoutUpdated;

                if (pluginWindow is UserControl userControl)
                {
                    var panel = userControl.Content as DockPanel;
                    if (panel != null && panel.Children.Count > 0)
                    {
                        var uiElement = panel.Children[0];
                        // The element is detached first because a WPF element can have only one
                        // logical parent, and adding it while it is still in the old panel would
                        // throw.
                        panel.Children.Remove(uiElement);

                        _mainWindow.MainDockPanel.Children.Add(uiElement);
                        DockPanel.SetDock(uiElement, Dock.Top);

                        RadRibbonDropDownButton windowsPanel = new RadRibbonDropDownButton
                        {
                            Text = "Okna",
                            LargeImage =
                                new BitmapImage(new Uri("/WPFAppCommonClasses;component/Images/Windows.png",
                                    UriKind.Relative)),
                            Size = ButtonSize.Large,
                            DropDownContent = _windowsPanel
                        };

                        // If the moved element is not a RadRibbonView, both buttons are created
                        // but never added.
                        var radRibbonView = uiElement as RadRibbonView;

                        RadRibbonButton button = new RadRibbonButton
                        {
                            Text = "Konec",
                            Command = new RelayCommand(o =>
                            {
                                // The main window closes only when the user confirms the question.
                                if (RadWindowHelper.ShowQuestionMB("Opravdu chcete ukončit aplikaci?", "Ukončení"))
                                {
                                    _mainWindow.Close();
                                }
                            }),
                            LargeImage = new BitmapImage(new Uri("/WPFAppCommonClasses;component/Images/exit.png",
                                UriKind.Relative))
                        };

                        if (radRibbonView != null)
                        {
                            radRibbonView.ApplicationMenu.Items.Add(windowsPanel);
                            radRibbonView.ApplicationMenu.Items.Add(button);
                        }
                    }
                }

                // Added after the ribbon, so the docking control follows it in the main dock
                // panel.
                _mainWindow.MainDockPanel.Children.Add(_dockManagerUserControl);
            }

            // The first registered window becomes a non-closable document pane in a new document
            // host, and it starts Collapsed.
            if (_documentHost == null)
            {
                RadDocumentPane pane = new RadDocumentPane
                {
                    Content = pluginWindow,
                    Name = pluginWindow.Name,
                    CanUserClose = false,
                    Visibility = Visibility.Collapsed
                };
                // The serialization tag equals the pane name, so saved docking layouts can refer
                // to the pane by that name.
                RadDocking.SetSerializationTag(pane, pane.Name);

                var rsc = new RadSplitContainer();
                _dockManagerUserControl.TelerikRadDocking.DocumentHost = rsc;

                _documentHost = new RadPaneGroup();
                rsc.Items.Add(_documentHost);

                _documentHost.AddItem(pane, DockPosition.Top);
            }
            else
            {
                var paneItem = CreateRadPane(pluginWindow);

                var paneGroup = new RadPaneGroup();
                paneGroup.AddItem(paneItem, DockPosition.Top);


                // Each later window gets its own pane group and split container, placed initially
                // on the right side.
                var rsc = new RadSplitContainer
                {
                    InitialPosition = DockState.DockedRight
                };

                rsc.Items.Add(paneGroup);

                _dockManagerUserControl.TelerikRadDocking.Items.Add(rsc);

                var checkboxShowWindow = new CheckBox()
                {
                    Margin = new Thickness(5, 2, 5, 2),
                    Content = pluginWindow.Title
                };
                // The two-way binding with the inverted converter makes checked mean not hidden,
                // so ticking the box shows the pane and hiding the pane unticks the box.
                checkboxShowWindow.SetBinding(ToggleButton.IsCheckedProperty,
                    new Binding(nameof(paneItem.IsHidden))
                    {
                        Source = paneItem,
                        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                        Mode = BindingMode.TwoWay,
                        Converter = new InvertedBooleanConverter()
                    });

                _windowsPanel.Children.Add(checkboxShowWindow);
            }
        }
        
        /// <summary>
        /// Builds a side pane that starts hidden and cannot move into the document host; it uses
        /// the window's header template only when one is provided.
        /// </summary>
        private RadPane CreateRadPane(IWindow control)
        {
            var radPane = new RadPane
            {
                Title = control.Title,
                Content = control,
                Name = control.Name,
                CanDockInDocumentHost = false,
                IsHidden = true

            };

            if (control.HeaderDataTemplate != null)
            {
                radPane.HeaderTemplate = control.HeaderDataTemplate;
            }

            RadDocking.SetSerializationTag(radPane, radPane.Name);

            return radPane;
        }

        /// <summary>
        /// Set active window. Active window is on windowUc top and focused.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="isActive"></param>
        public void SetActiveWindow(string name, bool isActive)
        {
            // The first pane with a matching name wins, and an unknown name does nothing; the
            // docking control must already exist.
            RadPane radPane = _dockManagerUserControl.TelerikRadDocking.Panes.FirstOrDefault(pane => pane.Name == name);

            if (radPane != null)
                radPane.IsActive = isActive;
        }

        /// <summary>
        /// Set hidden the window in primary telerik dock manager manged window Uc 
        /// </summary>
        /// <param name="name"></param>
        /// <param name="isHidden"></param>
        public void SetHiddenWindow(string name, bool isHidden)
        {
            // For a pane bound to a checkbox, this change also flips that checkbox through the
            // two-way binding.
            RadPane radPane = _dockManagerUserControl.TelerikRadDocking.Panes.FirstOrDefault(pane => pane.Name == name);

            if (radPane != null)
                radPane.IsHidden = isHidden;
        }

    }
}
