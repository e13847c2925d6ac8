/*
 * Abstract base for menu entries that fetches its control and registration from the subclass once,
 * lazily and thread-safely, on first use of either. It also answers path questions about the
 * registration's slash-separated path.
 */
using System;
using System.Windows;

namespace WELNEVEL.GisCore.WindowComponents;

public abstract class MenuControl : IMenuControl
{
    public const string PATH_SEPARATOR = "/";
    private readonly object _locker = new();
    private FrameworkElement _control;
    private bool _isInitialized;
    private MenuControlRegistration _registration;

    protected MenuControl()
    {
        // This runs the subclass overrides before the subclass constructor body, so they must not
        // rely on fields set there.
        SetRegistration();
    }

    public FrameworkElement Control
    {
        get
        {
            SetRegistration();
            return _control;
        }
    }

    public MenuControlRegistration Registration
    {
        get
        {
            SetRegistration();
            return _registration;
        }
    }

    public bool IsRooted()
    {
        return IsRooted(Registration.Path);
    }

    public string[] PathElements()
    {
        return PathElements(Registration.Path);
    }

    private void SetRegistration()
    {
        // The outer test skips the lock once initialized; the inner one stops a second, waiting
        // thread from fetching again.
        if (!_isInitialized)
            lock (_locker)
            {
                if (!_isInitialized)
                {
                    _control = GetRegistrationControl();
                    _registration = GetRegistration();

                    // Set last so other threads see initialized only after both fields are filled.
                    _isInitialized = true;
                }
            }
    }

    public abstract FrameworkElement GetRegistrationControl();
    public abstract MenuControlRegistration GetRegistration();

    public static bool IsRooted(string path)
    {
        // Null, empty and "/" all count as the root.
        return string.IsNullOrEmpty(path) || path == PATH_SEPARATOR;
    }

    public static string[] PathElements(string path)
    {
        // Example: "/File//Open/" gives ["File", "Open"]; null gives an empty array.
        return path?.Split(new[] { PATH_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries) ?? [];
    }
}
