/*
 * Hosts one content element in one of two places, a collapsible panel in a side stack or a
 * floating window, and lets a ribbon toggle button show or hide it. ShowWindow records which place
 * is current, and the ribbon button's Checked and Unchecked handlers use it to show or hide either
 * the expander or a newly built window. The header's expand button moves the content into a
 * window, and minimizing that window moves it back and closes the window. Each close stores the
 * window's position and size so the next window reopens there. ControlStateChanged fires when the
 * place switches, and window load and resize are re-raised to listeners.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Navigation;

namespace WELNEVEL.GisMainFormCore.ExpanderControler;

public class ExpanderControl
{
    /// <summary>
    /// Kept so the same element can move between Expander and Window; a WPF element can have only
    /// one parent, so each move first clears the other holder's Content.
    /// </summary>
    private readonly FrameworkElement _content;

    private RadButton _closeButton;
    private RadButton _expandButton;
    private RadBusyIndicator _radBusyIndicator;

    /// <summary>
    /// Set after the first window closes; until then CreateWindow ignores the stored geometry
    /// below.
    /// </summary>
    private bool _lastStateSetted;
    private double _lastTop;
    private double _lastLeft;
    /// <summary>
    /// Width and height stay 0 if every close so far happened while maximized, which makes
    /// CreateWindow fall back to the constructor size.
    /// </summary>
    private double _lastWidth;
    private double _lastHeight;

    private readonly string _text;

    private readonly int _windowWidth;
    private readonly int _windowHeight;

    public readonly int Id;

    public event EventHandler ControlStateChanged;
    public event EventHandler WindowLoaded;
    public event EventHandler WindowSizeChanged;

    /// <summary>
    /// False means the content lives in Expander, true means it lives in Window; it starts false,
    /// so the first check of the ribbon button shows the expander.
    /// </summary>
    public bool ShowWindow { get; private set; }
    public RadExpander Expander { get; }
    public RadRibbonToggleButton RibbonButton { get; }
    public CustomWindow Window { get; private set; }
    public RadBusyIndicator RadBusyIndicator => _radBusyIndicator;
    public string ExpanderText => _text;

    public ExpanderControl(
        int id,
        FrameworkElement content,
        string expanderText,
        string imageUri,
        int windowWidth,
        int windowHeight)
    {
       
        Id = id;

        _content = content;

        _text = expanderText;

        _windowWidth = windowWidth;
        _windowHeight = windowHeight;

        // Starts collapsed but already expanded, so nothing shows until the ribbon button is
        // checked, and the content then appears open.
        Expander = new RadExpander
        {
            Margin = new Thickness(10, 0, 10, 10),
            Content = content,
            Header = CreateHeader(expanderText),
            IsExpanded = true,
            Visibility = Visibility.Collapsed,
            HorizontalContentAlignment = HorizontalAlignment.Stretch
        };

        RibbonButton = new RadRibbonToggleButton
        {
            Text = expanderText,
            LargeImage = new BitmapImage(new Uri(imageUri, UriKind.RelativeOrAbsolute)),
            Size = Telerik.Windows.Controls.RibbonView.ButtonSize.Large
        };
        RibbonButton.Checked += RibbonButton_Checked;
        RibbonButton.Unchecked += RibbonButton_Unchecked;
    }

    private DockPanel CreateHeader(string expanderText)
    {
        // Docking puts the close button at the far right, the expand button left of it and the
        // title at the left; the busy indicator, added last, fills the middle because
        // LastChildFill is true.
        var dockPanel = new DockPanel { LastChildFill = true, HorizontalAlignment = HorizontalAlignment.Stretch };

        _closeButton = new RadButton
        {
            Content = new Image()
            {
                Source = new BitmapImage(new Uri("/WELNEVEL.GisMainFormCore;component/Images/remove16.png",
                    UriKind.Relative)),
                Width = 12,
                Height = 12
            },
            BorderBrush = Brushes.Transparent
        };

        _expandButton = new RadButton
        {
            Content = new Image()
            {
                Source =
                    new BitmapImage(new Uri("/WELNEVEL.GisMainFormCore;component/Images/scale.png", UriKind.Relative)),
                Width = 12,
                Height = 12
            },
            BorderBrush = Brushes.Transparent
        };

        _radBusyIndicator = new RadBusyIndicator
        {
            IsBusy = false,
            VerticalContentAlignment = VerticalAlignment.Center,
            BusyContent = null
        };

        dockPanel.Children.Add(_closeButton);
        DockPanel.SetDock(_closeButton, Dock.Right);
        dockPanel.Children.Add(_expandButton);
        DockPanel.SetDock(_expandButton, Dock.Right);


        var text = new TextBlock
        {
            Text = expanderText,
            FontSize = 16
        };
        dockPanel.Children.Add(text);
        DockPanel.SetDock(text, Dock.Left);


        dockPanel.Children.Add(_radBusyIndicator);

        _closeButton.Click += _closeButton_Click;
        _expandButton.Click += _expandButton_Click;

        return dockPanel;
    }

    private void _expandButton_Click(object sender, RoutedEventArgs e)
    {
        // The content must be detached here before CreateWindow hands the same element to the
        // window.
        Expander.Content = null;
        Expander.Visibility = Visibility.Collapsed;

        CreateWindow();
        // Set before the event so handlers read the new state; the ribbon button stays checked
        // through the switch.
        ShowWindow = true;
        ControlStateChanged?.Invoke(this, null);
        Window.Show();
    }

    private void CreateWindow()
    {
        Window = new CustomWindow
        {
            Owner = System.Windows.Window.GetWindow(Expander),
            Content = _content,
            HideMaximizeButton = true,
            Header = _text,
            SnapsToDevicePixels = true,
            UseLayoutRounding = true,
        };

        RadWindowInteropHelper.SetAllowTransparency(Window, false);

        if (_lastStateSetted)
        {
            Window.Left = _lastLeft;
            Window.Top = _lastTop;

            // Example: the first window was closed while maximized, so _lastHeight is still 0 and
            // the window reopens at _windowHeight, though at the stored Left and Top.
            if (Math.Abs(_lastHeight) > Double.Epsilon)
            {
                Window.Height = _lastHeight;
            }
            else
            {
                Window.Height = _windowHeight;
            }

            if (Math.Abs(_lastWidth) > Double.Epsilon)
            {
                Window.Width = _lastWidth;
            }
            else
            {
                Window.Width = _windowWidth;
            }
        }

        else
        {
            Window.Width = _windowWidth;
            Window.Height = _windowHeight;
        }


        // Handlers are attached to each new window; Window_Closed drops the reference, so the next
        // CreateWindow starts with a fresh window.
        Window.Closed += Window_Closed;
        Window.OnMinimized += Window_OnMinimized;
        Window.Loaded += Window_Loaded;
        Window.SizeChanged += Window_SizeChanged;
    }

    private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        WindowSizeChanged?.Invoke(this, e);
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        WindowLoaded?.Invoke(this, null);
    }

    private void Window_OnMinimized(object sender, EventArgs e)
    {
        // Cleared before Close so Window_Closed sees false and leaves the ribbon button checked,
        // while the content returns to the now visible expander.
        ShowWindow = false;
        Window.Content = null;
        Expander.Content = _content;
        Expander.Visibility = Visibility.Visible;
        ControlStateChanged?.Invoke(this, null);
        Window.Close();
    }

    private void Window_Closed(object sender, WindowClosedEventArgs e)
    {
        _lastTop = Window.Top;
        _lastLeft = Window.Left;

        // The size of a maximized window is not stored, so the last normal-state size is kept for
        // the next window.
        if (Window.WindowState != WindowState.Maximized)
        {
            _lastWidth = Window.Width;
            _lastHeight = Window.Height;
        }

        _lastStateSetted = true;
        Window.Content = null;
        // Nulling Window before unchecking the ribbon button means the Window?.Close() in
        // RibbonButton_Unchecked does nothing for this already closing window.
        Window = null;


        // True only when the window was closed directly rather than minimized, so the ribbon
        // button is unchecked to match the hidden content; ShowWindow stays true, so the next
        // check opens a window again.
        if (ShowWindow)
        {
            RibbonButton.IsChecked = false;
        }
    }

    private void _closeButton_Click(object sender, RoutedEventArgs e)
    {
        // Routes through RibbonButton_Unchecked so hiding follows the same path as the ribbon
        // button.
        RibbonButton.IsChecked = false;
    }

    private void RibbonButton_Unchecked(object sender, RoutedEventArgs e)
    {
        if (ShowWindow)
        {
            Window?.Close();
        }
        else
        {
            Expander.Visibility = Visibility.Collapsed;
        }
    }

    private void RibbonButton_Checked(object sender, RoutedEventArgs e)
    {
        if (ShowWindow)
        {
            // In window mode each check builds a new window, restored to the last stored geometry.
            CreateWindow();
            Window.Show();
        }
        else
        {
            Expander.Visibility = Visibility.Visible;
        }
    }
}
